/*
 * Stores an attack-delay value on the unit as an electric-shock debuff for the given time, then
 * zeroes it and destroys itself.
 */
using UnityEngine;

public class HitBufElectricShock : HitBuf {

	public void Run(BaseUnit unit, float time, float attackDelay){
		cUnit = unit;

		remainUITime = time;
	
		CancelInvoke("CoFinish");
		Invoke("CoFinish", time);

		cUnit.debufElectricValue = attackDelay;
		cUnit.SetDebuf(GameType.E_BufState.ELECTRIC_SHOCK, gameObject);
	}

	private void CoFinish(){
		cUnit.debufElectricValue = 0f;
		cUnit.SetDebuf(GameType.E_BufState.ELECTRIC_SHOCK, null);
		Finish();
	}
}
