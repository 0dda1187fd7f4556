/*
 * Gives the unit a speed burst on entry. Play multiplies its MoveSpeed by speed_rate for time
 * seconds, and Stop restores the saved speed. Unlike the other entrances, it never hides the
 * sprite or sets isApear.
 */
using UnityEngine;

public class MoveApear : BaseApear
{
    public float time = 0.5f;
    public float speed_rate = 3f;
    private float orgMoveSpeed;
    
    void Start()
    {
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
    }

    public override void Play()
    {
        if (bStarted)
            return;

        bStarted = true;

        orgMoveSpeed = owner.unitData.MoveSpeed;
        // With a speed of 2 and the default rate of 3, the unit moves at 6 until Stop.
        owner.unitData.MoveSpeed = orgMoveSpeed * speed_rate;

        PlayEffect(prefab_startEffect);

        Invoke("Stop", time);
    }

    public override void Stop()
    {
        bStoped = true;
        owner.unitData.MoveSpeed = orgMoveSpeed;

        PlayEffect(prefab_endEffect);
        owner.ApearComplete();
    }
}
