/*
 * Makes the unit jump forward into play. Play tweens the unit's own transform in one arc along its
 * facing direction, while Update holds the shadow at its starting world y so it stays on the
 * ground. The entrance ends either when the jump tween completes or earlier when the owner reports
 * a collision. Both paths run Stop only once, guarded by bStoped.
 */
using UnityEngine;
using DG.Tweening;

public class JumpApear : BaseApear
{
    public float distance;
    public float height = 0.5f;
    public float time = 0.5f;
    Vector3 pos_shadow;

    void Start()
    {
        owner.animator.gameObject.SetActive(false);
        owner.shadow.SetActive(false);
        owner.ShowGage(false);

        pos_shadow = owner.shadow.transform.position;

        if (playOnStart)
        {
            Play();
        }
    }

    void Update()
    {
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
        else
        {
            if(owner.IsCollision() != null)
            {
                if (!bStoped)
                {
                    // Killing the tween without completing it skips its OnComplete, so Stop is not
                    // called twice. The unit is then snapped to groundPosY.
                    transform.DOKill(false);

                    Vector3 ppos = owner.transform.position;
                    ppos.y = owner.groundPosY;
                    owner.transform.position = ppos;

                    Stop();
                }
            }
        }

        Vector3 pos = owner.shadow.transform.position;
        pos.y = pos_shadow.y;
        owner.shadow.transform.position = pos;
    }

    public override void Play()
    {
        if (bStarted)
            return;

        bStarted = true;
        owner.isAir = true;
        owner.isApear = true;

        owner.animator.gameObject.SetActive(true);
        owner.shadow.SetActive(true);
        owner.ShowGage(true);

        owner.AniPlay(clip_name);

        Vector3 targetPos = transform.position;
        // With direction 1 and distance 3, the landing point is 3 units further along x.
        targetPos.x += owner.direction * distance;
        transform.DOJump(targetPos, height, 1, time).OnComplete(Stop);
        
        PlayEffect(prefab_startEffect);
    }

    public override void Stop()
    {
        bStoped = true;
        owner.isApear = false;
        owner.isAir = false;
        PlayEffect(prefab_endEffect);
        owner.ApearComplete();
    }
}
