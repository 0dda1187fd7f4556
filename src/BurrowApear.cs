/*
 * Makes the unit emerge from the ground. The sprite stays hidden until Play. Play then tweens a
 * clip rect open while the sprite rises 0.5 units to its original local height, and Stop runs when
 * the rise finishes.
 */
using UnityEngine;
using DG.Tweening;

public class BurrowApear : BaseApear
{
    tk2dClippedSprite cspr;
    Rect rt;

    public float time = 0.5f;

    void Start()
    {
        // Clipping needs a tk2dClippedSprite. If the animator has only a plain tk2dSprite, that
        // sprite is replaced by a clipped one with the same collection, sprite id and scale.
        cspr = owner.animator.GetComponent<tk2dClippedSprite>();
        if (cspr == null)
        {
            tk2dSprite spr = owner.animator.GetComponent<tk2dSprite>();

            cspr = owner.animator.gameObject.AddComponent<tk2dClippedSprite>();
            cspr.Collection = spr.Collection;
            cspr.SetSprite(spr.spriteId);
            cspr.scale = spr.scale;

            Destroy(spr);
        }
        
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
        if (!playOnStart && !bStarted)
        {
            stopTarget = owner.StopCollision(transform.position, actionDistance, (int)(owner.targetLayer));

            if (stopTarget != null)
            {
                Play();
            }
        }

        // DOTween animates the rt field, which is a struct copy, so it must be written back to the
        // sprite every frame until Stop. This runs even when playOnStart is set.
        if (bStarted && !bStoped)
        {
            cspr.ClipRect = rt;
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

        // rt.y starts at 1 and is tweened down to 0 over time seconds; Stop snaps it to exactly 0.
        rt = cspr.ClipRect;
        rt.y = 1;

        DG.Tweening.DOTween.To(() => rt.y, x => rt.y = x, 0f, time);

        Vector3 pos = owner.animator.transform.localPosition;
        float orgY = pos.y;
        pos.y -= 0.5f;
        owner.animator.transform.localPosition = pos;

        owner.animator.transform.DOLocalMoveY(orgY, time).OnComplete(Stop); 

        PlayEffect(prefab_startEffect);
    }

    public override void Stop()
    {
        rt.y = 0f;
        cspr.ClipRect = rt;

        bStoped = true;
        PlayEffect(prefab_endEffect);
        owner.isApear = false;
        owner.ApearComplete();
    }
}
