/*
 * Flies a projectile in a straight line to a target point. The point is the target unit's position
 * (or its centre), or shotRange ahead of the owner when there is no target, plus a random offset.
 * If a body was spawned, it is rotated once to match the slope of the flight line. On arrival,
 * OnComplete plays the hit effect, applies damage by hitType, and runs CheckOptionQuake and Free.
 */
using UnityEngine;
using DG.Tweening;

public class Attack_LineShot : ShotBase {

    public int shotCount = 1; // 하나의 발사자가 동시에 발사하는 횟수.
    public float shotCountDelay = 0.2f;
    public float shotSpeed = 2.5f; // 이펙트 이동 속도.

    public GameType.E_HitType hitType; // 0 = melee, 1 = explosion, 2 = instant
    public float hitRange = 0.5f;
    public int splashRate = 50;
    public bool isRandomTarget = false;

    public GameObject prefab_body;
    public float bodyRotateSpeed = 0f;
    public GameType.E_HitPosition shotTargetPoint = GameType.E_HitPosition.CENTER;

    public float randX;
    public float randY;

    /// <summary>
    /// Kept so that PlayShot can turn the spawned visual along the flight line. It stays null when
    /// there is no prefab or isAloneMode is true.
    /// </summary>
    private GameObject body;
    private float angle = 0f;

    public override GameType.E_ShotType GetShotType() {
        return GameType.E_ShotType.ATTACK_LINE;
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
            // angle advances a fixed number of degrees each frame and spins the whole shot,
            // including the body.
            this.transform.localRotation = Quaternion.Euler(0, 0, angle += bodyRotateSpeed);
        }
    }

    public override void Fire(BaseUnit unit, GameObject target) {
        this.gm = unit.gm;
        this.owner = unit;
        this.targetUnit = target;
        this.targetLayer = owner.targetLayer;

        if (this.prefab_body != null && pd.isAloneMode == false) {
            body = Instantiate(prefab_body) as GameObject;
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
            if (shotTargetPoint == GameType.E_HitPosition.CENTER) {
                BaseUnit tu = targetUnit.GetComponent<BaseUnit>();
                if (tu != null) {
                    targetUnitPos.y = tu.pos_center.position.y;
                }
            }
        } else {
            targetUnitPos = owner.pos_shot.transform.position;
            // With no target, the aim is shotRange ahead of the shot's current x, at pos_shot's
            // height.
            targetUnitPos.x = this.transform.position.x + owner.direction * shotRange;
            targetUnitPos.z += -0.01f;
        }

        float rx = Random.Range(-randX, randX);
        float ry = Random.Range(-randY, randY);
        
        targetUnitPos.x += rx;
        targetUnitPos.y += ry;
        // A shot with no target gets this nudge twice, for -0.02 in z.
        targetUnitPos.z += -0.01f;

        if(body != null) { 
            Vector2 t = this.transform.position;
            Vector2 target = targetUnitPos;
            // A flight from (0,0) to (4,2) has a slope of 0.5, and Atan gives about 26.57 degrees.
            // Equal x values give an infinite slope, and Atan of that is 90.
            float slope = (target.y - t.y) / (target.x - t.x); //이동체가 움직이는 각도
            float rad = Mathf.Atan(slope);
            float degree = rad * Mathf.Rad2Deg;
            // Rotate adds to the body's current rotation. Atan stays within ±90 degrees, and
            // leftward flights rely on the mirrored x scale from Fire.
            body.transform.Rotate(0, 0, degree);
        }

        float distance = Vector2.Distance(this.transform.position, targetUnitPos);
        
        // A distance of 5 at shotSpeed 2.5 means a 2-second move.
        float duration = distance / shotSpeed;

        transform.DOMove(targetUnitPos, duration).OnComplete(OnComplete);

    }
    

    public override void OnComplete() {
        
        // The effect plays at the planned point. At this stage transform.position has reached the
        // same point through the tween.
        PlayHitEffect(targetUnitPos, 1);
        if (hitType == GameType.E_HitType.MELEE) {
            if (targetUnit != null) {
                BaseUnit tu = targetUnit.GetComponent<BaseUnit>();
                tu.Hited(this.gameObject);
            }

        } else if(hitType == GameType.E_HitType.EXPLOSION) {
            Vector3 colPos = transform.position;
            colPos.x = colPos.x - owner.direction * hitRange / 2;
            // The linecast covers hitRange centred on the arrival point, along the owner's facing.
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
            if(hi != null) {
                // With splashRate 50, an attackRate of 100 becomes 50 for the splash hits that
                // follow.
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
        // Free runs once, after all hits from this arrival.
        Free();
    }
}
