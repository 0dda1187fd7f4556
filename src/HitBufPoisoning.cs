/*
 * Deals a fixed poison tick each second for the given duration, computed once in Run from an
 * attack point and a percent.
 */
using UnityEngine;
public class HitBufPoisoning : HitBuf {

	int att;
	float attPer;
	int attackPoint;
	string attackerType;
	public float durationTime {get;set;}
	public float elapsedTime {get;set;}
	
	public void Run(BaseUnit unit, float time, int _attackPoint, float _attackPercent, string _attackerType){		
		cUnit = unit;

		attackPoint = _attackPoint;
		// E.g. attack point 150 at 20 percent gives 30 per tick.
		att = (int)(_attackPoint * (_attackPercent/100f));
		attPer = _attackPercent;
		attackerType = _attackerType;
		
		durationTime = time;

		remainUITime = time;
	
		CancelInvoke("CoFinish");
		Invoke("CoFinish", time);
		cUnit.SetDebuf(GameType.E_BufState.POISONING, gameObject);
		// The first tick comes after one second, then one every second until CoFinish cancels
		// them.
		InvokeRepeating("CoDamaged", 1f, 1f);
	}
	
	public void CoDamaged(){
		long dmg = att;
		
		if(dmg <= 0){
			dmg = 1L;
		}
		
		cUnit.CreateHitedNum(GameType.HitedType.DAMAGE, dmg, false);
		cUnit.SetHealthPoint(-att);
	}
	
	private void CoFinish(){
        CancelInvoke("CoDamaged");
		cUnit.SetDebuf(GameType.E_BufState.POISONING, null);
		Finish();
	}
}
