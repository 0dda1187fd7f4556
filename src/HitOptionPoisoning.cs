/*
 * Gives a hit a chance to attach one poison debuff that damages the target over durationTime,
 * based on attackPercent of the attacker's attack.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionPoisoning : HitOptionBase
{
	public float rate = 10;
	public float durationTime = 6;

	[Header("초당뎀 공격력%")]
	public float attackPercent = 5;

	void Awake() {
		type = GameType.E_HitOption.POISONING;
	}
	
	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		int randomRate = (int)rate;
		// Random.Range gives 0 to 99 here, so rate 10 is a 10 percent chance; the fraction of rate
		// is dropped.
		int random = Random.Range(0, 100);
		
		if(random < randomRate) {
			GameObject obj = cUnit.GetDebuf(GameType.E_BufState.POISONING);
			if(obj == null) {
				obj = Rsc.Instance(GameType.E_HitOption.POISONING.ToString());
				obj.name = GameType.E_HitOption.POISONING.ToString();
				obj.transform.parent = cUnit.transform;
				
				Vector3 pos = Vector3.zero;
				pos.z = -0.001f;
				obj.transform.localPosition = pos;

				HitBufPoisoning debuf = obj.GetComponent<HitBufPoisoning>();
				// The debuff receives the attacker's attack value at hit time and the attacker's
				// unit type as a string.
				debuf.Run(cUnit, durationTime, cAttacker.unitData.AttackPoint, attackPercent, cAttacker.unitType.ToString());
                cUnit.SetDebufScale(obj, debuf);
			}
		}
	}
}
