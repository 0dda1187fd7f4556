/*
 * Works out and applies the damage of one hit. It starts from the attacker's attack scaled by
 * attackRate, adjusts for bleeding and stun debuffs, and branches on the target's type: heroes can
 * guard and block, friends just react, and other units get equipment bonuses in the play scene and
 * play their hit reaction. Outside the pre-select scene, defense is reduced by pierce and turned
 * into a capped mitigation ratio, then critical and fixed weapon damage are added. The result is
 * floored at 1, shown as a number and subtracted from health.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionDamage : HitOptionBase
{
	public long attackRate = 100;
	
	GameData gd = GameData.GetInstance();
	PersistData pd = PersistData.GetInstance();

	void Awake() {
		type = GameType.E_HitOption.DAMAGE;
	}

	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		long damage = 0;
		bool isCritical = false;

		int uDef = cUnit.unitData.DefensePoint;
		int aAtk = cAttacker.unitData.AttackPoint;

		float aPierce = cAttacker.unitData.PiercePoint;
		float aCriPoint = cAttacker.unitData.CriticalPoint;
		float aCriRate = cAttacker.unitData.CriticalRate;
		float addMagicDefRate = 0f;

		if(cAttacker.debufBleedingValue > 0) {
			// An attacker's bleeding debuff lowers its attack: value 20 turns 500 attack into 400.
			aAtk -= (int)(aAtk * (cAttacker.debufBleedingValue/100f));
		}
		if(cUnit.debufStunValue > 0) {
			// A stun debuff on the target lowers its defense the same way before mitigation.
			uDef -= (int)(uDef * (cUnit.debufStunValue/100f));
		}

		// Base damage is attack times attackRate percent: 400 at attackRate 150 gives 600.
		damage = (long)(aAtk * attackRate / 100f);

		if(cUnit.unitType == GameType.E_UnitType.HERO) {
			HeroUnit cUnitHero = (HeroUnit)cUnit;
			if(cUnitHero.isGuard) {
				// Attacks of the unable-guard type break the guard and skip any block reduction.
				if(cAttacker.attackType == GameType.E_AttackType.ATTACK_UNABLE_GUARD) {
					cUnitHero.StopGuard();
				}
				else {
					if(cUnitHero.isEquipedShield) {
						if(cUnitHero.snd_block != null) {
							NGUITools.PlaySound(cUnitHero.snd_block, pd.sfxVolume);
						}
						cUnitHero.cGuard.PlayHit();
						// A shield block removes blockDamageRate percent; 600 at rate 40 leaves
						// 360.
						damage -= (damage * cUnitHero.blockDamageRate)/100;
					}
					else {
						damage -= (int)(damage * gd.globalDBList[(int)GameType.E_GlobalData.BLOCK_DAMAGE_REDUCE_RATE]/100f);
					}
				}
			}

			// Reads isGuard again after a possible StopGuard, so a broken guard still plays the
			// damaged step.
			if(!cUnitHero.isGuard) {
				cUnitHero.DamagedStep();
			}


			if(cUnitHero.gm.sceneType == GameType.E_SceneType.GAME_PLAY) {
				int random = Random.Range(0, 100);
				if(random < cUnitHero.dialogRate && gd.heroDialogDBList.Count > 0) {
					int dialogIdx = Random.Range(0, gd.heroDialogDBList.Count);
					cUnitHero.gm.um.OpenDialog(cUnitHero, gd.GetHeroDialogText(E_HeroDialog.Hited, dialogIdx));
				}
			}

			// The hero's damage reduction option is added to the mitigation cap further down.
			if(gd.addOptionList[(int)GameType.E_EquipOption.DAMAGE_REDUCTION] > 0) {
				addMagicDefRate = gd.addOptionList[(int)GameType.E_EquipOption.DAMAGE_REDUCTION];
			}
		}
		else if(cUnit.unitType == GameType.E_UnitType.FRIEND) {
			cUnit.DamagedStep();
		}
		else {
			// Equipment bonuses against bosses, fixed objects and elites apply only in the play
			// scene.
			if(gd.curScene == GameType.E_SceneType.GAME_PLAY) {
				if(cUnit.unitType2 == GameType.E_UnitType2.BOSS_KING) {
					if(cAttacker.attackStyle == GameType.E_AttackStyle.ATTACK_SKILL) {
						damage = damage + (long)(damage * (gd.optionList[(int)GameType.E_EquipOption.SKILL_POINT] / 100f));
					}

					if(cAttacker.unitType == GameType.E_UnitType.HERO) {
						float rateOption = gd.optionList[(int)GameType.E_EquipOption.ELITE_ATTACK_POINT] + gd.optionList[(int)GameType.E_EquipOption.BOSS_ATTACK_POINT];
						damage = damage + (long)(damage * (rateOption/100f));
					}
					cUnit.DamagedStep();
				}
				else if(cUnit.unitType2 == GameType.E_UnitType2.FIXED_OBJECT) {
					if(cAttacker.attackStyle == GameType.E_AttackStyle.ATTACK_SKILL) {
						damage = damage + (long)(damage * (gd.optionList[(int)GameType.E_EquipOption.SKILL_POINT] / 100f));
					}
					cUnit.DamagedStep();
				}
				else {
					if(cUnit.monType != GameType.E_MonType.NORMAL) {
						EliteUnit cUnitNormal = null;
						// Only units whose exact type is EliteUnit or BossUnit gain weaken points;
						// the cast treats both as EliteUnit.
						if(cUnit.GetType() == typeof(EliteUnit) || cUnit.GetType() == typeof(BossUnit)) {
							cUnitNormal = (EliteUnit)cUnit;
						}

						if(cAttacker.attackStyle == GameType.E_AttackStyle.ATTACK_SKILL) {
							damage = damage + (long)(damage * (gd.optionList[(int)GameType.E_EquipOption.SKILL_POINT] / 100f));
						}

						if(cAttacker.unitType == GameType.E_UnitType.HERO) {
							float rateOption = gd.optionList[(int)GameType.E_EquipOption.ELITE_ATTACK_POINT] + gd.optionList[(int)GameType.E_EquipOption.ELITE_BOSS_ATTACK_POINT];
							damage = damage + (long)(damage * (rateOption/100f));
						}
						
						if(cUnit.monType == GameType.E_MonType.BOSS) {
							cUnit.gm.um.ShakeBossHp();
						}
						
						if(cUnitNormal != null) {
							int wp = 1;
							if(cAttacker.unitType == GameType.E_UnitType.HERO) {
								if(cAttacker.attackStyle == GameType.E_AttackStyle.ATTACK_COUNTER) {
									// Hero attacks add the hero's counter or normal weaken point
									// values; any other attacker adds 1.
									wp = cUnit.gm.cHero.counter_wp;
								}
								else {
									wp = cUnit.gm.cHero.normal_wp;
								}
							}

							cUnitNormal.IncreaseWeakenPoint(wp);
						}
					}
					else {
						if(cAttacker.attackStyle == GameType.E_AttackStyle.ATTACK_SKILL) {
							damage = damage + (long)(damage * (gd.optionList[(int)GameType.E_EquipOption.SKILL_POINT] / 100f));
						}
						cUnit.DamagedStep();
					}
				}
			}

            // Every target that is neither hero nor friend plays its hit animation and, if it has
            // a camp, updates the camp's hit combo.
            cUnit.HitedAni();

			if(cUnit.camp != null) {
				cUnit.camp.CheckHitCombo();
			}
		}

		// Resets the target's timer since it last took damage.
		cUnit.elapsedDamageTime = 0;

		if(gd.curScene != GameType.E_SceneType.GAME_PRE_SELECT) {
			// [ Pierce optional ] {{
			uDef -= (int)(uDef * (aPierce/100));	// 관통

			// { 방어력 계산식 {{
			int aLevel = cAttacker.unitData.Level;
			if(cAttacker.unitType == GameType.E_UnitType.FRIEND) {
				// Friend attackers have their level multiplied by a global factor before the
				// mitigation formula.
				aLevel = cAttacker.unitData.Level * (int)gd.globalDBList[(int)GameType.E_GlobalData.ADD_FRIEND_LEVEL_ATTACK];
			}

			// Mitigation is defense over defense plus a per-level constant times attacker level:
			// 280, constant 10, level 10 gives 280/380, about 0.74; a cap of 0.6 lets 0.4 through,
			// so 600 becomes 240.
			float rateDamage = (float)uDef / (float)(uDef + ((int)gd.globalDBList[(int)GameType.E_GlobalData.DEFENSE_PER_LEVEL] * aLevel));
			rateDamage = 1f - Mathf.Min(rateDamage, gd.globalDBList[(int)GameType.E_GlobalData.MAX_DEFENSE_MIGATION] + addMagicDefRate);
			damage = (long)(damage * rateDamage);


			if(cUnit.IsHitedCritical(aCriRate)) {	// 피격자가 치명타 회피부분임
				// When the critical roll succeeds, damage grows by aCriPoint percent: 240 with 50
				// becomes 360.
				damage += (long)(damage * aCriPoint/100);
			}

			if(cAttacker.unitType == GameType.E_UnitType.HERO) {
				int itemNo = pd.GetHeroEquipInitValue(GameType.E_EquipType.WEAPON);
				int wpPerDmg = (int)gd.GetOptionValue(itemNo, GameType.E_EquipOption.FIXED_DAMAGE);
				// A hero's fixed weapon damage is scaled by this option's attackRate and added
				// after mitigation, so defense does not reduce it.
				wpPerDmg = (int)((wpPerDmg * attackRate)/100);
				damage += wpPerDmg;
			}
		}

		if(damage <= 0) {
			// Every hit deals at least 1, even when blocks and mitigation bring it to zero or
			// below.
			damage = 1;
		}

		cUnit.CreateHitedNum(GameType.HitedType.DAMAGE, damage, isCritical);
		cUnit.SetHealthPoint(-damage);
	}
}
