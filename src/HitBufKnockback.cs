/*
 * Pushes the unit along x, opposite its direction, with a tween and clears the knockback debuff
 * when the move ends.
 */
using UnityEngine;
using DG.Tweening;

public class HitBufKnockback : HitBuf {

	public float distance {get;set;}
	
	public void Run(BaseUnit unit, float dist, float time){
		cUnit = unit;
		distance = dist;		
		cUnit.SetDebuf(GameType.E_BufState.KNOCKBACK, gameObject);
    	
		Vector3 destPos = cUnit.transform.position;
		if(cUnit.unitType != GameType.E_UnitType.MONSTER){
			// For non-monsters, a push that would end left of x = -1 is skipped and the debuff
			// ends at once.
			if(cUnit.transform.position.x - cUnit.direction * distance < -1f){
				OnComplete();
			}
			else{
				destPos.x += -cUnit.direction * distance;
				destPos.y = unit.groundPosY;
				cUnit.transform.DOMoveX(destPos.x, time).OnComplete(OnComplete);
			}
		}
		else{
			destPos.x += -cUnit.direction * distance;
			destPos.y = unit.groundPosY;

			cUnit.transform.DOMoveX(destPos.x, time).OnComplete(OnComplete);
		}
	}
	
	private void OnComplete(){
		// This Unity null check skips cleanup if the object was destroyed before the tween
		// finished.
		if(this != null){
			cUnit.SetDebuf(GameType.E_BufState.KNOCKBACK, null);
			Finish();
		}
	}
}
