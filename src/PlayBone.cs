/*
 * Plays a SmoothMoves bone animation clip each time the object is enabled, using the animation's
 * default clip when clipName is empty. With finishDisable set, it deactivates the object "time"
 * seconds later.
 */
using UnityEngine;
using SmoothMoves;

public class PlayBone : MonoBehaviour
{
    public BoneAnimation bone_animation;

    public string clipName;
	public float time;
	public bool finishDisable;

    void Awake()
    {
        if (bone_animation != null)
        {
            bone_animation.playAutomatically = false;
			if( clipName == string.Empty )
				clipName = bone_animation.mDefaultAnimationName;
        }
    }

    void OnEnable()
    {
        if (bone_animation != null)
        {
            bone_animation.Play(clipName);
        }
		if( finishDisable == true )
		{
	        Invoke( "FinishAnimation", time );
		}
    }

	void FinishAnimation()
	{
		gameObject.SetActive( false );
	}
}
