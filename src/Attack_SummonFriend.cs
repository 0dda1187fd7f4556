/*
 * Spawns a single friendly unit shotRange ahead of the owner whose stats are percentages of the
 * owner's, then frees the shot immediately. When the prefab carries a FriendUnit, the unit takes
 * the owner's layer, target layer and facing, and MakeSummonData rebuilds its stats and forces its
 * type to FRIEND. A positive disappearTime schedules the spawned object for destruction, whether
 * or not it was configured as a FriendUnit.
 */
using UnityEngine;
using DG.Tweening;

public class Attack_SummonFriend : ShotBase
{
	public GameType.E_HitPosition shotTargetPoint;
	public GameObject prefab_summon;
	public int shotCount = 1;
	public float shotCountDelay = 0.2f;
	public float disappearTime = 10;
	public int attackRate = 50;
	public int defenseRate = 50;
	public int healthRate = 50;
	public float moveSpeed = 1;
	public float attackDelay = 1;

	public override GameType.E_ShotType GetShotType() { return GameType.E_ShotType.ATTACK_SUMMON_FRIEND; }

	public override int ShotCount() { return shotCount; }
	public override float ShotDelay() { return shotCountDelay; }

	public override bool IsRandomTarget() { return false; }

	public override void Fire(BaseUnit unit, GameObject target) {
		gm = unit.gm;
		owner = unit;
		targetUnit = target;
		targetLayer = owner.targetLayer;

		PlayShot();
	}

	public override void PlayShot() {
		targetUnitPos = owner.transform.position;
		targetUnitPos.x = transform.position.x + owner.direction * shotRange;

		int layerNo = owner.gameObject.layer;
		LayerMask targetLayer = owner.targetLayer;

		if(prefab_summon != null) {
			string unitName = prefab_summon.name;
			GameObject obj = Instantiate(prefab_summon) as GameObject;
			obj.name = unitName;
			obj.transform.parent = owner.transform.parent;
			obj.layer = layerNo;

			Vector3 pos = Vector3.zero;
			pos.x = targetUnitPos.x;
			pos.y = Random.Range(-0.25f, 0.2f);
			pos.z = pos.y;
			obj.transform.position = pos;

			// A prefab without a FriendUnit component is still placed and timed for removal but
			// gets no unit setup or stats.
			FriendUnit enemy = obj.GetComponent<FriendUnit>();
			if(enemy != null) {
				enemy.unitData.UnitId = unitName;
				enemy.gm = gm;
				enemy.camp = null;
				enemy.targetLayer = targetLayer;
				enemy.unitType = owner.unitType;
				enemy.isSummonUnit = true;
				enemy.direction = owner.direction;
				enemy.isDead = false;

				Vector3 scl = Vector3.one;
				scl.x = enemy.direction;
				obj.transform.localScale = scl;

				MakeSummonData(enemy);
			}

			if(disappearTime > 0) {
				// With disappearTime 10 the summon is removed after 10 seconds; zero or a negative
				// value leaves it in place.
				Destroy(obj, disappearTime);
			}
		}

		OnComplete();
	}

	/// <summary>
	/// Scales the owner's stats by the rate fields with integer division: with owner MaxHealthPoint
	/// 1000 and healthRate 50 the summon starts at 500 of 500 health; attack 75 at attackRate 50
	/// gives 37. Pierce is copied unchanged and level is fixed at 1.
	/// </summary>
	void MakeSummonData(BaseUnit cUnit) {
		UnitData uData = cUnit.unitData;
		uData.Name = "Summon";
		uData.Level = 1;
		cUnit.unitData.HealthPoint = (owner.unitData.MaxHealthPoint * healthRate / 100);
		cUnit.unitData.MaxHealthPoint = cUnit.unitData.HealthPoint;
		cUnit.unitData.AttackPoint = (owner.unitData.AttackPoint * attackRate / 100);
		cUnit.unitData.DefensePoint = (owner.unitData.DefensePoint * defenseRate / 100);
		cUnit.unitData.PiercePoint = owner.unitData.PiercePoint;
		uData.MoveSpeed = moveSpeed;
		uData.AttackDelay = attackDelay;
		cUnit.unitType = GameType.E_UnitType.FRIEND;

		// prevHealthPoint starts at the new maximum, matching the current health set above.
		cUnit.prevHealthPoint = uData.MaxHealthPoint;
	}

	public override void OnComplete() {
		Free();
	}
}
