/*
 * Drops the unit into place. The hidden sprite is shown, moved to world y equal to height, and
 * tweened back to its starting world y over dropTime; Stop then reports completion to the owner.
 */
using UnityEngine;
using DG.Tweening;

public class DropApear : BaseApear
{ 
    public float height = 1f;
    public float dropTime = 0.5f;

    void Start()
    {
        owner.animator.gameObject.SetActive(false);
        owner.shadow.SetActive(false);
        owner.ShowGage(false);
        
        if (playOnStart)
        {
            Play();
        }
    }

    void Update()
    {
        // With playOnStart, Start has already called Play, so no proximity polling is needed.
        if (playOnStart)
            return;

        if (!bStarted)
        {
            stopTarget = owner.StopCollision(transform.position, actionDistance, (int)(owner.targetLayer));

            if (stopTarget != null)
            {
                Play();
            }
        } 
    }

    public override void Play()
    {
        if (bStarted)
            return;

        bStarted = true;
        owner.isApear = true;

        owner.animator.gameObject.SetActive(true);
        owner.shadow.SetActive(true);
        owner.ShowGage(true);

        owner.AniPlay(clip_name);

        Vector3 pos = owner.animator.transform.position;
        float orgY = pos.y;

        // height is an absolute world y, not an offset. With orgY 0.2 and height 1, the sprite
        // falls 0.8 units.
        pos.y = height;
        owner.animator.transform.position = pos;

        owner.animator.transform.DOMoveY(orgY, dropTime).OnComplete(Stop); ;
        PlayEffect(prefab_startEffect);
    }

    public override void Stop()
    {
        bStoped = true;
        PlayEffect(prefab_endEffect);
        owner.isApear = false;
        owner.ApearComplete();
    }
}
