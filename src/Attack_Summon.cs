/*
 * Spawns each configured monster prefab shotRange ahead of the owner as a summon on the owner's
 * side, then frees the shot at once. Each spawned unit copies the owner's layer, target layer,
 * unit type and facing, is marked as a summon, and is counted in the game manager's
 * summonMonCount. The cap is compared with that count once before spawning, so while the count is
 * below maxUnitNum a single shot spawns every non-null prefab in the list.
 */
using UnityEngine;
using DG.Tweening;

public class Attack_Summon : ShotBase
{
	public GameType.E_HitPosition shotTargetPoint;
	public GameObject[] prefab_summonList;
	public int shotCount = 1;
	public float shotCountDelay = 0.2f;

	[Header("소환시 최대몬스터수 제한값")]
	public int maxUnitNum = 10;

	public override GameType.E_ShotType GetShotType() { return GameType.E_ShotType.ATTACK_SUMMON; }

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

		// With maxUnitNum 10 and summonMonCount 9, a list of three prefabs still spawns all three
		// and leaves the count at 12.
		bool summonIsFull = gm.summonMonCount >= maxUnitNum ? true : false;

		if(!summonIsFull) {
			for(int i=0; i<prefab_summonList.Length; i++) {
				if(prefab_summonList[i] == null) {
					continue;
				}

				string unitName = prefab_summonList[i].name;
				GameObject obj = Instantiate(prefab_summonList[i]) as GameObject;
				// Appending the list index keeps names distinct when the same prefab appears more
				// than once in the list.
				obj.name = unitName + i;
				obj.transform.parent = owner.transform.parent;
				obj.layer = layerNo;

				Vector3 pos = Vector3.zero;
				pos.x = targetUnitPos.x;
				pos.y = Random.Range(-0.25f, 0.2f);
				// z is set equal to the random y, so the spawned unit's depth follows its vertical
				// position.
				pos.z = pos.y;
				obj.transform.position = pos;

				BaseUnit enemy = obj.GetComponent<BaseUnit>();

				enemy.unitData.UnitId = unitName;
				enemy.gm = gm;
				enemy.camp = null;
				enemy.targetLayer = targetLayer;
				enemy.unitType = owner.unitType;
				enemy.isSummon = true;
				enemy.direction = owner.direction;
				enemy.isDead = false;

				gm.summonMonCount++;

				Vector3 scl = Vector3.one;
				// Uses the direction as the x scale so the unit faces the same way as the owner.
				scl.x = enemy.direction;
				obj.transform.localScale = scl;
				
				// Summons from an owner with a camp are registered through that camp; other
				// summons keep a null camp.
				if(owner.camp != null) {
					owner.camp.MakeUnitData(enemy);
				}
			}
		}

		OnComplete();
	}

	public override void OnComplete() {
		Free();
	}
}
