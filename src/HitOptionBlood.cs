/*
 * Gives a hit a chance to heal the attacker by a percentage of the attacker's own maximum health,
 * showing the heal number on the struck unit.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionBlood : HitOptionBase
{
	public float rate = 0;
	public float maxHealthRate = 0;

	void Awake() {
		type = GameType.E_HitOption.BLOODSUCKING;
	}
	
	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		int randomRate = (int)rate;

		if(cUnit.unitType == GameType.E_UnitType.MONSTER && cUnit.monType != GameType.E_MonType.NORMAL) {
			// Non-normal monsters cut the chance to 30 percent of rate: rate 10 becomes 3.
			randomRate = (int)(rate * 0.3f);
		}

		int random = Random.Range(0, 100);
		if(random < randomRate) {
			// With attacker MaxHealthPoint 2000 and maxHealthRate 5 the heal is 100.
			int addHealth = (int)(cAttacker.unitData.MaxHealthPoint * (maxHealthRate/100f));
			cUnit.CreateHitedNum(GameType.HitedType.HEAL, addHealth, false);
			cAttacker.SetHealthPoint(addHealth);
		}
	}
}
