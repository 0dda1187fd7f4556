/*
 * Gives a hit a chance to launch the target up and back with rotation over durationTime, replacing
 * any knockback in progress. Guarding, skill-using or sliding heroes are immune, friends may
 * resist, and monsters that are not normal get a reduced chance.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionKnockdown : HitOptionBase
{
	public int rate;
	public float height;
	public float distance;
	public float durationTime;

	[Header("회전각도")]
	public float rotation;

	void Awake() {
		type = GameType.E_HitOption.KNOCKDOWN;
	}
	
	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		int randomRate = rate;

		if(cUnit.unitType == GameType.E_UnitType.HERO) {
			HeroUnit cHeroUnit = (HeroUnit)cUnit;
			if(cHeroUnit.isGuard || cHeroUnit.isSkill || cHeroUnit.tweenSlide != null) {
				return;
			}
		}
		else if(cUnit.unitType == GameType.E_UnitType.FRIEND) {
			FriendUnit fUnit = (FriendUnit)cUnit;
			if(fUnit.cancelKnockdown) {
				// Friends with cancelKnockdown resist with chance cKnockdownRate percent.
				int rand = Random.Range(0, 100);
				if(rand < fUnit.cKnockdownRate) {
					return;
				}
			}
		}
		else {
			if(cUnit.monType != GameType.E_MonType.NORMAL) {
				// Monsters that are not normal use 30 percent of rate: rate 20 becomes 6.
				randomRate = (int)(rate * 0.3f);
			}
		}

		int random = Random.Range(0, 100);
		if(random < randomRate
				&& !cUnit.AniIsPlaying(cUnit.clip_name_fall)) {
			// Airborne or appearing units cannot be knocked down.
			if(cUnit.isAir || cUnit.isApear) {
				return;
			}

			// Freeze and stun take priority over knockdown.
			GameObject obj = cUnit.GetDebuf(GameType.E_BufState.FREEZING);
			if(obj != null) {
				return;
			}

			obj = cUnit.GetDebuf(GameType.E_BufState.STUN);
			if(obj != null) {
				return;
			}

			obj = cUnit.GetDebuf(GameType.E_BufState.KNOCKDOWN);
			if(obj == null) {
				obj = cUnit.GetDebuf(GameType.E_BufState.KNOCKBACK);
				if(obj != null) {
					// Stops tweens on the target's transform before removing the knockback, so its
					// push does not continue under the knockdown.
					cUnit.transform.DOKill(false);
					Destroy(obj);
				}
				// Cancels any slide so the knockdown controls the unit's movement.
				cUnit.CancelSlide(0f);

				obj = Rsc.Instance(GameType.E_HitOption.KNOCKDOWN.ToString());
				obj.name = GameType.E_HitOption.KNOCKDOWN.ToString();
				obj.transform.parent = cUnit.transform;
				
				Vector3 pos = Vector3.zero;
				pos.z = -0.001f;
				obj.transform.localPosition = pos;

				HitBufKnockdown debuf = obj.GetComponent<HitBufKnockdown>();
				debuf.Run(cUnit, height, distance, rotation, durationTime);
			}
		}
	}
}
