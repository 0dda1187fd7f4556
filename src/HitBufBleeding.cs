/*
 * Stores a bleeding rate on the unit as a debuff for the given time, then zeroes it, clears the
 * debuff and destroys itself.
 */
using UnityEngine;

public class HitBufBleeding : HitBuf {

	public float durationTime {get;set;}
	public float elapsedTime {get;set;}
	
	public void Run(BaseUnit unit, float time, int _decAttackRate){		
		cUnit = unit;
		
		durationTime = time;

		remainUITime = time;
	
		// Cancelling first makes a repeated Run restart the timer instead of queuing two finishes.
		CancelInvoke("CoFinish");
		Invoke("CoFinish", time);

		cUnit.debufBleedingValue = _decAttackRate;
		cUnit.SetDebuf(GameType.E_BufState.BLEEDING, gameObject);
	}

	private void CoFinish(){
		cUnit.debufBleedingValue = 0f;
		cUnit.SetDebuf(GameType.E_BufState.BLEEDING, null);
		Finish();
	}
}
