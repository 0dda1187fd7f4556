/*
 * Gives a hit a chance to attach one electric shock debuff to the target, which adds attackDelay
 * to its attack delay for durationTime.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionElectricShock : HitOptionBase
{
	public int rate = 10;
	public float durationTime = 3;

	[Header("공격딜레이 증가+")]
	public float attackDelay = 0.2f;

	void Awake() {
		type = GameType.E_HitOption.ELECTRIC_SHOCK;
	}

	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		int randomRate = (int)rate;
		// Random.Range returns 0 to 99 here, so rate 10 means a 10 percent chance.
		int random = Random.Range(0, 100);
		if(random < randomRate) {
			GameObject obj = cUnit.GetDebuf(GameType.E_BufState.ELECTRIC_SHOCK);
			// An existing shock on the target is kept as is; a new roll neither stacks nor
			// refreshes it.
			if(obj == null) {
				obj = Rsc.Instance(GameType.E_HitOption.ELECTRIC_SHOCK.ToString());
				obj.name = GameType.E_HitOption.ELECTRIC_SHOCK.ToString();
				obj.transform.parent = cUnit.transform;
				
				Vector3 pos = Vector3.zero;
				pos.z = -0.001f;
				obj.transform.localPosition = pos;

				HitBufElectricShock debuf = obj.GetComponent<HitBufElectricShock>();
				debuf.Run(cUnit, durationTime, attackDelay);
                cUnit.SetDebufScale(obj, debuf);
			}
		}
	}
}
