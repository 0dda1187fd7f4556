/*
 * Base for a debuff object attached to a unit; Finish marks it done and destroys its game object.
 */
using UnityEngine;

public abstract class HitBuf : MonoBehaviour {
	public GameType.E_BufState type;
	public tk2dSpriteAnimator animator;

	public BaseUnit cUnit {get;set;}
	
	protected bool isFinished = false;

	private void OnEnable(){
		isFinished = false;
	}
	
	public virtual void Finish(){
		isFinished = true;
		Destroy(gameObject);
	}

	public float remainUITime {get;set;}
	
	/// <summary>
	/// Counts remainUITime down per frame, clamping at zero (0.3 left minus a 0.5 frame gives 0).
	/// </summary>
	private void Update(){
		if(remainUITime > 0f){
			remainUITime -= Time.deltaTime;
			
			if(remainUITime < 0f){
				remainUITime = 0f;
			}
		}
	}
}
