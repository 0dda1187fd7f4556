/*
 * Resolves a shot in a single call with no travel. It picks the target's position (or the
 * owner's), adds a random offset, moves the object there, plays the hit effect and applies damage
 * by hitType. It then runs CheckOptionQuake and Free. Fire leads straight to PlayShot, which leads
 * straight to OnComplete. No body is spawned and there is no Update, so the object only exists for
 * the length of that chain.
 */
using UnityEngine;
using DG.Tweening;

public class Attack_InstantShot : ShotBase {

    public int shotCount = 1; // 하나의 발사자가 동시에 발사하는 횟수.
    /// <summary>
    /// Returned by ShotDelay.
    /// </summary>
    public float shotCountDelay = 0.2f;

    public GameType.E_HitType hitType; // 0 = melee, 1 = explosion, 2 = instant
    public float hitRange = 0.5f;
    public int splashRate = 50;
    public bool isRandomTarget = false;

    public GameType.E_HitPosition shotTargetPoint = GameType.E_HitPosition.CENTER;

    public float randX;
    public float randY;

    public override GameType.E_ShotType GetShotType() {
        return GameType.E_ShotType.ATTACK_INSTANT;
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
    
    public override void Fire(BaseUnit unit, GameObject target) {
        this.gm = unit.gm;
        this.owner = unit;
        this.targetUnit = target;
        this.targetLayer = owner.targetLayer;

        PlayShot();
    }

    public override void PlayShot() {
        
        // With no target, targetUnitPos starts at the owner's position, and only the random
        // offset and z nudge are added.
        targetUnitPos = owner.transform.position;
        if (targetUnit != null) {
            targetUnitPos = targetUnit.transform.position;
            // CENTER lifts the aim to the unit's pos_center height. Without a BaseUnit the
            // target's own position is used.
            if (shotTargetPoint == GameType.E_HitPosition.CENTER) {
                BaseUnit tu = targetUnit.GetComponent<BaseUnit>();
                if (tu != null) {
                    targetUnitPos.y = tu.pos_center.position.y;
                }
            }
        } 

        // With randX and randY at 0, both offsets are 0 and the hit lands exactly on the chosen
        // point.
        float rx = Random.Range(-randX, randX);
        float ry = Random.Range(-randY, randY);
        
        targetUnitPos.x += rx;
        targetUnitPos.y += ry;
        targetUnitPos.z += -0.01f;

        // OnComplete is called directly, so any caller of PlayShot gets the hit applied in the
        // same frame.
        OnComplete();
    }


    public override void OnComplete() {
        
        PlayHitEffect(targetUnitPos, 1);
        // The object is moved to the hit point before any collision test, because the linecasts
        // below measure from transform.position.
        this.transform.position = targetUnitPos;
        if (hitType == GameType.E_HitType.MELEE) {
            if (targetUnit != null) {
                BaseUnit tu = targetUnit.GetComponent<BaseUnit>();
                tu.Hited(this.gameObject);
            }
        } else if(hitType == GameType.E_HitType.EXPLOSION) {
            Vector3 colPos = transform.position;
            // With hitRange 0.5 and direction -1 at x = 2, the line runs from x 2.25 to 1.75.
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

            // The attackRate on this object is reduced before the splash hits, so only the later
            // hits use the lower value.
            HitOptionDamage hi = gameObject.GetComponent<HitOptionDamage>();
            if (hi != null) {
                hi.attackRate = hi.attackRate * splashRate / 100;
            }
            Vector3 colPos = transform.position;
            colPos.x = colPos.x - owner.direction * hitRange / 2;
            RaycastHit2D[] allObj = Physics2D.LinecastAll(colPos, colPos + Vector3.right * owner.direction * hitRange, targetLayer);
            
            for (int i = 0; i < allObj.Length; i++) {
                GameObject t = allObj[i].collider.gameObject;
                // Skipping the main target keeps it from taking a second, reduced hit.
                if (t != targetUnit) {
                    BaseUnit tu = t.GetComponent<BaseUnit>();
                    if (tu != null) {
                        tu.Hited(this.gameObject);
                    }
                }
            }
        }
        // The quake check and Free run only after every hit in the chosen branch.
        CheckOptionQuake();
        Free();
    }
}
