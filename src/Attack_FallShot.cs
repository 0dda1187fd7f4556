/*
 * Drops a projectile onto a target point from radius units away, in the direction given by angle.
 * It starts at that offset, rotates to face down the line, and moves in over radius / shotSpeed
 * seconds. On arrival it waits hitDelay if that is set, then plays the hit effect and applies
 * damage by hitType. Finally it runs CheckOptionQuake and Free. When isGroundHit is set, the
 * landing height comes from the owner rather than from the target.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Attack_FallShot : ShotBase {

    public int shotCount = 1; // 하나의 발사자가 동시에 발사하는 횟수.
    public float shotCountDelay = 0.2f;
    public float shotSpeed = 15f; // 이펙트 이동 속도.

    public GameType.E_HitType hitType; // 0 = melee, 1 = explosion, 2 = instant
    public float hitRange = 0.5f;
    public int splashRate = 50;
    public float hitDelay = 0f;
    public bool isRandomTarget = false;

    public GameObject prefab_body;
    public float bodyRotateSpeed = 0f;
    public GameType.E_HitPosition shotTargetPoint = GameType.E_HitPosition.CENTER;
    public bool isGroundHit = false;

    public float randX;
    public float randY;
    /// <summary>
    /// Accumulated spin of the body. This is separate from the fall angle below.
    /// </summary>
    private float angle2 = 0f;

    /// <summary>
    /// Fall direction in degrees. At 135 with radius 6, the start point is about (-4.24, +4.24)
    /// from the target, so the shot falls toward it from above and to the left.
    /// </summary>
    public float angle = 135f;
    public float radius = 6f;// 빔이 내려올 높이

    public override GameType.E_ShotType GetShotType() {
        return GameType.E_ShotType.ATTACK_FALL;
    }


    public override int ShotCount() {
        return shotCount;
    }

    public override float ShotDelay() {
        return shotCountDelay;
    }

    public override bool IsRandomTarget() {
        return isRandomTarget;
    }

    private void Update() {
        if (bodyRotateSpeed != 0) {
            this.transform.localRotation = Quaternion.Euler(0, 0, angle2 += bodyRotateSpeed);
        }
    }

    public override void Fire(BaseUnit unit, GameObject target) {
        this.gm = unit.gm;
        this.owner = unit;
        this.targetUnit = target;
        this.targetLayer = owner.targetLayer;

        if(this.prefab_body != null && pd.isAloneMode == false) {
            GameObject body = Instantiate(prefab_body) as GameObject;
            body.transform.parent = this.transform;
            body.transform.localPosition = Vector3.zero;
            Vector3 temp = body.transform.localScale;
            temp.x = owner.direction * temp.x;
            body.transform.localScale = temp;
        }

        PlayShot();
    }

    public override void PlayShot() {
        
        Vector3 targetPos;
        if (targetUnit != null) {
            targetUnitPos = targetUnit.transform.position;
            targetPos = targetUnitPos;
            if (this.isGroundHit == true)
            {
                // A ground hit keeps the target's x but takes y and z from the owner, so the shot
                // lands at the owner's ground level under the target.
                targetPos = owner.transform.position;
                targetPos.x = targetUnitPos.x;
                targetUnitPos = targetPos;
            }
        } else {
            targetPos = owner.transform.position;
            // With no target, the point is 2 units to the right of the owner on x, whatever the
            // owner's facing.
            targetPos.x += 2f;
            targetUnitPos = targetPos;
        }

        float rx = Random.Range(-randX, randX);
        float ry = Random.Range(-randY, randY);
        
        targetUnitPos.x += rx;
        targetUnitPos.y += ry;
        targetUnitPos.z += -0.01f;
        // The duration depends only on radius and speed, so 6 / 15 gives 0.4 s even after the
        // random offset changes the path.
        float duration = radius / shotSpeed;

        // 0.017453292 is pi/180, which converts degrees to radians for Cos and Sin.
        float shotX = radius * Mathf.Cos(0.017453292f*angle);
        float shotY = radius * Mathf.Sin(0.017453292f*angle);
        
        // The start is placed relative to targetPos, which has no random offset, so the offset
        // only moves the landing point.
        Vector3 startPos = targetPos;
        startPos.x = targetPos.x + shotX;
        startPos.y = targetPos.y + shotY;
        this.transform.position = startPos;
        // Subtracting 180 points the body back toward the target. An angle of 135 gives a rotation
        // of -45.
        this.transform.localRotation = Quaternion.Euler(0, 0, angle - 180f);

        transform.DOMove(targetUnitPos, duration).OnComplete(OnCompleteTween);

    }


    void OnCompleteTween() {

        // Positive hitDelay holds the hit in a coroutine, so damage happens that many seconds
        // after landing.
        if (hitDelay > 0) {
            StartCoroutine(OnCompleteDelay());
        } else {
            OnComplete();
        }
    }


    public IEnumerator OnCompleteDelay() {
        yield return new WaitForSeconds(hitDelay);
        OnComplete();
    }




    public override void OnComplete() {

        if (isGroundHit == true) {
            // The effect depth is fixed at z 1 for ground hits and -1 otherwise. This replaces the
            // earlier -0.01 nudge.
            targetUnitPos.z = 1;
        } else {
            targetUnitPos.z = -1;
        }

        PlayHitEffect(targetUnitPos, 1);
        if (hitType == GameType.E_HitType.MELEE) {
            if (targetUnit != null) {
                BaseUnit tu = targetUnit.GetComponent<BaseUnit>();
                tu.Hited(this.gameObject);
            }

        } else if (hitType == GameType.E_HitType.EXPLOSION) {
            // After the tween, transform.position is the landing point, so the linecast is centred
            // where the shot came down.
            Vector3 colPos = transform.position;
            colPos.x = colPos.x - owner.direction * hitRange / 2;
            RaycastHit2D[] allObj = Physics2D.LinecastAll(colPos, colPos + Vector3.right * owner.direction * hitRange, targetLayer);

            for (int i = 0; i < allObj.Length; i++) {
                GameObject t = allObj[i].collider.gameObject;
                BaseUnit tu = t.GetComponent<BaseUnit>();

                tu.Hited(this.gameObject);
            }
        } else {
            if (targetUnit != null) {
                BaseUnit tu = targetUnit.GetComponent<BaseUnit>();
                if (tu != null) {
                    tu.Hited(this.gameObject);
                }
            }
            // Only splash targets are hit with the lowered attackRate. The main target was already
            // hit above.
            HitOptionDamage hi = gameObject.GetComponent<HitOptionDamage>();
            if(hi != null) {
                hi.attackRate = hi.attackRate * splashRate / 100;
            }

            Vector3 colPos = transform.position;
            colPos.x = colPos.x - owner.direction * hitRange / 2;
            RaycastHit2D[] allObj = Physics2D.LinecastAll(colPos, colPos + Vector3.right * owner.direction * hitRange, targetLayer);

            for (int i = 0; i < allObj.Length; i++) {
                GameObject t = allObj[i].collider.gameObject;
                if (t != targetUnit) {
                    BaseUnit tu = t.GetComponent<BaseUnit>();
                    if (tu != null) {
                        tu.Hited(this.gameObject);
                    }
                }

            }
        }
        CheckOptionQuake();
        Free();
    }
}
