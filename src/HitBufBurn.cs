/*
 * Burns the unit once per second for the given duration. Run snapshots attacker and target stats,
 * and CalcDamage turns them into one base tick, computed once. Each CoDamaged call adds a possible
 * critical bonus, raises the result to at least 1 and lowers health. CoFinish stops the ticks and
 * clears the debuff.
 */
using UnityEngine;

public class HitBufBurn : HitBuf {
	GameData gd = GameData.GetInstance();

	int att;
	int def;
	float cr;
	float cp;
	int prc;
	float damReduction;

	float attPer;
	public float durationTime {get;set;}

	long damage;

	BaseUnit cAttacker;

	public void Run(BaseUnit unit, BaseUnit attacker, float per, float time){
		cUnit = unit;
		cAttacker = attacker;
		attPer = per;
		def = cUnit.unitData.DefensePoint;

		att = cAttacker.unitData.AttackPoint;
		prc = cAttacker.unitData.PiercePoint;
		

		cp = cAttacker.unitData.CriticalPoint;//치명타 데미지 보너스
		cr = cAttacker.unitData.CriticalRate;//치명타 확률

		// The equipment damage-reduction option is read only when the burned unit is a friend;
		// otherwise damReduction is left unchanged.
		if(cUnit.unitType == GameType.E_UnitType.FRIEND){
			if(gd.addOptionList[(int)GameType.E_EquipOption.DAMAGE_REDUCTION] > 0){
				damReduction = gd.addOptionList[(int)GameType.E_EquipOption.DAMAGE_REDUCTION];
			}
		}

		
		
		CalcDamage();
        
		durationTime = time;

		remainUITime = time;
	
		CancelInvoke("CoFinish");
		Invoke("CoFinish", durationTime);
		cUnit.SetDebuf(GameType.E_BufState.BURN, gameObject);
		// The first tick lands immediately (delay 0), then one lands every second until CoFinish
		// cancels it.
		InvokeRepeating("CoDamaged", 0f, 1f);
	}

	private void CalcDamage(){
		// The base tick is a percent of attack, e.g. att 200 with attPer 30 gives 60.
		damage = (long)(att * (attPer/100f));

		//		#기획서 몬스터 착용수칙
		if(cUnit.unitType == GameType.E_UnitType.MONSTER){
			if(cUnit.unitType2 == GameType.E_UnitType2.BOSS_KING){
				if(cAttacker.unitType == GameType.E_UnitType.FRIEND){
					float per = gd.optionList[(int)GameType.E_EquipOption.ELITE_ATTACK_POINT] + gd.optionList[(int)GameType.E_EquipOption.BOSS_ATTACK_POINT];
					damage += (long)(damage * (per/100f));
				}
			}
			else if(cUnit.unitType2 == GameType.E_UnitType2.FIXED_OBJECT){
			}
			else if(cUnit.monType != GameType.E_MonType.BOSS){
				EliteUnit e = null;
				if(cUnit.GetType() == typeof(EliteUnit) || cUnit.GetType() == typeof(BossUnit)){
					e = (EliteUnit)cUnit;
				}

				if(cAttacker.unitType == GameType.E_UnitType.FRIEND){
					float per = gd.optionList[(int)GameType.E_EquipOption.ELITE_ATTACK_POINT] + gd.optionList[(int)GameType.E_EquipOption.ELITE_BOSS_ATTACK_POINT];
					damage += (long)(damage * (per/100f));
				}
			}
		}

		// Pierce removes a percent of defense, e.g. def 100 with prc 20 leaves 80.
		def = def - (int)(def * (prc/100f));
		
		int attLv = cAttacker.unitData.Level;
		if(cAttacker.unitType == GameType.E_UnitType.FRIEND){
			attLv = (int)cAttacker.unitData.Level * (int)gd.globalDBList[(int)GameType.E_GlobalData.ADD_FRIEND_LEVEL_ATTACK];
		}

		// Mitigation is def / (def + per-level constant × attacker level), capped at the max
		// mitigation plus damReduction, then turned into a damage multiplier.
		float reduction = (float)def/((float)def + (int)gd.globalDBList[(int)GameType.E_GlobalData.DEFENSE_PER_LEVEL] * attLv);
		
		reduction = 1f - Mathf.Min(reduction, gd.globalDBList[(int)GameType.E_GlobalData.MAX_DEFENSE_MIGATION] + damReduction);

		damage = (long)(damage * reduction);
	}
	
	public void CoDamaged(){
		long dmg = damage;

		if(cUnit.IsHitedCritical(cr)){
			dmg += (long)(dmg * cp/100f);
		}
		
		if(dmg <= 0){
			dmg = 1L;
		}
		
		cUnit.CreateHitedNum(GameType.HitedType.DAMAGE, dmg, false);
		cUnit.SetHealthPoint(-dmg);
	}

	private void CoFinish(){
        CancelInvoke("CoDamaged");
		cUnit.SetDebuf(GameType.E_BufState.BURN, null);
		Finish();
	}
}
