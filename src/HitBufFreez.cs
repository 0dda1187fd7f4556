/*
 * Stops the unit's animation and marks it frozen until a timer clears the debuff and destroys this
 * object.
 */
using UnityEngine;

public class HitBufFreez : HitBuf {
	public void Run(BaseUnit unit, float time){
		cUnit = unit;
		cUnit.AniStop();
		cUnit.SetDebuf(GameType.E_BufState.FREEZING, gameObject);

		remainUITime = time;
	
		CancelInvoke("CoFinish");
		Invoke("CoFinish", time);
	}
	
	private void CoFinish(){
		cUnit.SetDebuf(GameType.E_BufState.FREEZING, null);
		Finish();
	}
}
