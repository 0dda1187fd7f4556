/*
 * Plays the "play" clip each time the object is enabled; Awake turns auto-play off.
 */
using UnityEngine;

public class SpeedUpEffect : MonoBehaviour {

	#region vars
	public tk2dSpriteAnimator animatior;
	#endregion

	#region start & update
	void Awake()
	{
		animatior.playAutomatically = false;
	}

	void OnEnable()
	{
		animatior.Play("play");
	}

	#endregion

}
