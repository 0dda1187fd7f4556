/*
 * Gives a hit a chance to attach one burn debuff to the target that deals damage based on
 * attackPercent of the attacker's attack over durationTime.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionBurn : HitOptionBase
{
	public int rate = 2;
	public float durationTime = 3;

	[Header("초당뎀 공격력%")]
	public float attackPercent = 10;

	void Awake() {
		type = GameType.E_HitOption.BURN;
	}

	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		int randomRate = (int)rate;
		int random = Random.Range(0, 100);
		
		if(random < randomRate) {
			GameObject obj = cUnit.GetDebuf(GameType.E_BufState.BURN);
			// Only one burn exists per target; while it runs, further successful rolls do nothing.
			if(obj == null) {
				obj = Rsc.Instance(GameType.E_HitOption.BURN.ToString());
				obj.name = GameType.E_HitOption.BURN.ToString();
				obj.transform.parent = cUnit.transform;
				
				Vector3 pos = Vector3.zero;
				pos.z = -0.001f;
				obj.transform.localPosition = pos;

				HitBufBurn debuf = obj.GetComponent<HitBufBurn>();
				debuf.Run(cUnit, cAttacker, attackPercent, durationTime);
                cUnit.SetDebufScale(obj, debuf);
			}
		}
	}
}
