/*
 * Halves a unit's move speed and raises its attack delay by half for a time, then restores the
 * saved originals.
 */
using UnityEngine;

public class HitBufSlow : HitBuf {

	float orgAttackDelay;
	float orgMoveSpeed;
	public float durationTime {get;set;}

	public void Run(BaseUnit unit, float time){
		cUnit = unit;

		orgAttackDelay = cUnit.unitData.AttackDelay;
		orgMoveSpeed = cUnit.unitData.MoveSpeed;

		Reset(time);

		cUnit.SetDebuf(GameType.E_BufState.SLOW, gameObject);
	}

	public void Reset(float time){
		durationTime = time;
		// These are computed from the originals saved in Run, so a repeated Reset restarts the
		// timer without compounding: a delay of 1.0 stays 1.5 and a speed of 4 stays 2.
		cUnit.unitData.AttackDelay = orgAttackDelay + (orgAttackDelay * 0.5f);
		cUnit.unitData.MoveSpeed = orgMoveSpeed - (orgMoveSpeed * 0.5f);
		CancelInvoke("CoFinish");
		Invoke("CoFinish", durationTime);
	}

	private void CoFinish(){
		cUnit.SetDebuf(GameType.E_BufState.SLOW, null);
		cUnit.unitData.AttackDelay = orgAttackDelay;
		cUnit.unitData.MoveSpeed = orgMoveSpeed;
		Finish();
	}
}
