/*
 * Moves a projectile in a straight line along the owner's facing and damages each target it sweeps
 * over once. Fire records the owner and facing, optionally attaches a visual body, clears the hit
 * record and starts the flight through PlayShot. PlayShot tweens the object to a point shotRange
 * ahead at shotSpeed and frees it when the tween ends. Every frame, Update runs OnComplete as a
 * raycast hit check and spins the object when bodyRotateSpeed is non-zero.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Attack_PassShot : ShotBase
{
	public float hitRange = 0.5f;
	public GameType.E_HitType hitType;
	public GameObject prefab_body;
	public int shotCount = 1;
	public float shotCountDelay = 0.2f;
	public float shotSpeed = 2.5f;
	public float bodyRotateSpeed;
	public GameType.E_HitPosition hitEffectTargetPoint;

	GameObject body;
	List<string> hitIdList = new List<string>();
	/// <summary>
	/// Horizontal ray direction for hit checks, set once per Fire from the owner's facing so the
	/// ray points along the flight.
	/// </summary>
	Vector2 collDir = Vector2.zero;
	float angle = 0;

	void Update()
	{
		OnComplete();
		
		if(bodyRotateSpeed != 0f) {
			// The angle grows by bodyRotateSpeed each frame, so the spin rate depends on frame
			// rate; 5 at 60 fps is 300 degrees per second.
			transform.localRotation = Quaternion.Euler(0, 0, angle += bodyRotateSpeed);
		}
	}

	public override GameType.E_ShotType GetShotType() { return GameType.E_ShotType.ATTACK_PASS; }

	public override int ShotCount() { return shotCount; }
	public override float ShotDelay() { return shotCountDelay; }

	public override void Fire(BaseUnit unit, GameObject target) {
		gm = unit.gm;
		owner = unit;
		targetUnit = target;
		targetLayer = owner.targetLayer;
		collDir.x = owner.direction;
		collDir.y = 0;
		
		// The visual body is only built outside alone mode; hit detection works the same without
		// it.
		if(prefab_body != null && pd.isAloneMode == false) {
			body = Instantiate(prefab_body) as GameObject;
			body.transform.parent = this.transform;
			body.transform.localPosition = Vector3.zero;
			Vector3 scl = body.transform.localScale;
			// Mirrors the body's x scale by the owner's direction so the sprite faces the way it
			// flies.
			scl.x = owner.direction * scl.x;
			body.transform.localScale = scl;
		}

		// Clears the targets hit by the previous flight so this flight can damage them again.
		hitIdList.Clear();
		PlayShot();
	}

	public override void PlayShot() {
		targetUnitPos = owner.pos_shot.transform.position;
		targetUnitPos.x = transform.position.x + owner.direction * shotRange;
		targetUnitPos.z -= 0.01f;

		float dist = Vector2.Distance(transform.position, targetUnitPos);
		// Constant speed: a flight of 5 units at shotSpeed 2.5 takes 2 seconds.
		float duration = dist/shotSpeed;
		transform.DOMove(targetUnitPos, duration).OnComplete(OnCompleteTween);

		CheckOptionQuake();
	}

	void OnCompleteTween() {
		Free();
	}

	public override void OnComplete() {
		Vector3 pos = transform.position;
		// The ray starts half a hitRange behind the centre and runs hitRange forward, centring it
		// on the projectile; with hitRange 0.5 and direction 1 it spans x-0.25 to x+0.25.
		float w = owner.direction * hitRange/2;
		pos.x -= w;

		RaycastHit2D[] hits = Physics2D.RaycastAll(pos, collDir, hitRange, targetLayer);
		for(int i=0; i<hits.Length; i++) {
			GameObject hitObj = hits[i].collider.gameObject;
			Vector3 effectPos = hitObj.transform.position;

			// Targets are deduplicated by GameObject instance, so each object is hit at most once.
			if(hitIdList.Contains(hitObj.GetInstanceID().ToString()) == true) {
				continue;
			}

			BaseUnit cUnit = hitObj.GetComponent<BaseUnit>();
			if(hitEffectTargetPoint == GameType.E_HitPosition.FOOT) {
				effectPos.y = cUnit.transform.position.y;
			}

			PlayHitEffect(effectPos, 1);
			cUnit.Hited(this.gameObject);
			hitIdList.Add(hitObj.GetInstanceID().ToString());
		}
	}
}
