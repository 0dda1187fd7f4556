/*
 * Throws the unit in a jump arc along x, optionally spinning its animation, and lands it at ground
 * height. When the jump completes, the shadow returns and the debuff clears half a second later.
 * OnDisable kills the tweens and, if the unit is still in the air, snaps it to the ground and
 * clears the debuff.
 */
using UnityEngine;
using DG.Tweening;

public class HitBufKnockdown : HitBuf {
	private float durationTime;
	private float distance;
	private float height;
	private float rotation;
	private Sequence seq;
	private Tweener twn;
	
	public void Run(BaseUnit unit, float h, float dist, float rot, float duration){
		cUnit = unit;

		durationTime = duration;
		distance = dist;
		height = h;
		rotation = rot;

		// If the landing would fall left of x = -1, the unit jumps in place instead.
		if(cUnit.transform.localPosition.x - cUnit.direction * distance < -1f){
			distance = 0f;
		}

		cUnit.SetDebuf(GameType.E_BufState.KNOCKDOWN, gameObject);  

		cUnit.AniPlay(cUnit.clip_name_fall);
		cUnit.isAir = true;
		cUnit.shadow.SetActive(false);

		Vector3 orgPos = cUnit.transform.position;
		Vector3 destPos = orgPos;
		destPos.x += -cUnit.direction * distance;
		destPos.y = cUnit.groundPosY;

		seq = cUnit.transform.DOJump(destPos, height, 1, durationTime, false).OnComplete(OnCompleteTween);

		if(rotation > 0f){
			Vector3 r = Vector3.zero;
			r.z = rotation;
			twn = cUnit.GetAnimation().DOLocalRotate(r, durationTime, RotateMode.LocalAxisAdd);
		}
	}

	private void OnDisable(){
		if(cUnit.isAir){
			Vector3 orgPos = cUnit.transform.position;
			orgPos.y = cUnit.groundPosY;
			cUnit.transform.position = orgPos;
			
			cUnit.isAir = false;
			cUnit.SetDebuf(GameType.E_BufState.KNOCKDOWN, null);
		}
		
		// twn exists only when rotation was positive, so the same test guards Kill and the reset
		// to zero rotation.
		if(rotation > 0f){
			twn.Kill();
			cUnit.GetAnimation().localRotation = Quaternion.Euler(0f,0f,0f);
		}

		seq.Kill();
	}
	
	private void OnCompleteTween(){    	
		cUnit.isAir = false;

		cUnit.shadow.SetActive(true);
		Invoke("Complete", 0.5f);
	}

	private void Complete(){
		if(this != null){
			cUnit.SetDebuf(GameType.E_BufState.KNOCKDOWN, null);
			Finish();
		}
	}
}
