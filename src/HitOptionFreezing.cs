/*
 * Gives a hit a chance to freeze the target for durationTime, unless it is stunned or knocked
 * down, replacing any knockback in progress.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionFreezing : HitOptionBase
{
	public int rate = 5;
	public float durationTime = 4;

	void Awake() {
		type = GameType.E_HitOption.FREEZING;
	}

	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		int randomRate = (int)rate;
		int random = Random.Range(0, 100);
		if(random < randomRate) {
			// Stun and knockdown take priority; freezing is skipped while either debuff object is
			// attached.
			GameObject obj = cUnit.GetDebuf(GameType.E_BufState.STUN);
			if(obj != null) {
				return;
			}
			else {
				obj = cUnit.GetDebuf(GameType.E_BufState.KNOCKDOWN);
				if(obj != null) {
					return;
				}
			}

			// An existing freeze is left running without reset.
			obj = cUnit.GetDebuf(GameType.E_BufState.FREEZING);
			if(obj == null) {
				obj = cUnit.GetDebuf(GameType.E_BufState.KNOCKBACK);
				if(obj != null) {
					// Removes the knockback debuff object so the freeze does not run alongside it.
					Destroy(obj);
				}

				obj = Rsc.Instance(GameType.E_HitOption.FREEZING.ToString());
				obj.name = GameType.E_HitOption.FREEZING.ToString();
				obj.transform.parent = cUnit.transform;
				
				Vector3 pos = Vector3.zero;
				pos.z = -0.001f;
				obj.transform.localPosition = pos;

				HitBufFreez debuf = obj.GetComponent<HitBufFreez>();
				debuf.Run(cUnit, durationTime);
                cUnit.SetDebufScale(obj, debuf);
			}
		}
	}
}
