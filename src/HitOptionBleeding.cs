/*
 * Gives a hit a chance to attach a bleeding debuff object to the target that lowers its attack by
 * decAttackRate percent for durationTime.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionBleeding : HitOptionBase
{
	public float rate = 10;
	public float durationTime = 3;

	[Header("공격력 감소%")]
	public int decAttackRate = 5;

	void Awake() {
		type = GameType.E_HitOption.BLEEDING;
	}

	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		int randomRate = (int)rate;
		// Random.Range with ints excludes the upper bound, giving 0 to 99, so rate 10 is a 10
		// percent chance; the fractional part of rate is dropped.
		int random = Random.Range(0, 100);
		
		if(random < randomRate) {
			GameObject obj = cUnit.GetDebuf(GameType.E_BufState.BLEEDING);
			// A target that already bleeds is left alone; the running debuff is neither refreshed
			// nor stacked.
			if(obj == null) {
				obj = Rsc.Instance(GameType.E_HitOption.BLEEDING.ToString());
				obj.name = GameType.E_HitOption.BLEEDING.ToString();
				obj.transform.parent = cUnit.transform;
				
				Vector3 pos = Vector3.zero;
				pos.z = -0.001f;
				obj.transform.localPosition = pos;

				HitBufBleeding debuf = obj.GetComponent<HitBufBleeding>();
				debuf.Run(cUnit, durationTime, decAttackRate);
                cUnit.SetDebufScale(obj, debuf);
			}
		}
	}
}
