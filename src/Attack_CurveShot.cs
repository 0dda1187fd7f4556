/*
 * Throws a projectile at a target unit, or at a point shotRange ahead of the owner when there is
 * no target. A random offset is added to the aim point. Distant points are reached with a single
 * DOTween jump arc that also tilts the body, and points within minDist with a straight move. Both
 * paths end in OnComplete, which plays the hit effect and applies damage according to hitType. It
 * then calls Free, so each shot resolves exactly once, on arrival.
 */
using UnityEngine;
using DG.Tweening;

public class Attack_CurveShot : ShotBase {

    public int shotCount = 1; // 하나의 발사자가 동시에 발사하는 횟수.
    public float shotCountDelay = 0.2f;
    public float shotSpeed = 2.5f; // 이펙트 이동 속도.
    
    public GameType.E_HitType hitType; // 0 = melee, 1 = explosion, 2 = instant
    public float hitRange = 0.5f;
    /// <summary>
    /// Percentage applied to HitOptionDamage.attackRate before splash targets are hit. 50 halves
    /// it.
    /// </summary>
    public int splashRate = 50;
    public bool isRandomTarget = false;

    public GameObject prefab_body;
    public float bodyRotateSpeed = 0f;
    public GameType.E_HitPosition shotTargetPoint = GameType.E_HitPosition.CENTER;

    public float randX;
    public float randY;

    /// <summary>
    /// Distance threshold that chooses between the jump arc and a straight move.
    /// </summary>
    float minDist = 0.6f;
    private float angle = 0f;

    public override GameType.E_ShotType GetShotType() {
        return GameType.E_ShotType.ATTACK_CURVE;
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

    void Update() {
        if (bodyRotateSpeed != 0) {
            this.transform.localRotation = Quaternion.Euler(0, 0, angle += bodyRotateSpeed);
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
        
        if (targetUnit != null) {
            targetUnitPos = targetUnit.transform.position;
            // With CENTER, the aim height comes from the unit's pos_center, but only when the
            // target has a BaseUnit component.
            if (shotTargetPoint == GameType.E_HitPosition.CENTER) {
                BaseUnit tu = targetUnit.GetComponent<BaseUnit>();
                if(tu != null) {
                    targetUnitPos.y = tu.pos_center.position.y;
                }
            }
        } else {
            // With no target, the aim is shotRange ahead along the owner's direction, at the
            // height of pos_shot.
            targetUnitPos = owner.pos_shot.transform.position;
            targetUnitPos.x = this.transform.position.x + owner.direction * shotRange;
            targetUnitPos.z += -0.01f;
        }

        // Random.Range with float arguments includes both ends, so with randX 0.3 the x offset
        // falls within -0.3 to 0.3.
        float rx = Random.Range(-randX, randX);
        float ry = Random.Range(-randY, randY);
        
        targetUnitPos.x += rx;
        targetUnitPos.y += ry;
        // This nudge is added again, so a shot with no target ends up 0.02 closer in z than
        // pos_shot.
        targetUnitPos.z += -0.01f;
        float distance = Vector2.Distance(this.transform.position, targetUnitPos);

        float duration = distance / shotSpeed;
        if (distance > minDist) {
            // The jump power passed in is the current world y plus 0.5, so the arc gets taller the
            // higher the launch point is.
            float height = transform.position.y + 0.5f;
            transform.DOJump(targetUnitPos, height, 1, duration).OnComplete(OnComplete);

            if (bodyRotateSpeed == 0) {
                // Without spin, the body starts tilted 40 degrees and turns to -50 degrees over
                // the flight. Both angles are multiplied by owner.direction, so the tilt mirrors
                // when facing left.
                transform.localRotation = Quaternion.Euler(0, 0, owner.direction * 40);
                Vector3 targetAngle = transform.localEulerAngles;
                targetAngle.z = owner.direction * -50;
                transform.DORotate(targetAngle, duration);
            }

        } else {
            transform.DOMove(targetUnitPos, duration)
                .OnComplete(OnComplete);
        }
        
        
    }

    public override void OnComplete() {
        
        PlayHitEffect(targetUnitPos, 1);
        // MELEE damages only the chosen target. With no target, only the effect plays.
        if (hitType == GameType.E_HitType.MELEE) {
            if (targetUnit != null) {
                BaseUnit tu = targetUnit.GetComponent<BaseUnit>();
                tu.Hited(this.gameObject);
            }

        } else if (hitType == GameType.E_HitType.EXPLOSION) {
            Vector3 colPos = transform.position;
            // The linecast runs from half of hitRange behind the landing point to half ahead of it
            // along the owner's facing.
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
                if(tu != null) {
                    tu.Hited(this.gameObject);
                }
                
            }
            HitOptionDamage hi = gameObject.GetComponent<HitOptionDamage>();
            if (hi != null) {
                // With splashRate 50, an attackRate of 100 becomes 50.
                hi.attackRate = hi.attackRate * splashRate / 100;
            }

            Vector3 colPos = transform.position;
            colPos.x = colPos.x - owner.direction * hitRange / 2;
            RaycastHit2D[] allObj = Physics2D.LinecastAll(colPos, colPos + Vector3.right * owner.direction * hitRange, targetLayer);

            for (int i = 0; i < allObj.Length; i++) {
                GameObject t = allObj[i].collider.gameObject;
                // The main target is skipped here so that it is not hit twice.
                if (t != targetUnit) {
                    BaseUnit tu = t.GetComponent<BaseUnit>();
                    if (tu != null) {
                        tu.Hited(this.gameObject);
                    }
                }
                
            }
        }

        // Free runs after every branch, once the effect and the hits are done.
        Free();
    }
}
