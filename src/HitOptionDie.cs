/*
 * Gives a hit a chance to kill the target outright; monsters that are not normal lose a fifth of
 * their maximum health instead.
 */
using UnityEngine;
using DG.Tweening;

public class HitOptionDie : HitOptionBase
{
	public int rate;

	void Awake() {
		type = GameType.E_HitOption.DIE;
	}
	
	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker) {
		if(cUnit.unitType == GameType.E_UnitType.MONSTER) {
			int random = Random.Range(0, 100);
			if(random < rate) {
				if(cUnit.monType != GameType.E_MonType.NORMAL) {
					// With MaxHealthPoint 5000 the reduction is 1000, whatever the current health.
					long damage = (long)((cUnit.unitData.MaxHealthPoint * 20) / 100);
					cUnit.SetHealthPoint(-damage);
				}
				else {
					// Subtracting current health brings a normal monster to zero.
					cUnit.SetHealthPoint(-cUnit.unitData.HealthPoint);
				}
			}
		}
		else {
			// Units other than monsters are always killed outright when the roll succeeds.
			int random = Random.Range(0, 100);
			if(random < rate) {
				cUnit.SetHealthPoint(-cUnit.unitData.HealthPoint);
			}
		}
	}
}
