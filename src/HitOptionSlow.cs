/*
 * Rolls a percentage chance on each hit, and when it succeeds, returns early if the target is
 * already stunned or frozen.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionSlow : HitOptionBase
{
	public float rate;
	public float durationTime;

	void Awake() {
		type = GameType.E_HitOption.SLOW;
	}
	
	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		int randomRate = (int)rate;
		// Random.Range returns 0 to 99, so rate 25 succeeds on a quarter of hits.
		int random = Random.Range(0, 100);
		if(random < randomRate) {
			GameObject obj = cUnit.GetDebuf(GameType.E_BufState.STUN);
			if(obj != null) {
				return;
			}

			obj = cUnit.GetDebuf(GameType.E_BufState.FREEZING);
			if(obj != null) {
				return;
			}
		}
	}
}
