/*
 * Gives a hit a chance to push the target back by distance over durationTime, with resistances
 * checked first by unit type.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionKnockback : HitOptionBase
{
	public float rate;
	public float distance;
	public float durationTime = 0.2f;

	void Awake() {
		type = GameType.E_HitOption.KNOCKBACK;
	}
	
	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		if(cUnit.unitType == GameType.E_UnitType.HERO) {
			HeroUnit cHeroUnit = (HeroUnit)cUnit;
			// Heroes that are guarding, using a skill or sliding ignore knockback entirely.
			if(cHeroUnit.isGuard || cHeroUnit.isSkill || cHeroUnit.tweenSlide != null) {
				return;
			}	
		}
		else if(cUnit.unitType == GameType.E_UnitType.FRIEND) {
			FriendUnit fUnit = (FriendUnit)cUnit;
			if(fUnit.cancelKnockback) {
				float rand = Random.Range(0f, 100f);
				// Friends with cancelKnockback resist with chance cKnockbackRate percent, rolled
				// as a float from 0 to 100.
				if(rand < fUnit.cKnockbackRate) {
					return;
				}
			}
		}
		else {
			if(cUnit.monType != GameType.E_MonType.NORMAL) {
				// A monster that is not normal ignores knockback while its own attack style is
				// normal.
				if(cUnit.attackStyle == GameType.E_AttackStyle.ATTACK_NORMAL) {
					return;
				}
			}
		}

		int random = Random.Range(0, 100);
		if(random < rate) {
			// A target already knocked down cannot be knocked back.
			GameObject obj = cUnit.GetDebuf(GameType.E_BufState.KNOCKDOWN);
			if(obj != null) {
				return;
			}

			obj = cUnit.GetDebuf(GameType.E_BufState.KNOCKBACK);
			// Only one knockback debuff per target; a new one is built only when none exists.
			if(obj == null) {
				obj = Rsc.Instance(GameType.E_HitOption.KNOCKBACK.ToString());
				obj.name = GameType.E_HitOption.KNOCKBACK.ToString();
				obj.transform.parent = cUnit.transform;
				
				Vector3 pos = Vector3.zero;
				pos.z = -0.001f;
				obj.transform.localPosition = pos;

				HitBufKnockback debuf = obj.GetComponent<HitBufKnockback>();
				debuf.Run(cUnit, distance, durationTime);
			}
		}
	}
}
