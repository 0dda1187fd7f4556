/*
 * Wraps a bone animation with Play and Stop for callers. Every frame, Update moves both the
 * background sprite and the animation to the camera's x, leaving y and z untouched.
 */
using UnityEngine;
using DG.Tweening;
using SmoothMoves;

public class Scene_SpeedUp : MonoBehaviour 
{
	public GameManager gm;
	public tk2dSprite spr_bg;

	public BoneAnimation bone_animation;

	Transform t_cam;
	Transform t_spr_bg;

	void Awake()
	{
		t_cam = gm.tkCamera.GetComponent<Transform>();
		t_spr_bg = spr_bg.GetComponent<Transform>();
	}

	public void Play()
	{
		bone_animation.Play();
	}

	public void Stop()
	{
		bone_animation.Stop();
	}

	void Update()
	{
		Vector3 tmpPos = t_spr_bg.position;
		tmpPos.x = t_cam.position.x;
		t_spr_bg.position = tmpPos;

		tmpPos = bone_animation.transform.position;
		tmpPos.x = t_cam.position.x;
		bone_animation.transform.position = tmpPos;
	}
}
