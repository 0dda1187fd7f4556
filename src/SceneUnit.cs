/*
 * Drives a scene character with either a tk2d sprite animator or a SmoothMoves bone animation,
 * using the sprite animator when one is assigned. While stop_x is non-zero, Update switches
 * between the move and idle clips depending on whether the unit has reached stop_x in its facing
 * direction. Whenever the move clip plays, the unit walks at 1 unit per second.
 */
using UnityEngine;

public class SceneUnit : MonoBehaviour {

	#region vars 
	public tk2dSpriteAnimator animator;
	public SmoothMoves.BoneAnimation bone_animator;

	public int direction;

	public string curClipName;

	public string clipIdle = "idle";
	public string clipMove = "move";

	public float stop_x = 0;

	public GameObject apearEff;
	#endregion

	#region start & update
	// Use this for initialization
	void Start () {

		// Starts the clip named in the inspector. An empty name starts nothing.
		if(curClipName != string.Empty)
		{
			Play(curClipName);
		}

	}

	/// <summary>
	/// Shows apearEff for 1 second. Does nothing when no effect is assigned.
	/// </summary>
	public void Apear()
	{
		if(apearEff != null)
		{
			apearEff.SetActive(true);

			Invoke("OnFinishApear", 1f);
		}
	}

	void OnFinishApear()
	{
		apearEff.SetActive(false);
	}

	// Update is called once per frame
	void Update () {

	    // A stop_x of 0 turns this check off, and a direction other than 1 or -1 skips it.
	    // Example: with direction 1 and stop_x 5, x 4.8 plays move and x 5.0 or more plays idle.
	    if(stop_x != 0)
		{
			if(direction == 1)
			{
				if(transform.position.x >= stop_x)
				{
					if(!IsPlay(clipIdle))
						Play(clipIdle);
				}
				else
				{
					if(!IsPlay(clipMove))
						Play(clipMove);
				}
			}
			else if(direction == -1)
			{
				if(transform.position.x <= stop_x)
				{
					if(!IsPlay(clipIdle))
						Play(clipIdle);
				}
				else
				{
					if(!IsPlay(clipMove))
						Play(clipMove);
				}
			}
		}   

		// Walking follows the clip, not the stop check, so move started through Play also walks
		// when stop_x is 0.
		if(IsPlay(clipMove))
		{
			Move(1f);
		}
	}

	public void Move(float speed)
	{
		transform.Translate(speed*direction*Time.deltaTime, 0,0);
	}

	/// <summary>
	/// Replaces scale x with dir itself, so any other x scale magnitude is lost.
	/// </summary>
	public void SetDirection(int dir)
	{
		direction = dir;

		Vector3 scale = transform.localScale;
		scale.x = direction;
		transform.localScale = scale;
	}
	#endregion


	#region animation api
	public void Play(string clip)
	{
		curClipName = clip;

		if(animator != null)
			animator.Play(curClipName);
		else
			bone_animator.Play(curClipName);
	}
	
	/// <summary>
	/// Uses the bone animation when no sprite animator is assigned.
	/// </summary>
	bool IsPlay(string clip)
	{
		if(animator != null)
			return animator.IsPlaying(clip);

		return bone_animator.IsPlaying(clip);
	}
	#endregion

}
