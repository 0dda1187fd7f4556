/*
 * Plays the start clip as soon as the object starts, then switches the bone animation to the idle
 * clip after idle_time seconds.
 */
using UnityEngine;
using SmoothMoves;

public class BackgroundPlay : MonoBehaviour 
{
    public BoneAnimation bone_animation;
    public string clip_start = "start";
    public string clip_idle = "idle";
    public float idle_time = 1f;

    // Use this for initialization
    void Start () 
    {
        bone_animation.Play(clip_start);
        Invoke("PlayIdle", idle_time);
    }
    
    void PlayIdle () {
        bone_animation.Play(clip_idle);
    }
}
