/*
 * Sends a projectile straight ahead along the owner's facing. Every beatSpeed seconds during the
 * flight, it runs a short raycast around its current position and hits every collider on the
 * target layer. Because of this repeated check, one shot can strike the same unit many times. Fire
 * stores the owner, target and layer, may attach a mirrored body, and then starts PlayShot. When
 * the move tween ends, the object is destroyed with no hit of its own, so the beat passes in
 * Update are the only hits.
 */
using UnityEngine;
using DG.Tweening;

public class Attack_BeatShot : ShotBase {

    public int shotCount = 1; // 하나의 발사자가 동시에 발사하는 횟수.
    public float shotCountDelay = 0.2f;
    public float shotSpeed = 2.5f; // 이펙트 이동 속도.
    
    public GameType.E_HitType hitType; // 0 = melee, 1 = explosion, 2 = instant
    public float hitRange = 0.5f;
    public float hitDelay = 0f;

    public GameObject prefab_body;
    public float bodyRotateSpeed = 0f;
    public GameType.E_HitPosition hitEffectTargetPoint = GameType.E_HitPosition.CENTER;

    public float beatSpeed = 0.05f;

    /// <summary>
    /// Counts the seconds since the last hit pass. It is reset to zero each time a pass runs.
    /// </summary>
    private float elapsedTime = 0f;
    private Vector2 collDir = Vector2.zero;

    private float angle = 0f;

    private GameObject body;
    

    void Update () {
        elapsedTime += Time.deltaTime;
        // The test is strict and any excess time is dropped. With beatSpeed 0.05 at 60 fps (about
        // 0.0167 s per frame), a pass runs every fourth frame.
        if (elapsedTime > beatSpeed) {
            elapsedTime = 0f;
            OnComplete();
        }

        if (bodyRotateSpeed != 0) {
            // angle grows by bodyRotateSpeed degrees on every frame, with no scaling by deltaTime.
            this.transform.localRotation = Quaternion.Euler(0, 0, angle += bodyRotateSpeed);
        }
    }

    public override GameType.E_ShotType GetShotType() {
        return GameType.E_ShotType.ATTACK_PASS;
    }

    public override int ShotCount() {
        return shotCount;
    }

    public override float ShotDelay() {
        return shotCountDelay;
    }
    
    public override void Fire(BaseUnit unit, GameObject target) {
        this.gm = unit.gm;
        this.owner = unit;
        this.targetUnit = target;
        this.targetLayer = owner.targetLayer;
        
        // The ray direction lies along x only, scaled by owner.direction. OnComplete reuses it for
        // every pass.
        collDir.x = owner.direction;
        collDir.y = 0;
           
        if(this.prefab_body != null && pd.isAloneMode == false) {
            body = Instantiate(prefab_body) as GameObject;
            body.transform.parent = this.transform;
            body.transform.localPosition = Vector3.zero;
            Vector3 temp = body.transform.localScale;
            // Multiplying the body's x scale by owner.direction mirrors the visual to match the
            // owner's facing.
            temp.x = owner.direction * temp.x;
            body.transform.localScale = temp;
        }

        PlayShot();
    }

    public override void PlayShot() {
        targetUnitPos = owner.pos_shot.transform.position;
        // The end point takes y and z from the owner's pos_shot, but x is shotRange ahead of the
        // shot's current x along the owner's direction.
        targetUnitPos.x = this.transform.position.x + owner.direction * shotRange;
        targetUnitPos.z += -0.01f;
        float distance = Vector2.Distance(this.transform.position, targetUnitPos);

        // Dividing distance by speed keeps the speed constant: a distance of 5 at shotSpeed 2.5
        // gives a 2-second move.
        float duration = distance / shotSpeed;
        transform.DOMove(targetUnitPos, duration).OnComplete(OnCompleteTween);

        // owner option check
        CheckOptionQuake();
    }


    void OnCompleteTween() {
        Destroy(gameObject);
    }

    public override void OnComplete() {
        
        Vector3 colPos = this.transform.position;
        // Moving the origin half of hitRange backward centres the ray on the projectile. At x = 3
        // with direction 1 and hitRange 0.5, it covers x 2.75 to 3.25.
        colPos.x = colPos.x - owner.direction * hitRange / 2;
        RaycastHit2D[] allObj = Physics2D.RaycastAll(colPos, collDir, hitRange, targetLayer);

        for (int i = 0; i < allObj.Length; i++) {
            GameObject t = allObj[i].collider.gameObject;
            Vector3 hitEffectPos = t.transform.position;
            BaseUnit tu = t.GetComponent<BaseUnit>();

            if (hitEffectTargetPoint == GameType.E_HitPosition.CENTER) {
                hitEffectPos.y = tu.transform.position.y;
            }
            // One hit effect is played per collider found, at that collider's position.
            PlayHitEffect(hitEffectPos, 1);
            tu.Hited(this.gameObject);
        }
        
    }
}
