/*
 * Death transition on the camera: a white flash fades out in 0.2 s at z -1. The sprite then moves
 * to z 2 and fades from clear to opaque black in 0.3 s, then back to transparent in 0.2 s. Update
 * keeps the sprite's x on the camera.
 */
using UnityEngine;
using DG.Tweening;

public class Scene_DieFade : MonoBehaviour 
{
	public GameManager gm;
	public tk2dSprite spr_bg;

	Transform t_cam;
	Transform t_spr_bg;

	void Awake()
	{
		t_cam = gm.tkCamera.GetComponent<Transform>();
		spr_bg.transform.position = t_cam.transform.position;
		t_spr_bg = spr_bg.GetComponent<Transform>();
	}

	void Update()
	{
		Vector3 tmpPos = t_spr_bg.position;
		tmpPos.x = t_cam.position.x;
		t_spr_bg.position = tmpPos;
	}

	void OnEnable()
	{
		OnFlash();
	}

	void OnFlash()
	{
		Vector3 pos = spr_bg.transform.position;
		pos.z = -1f;
		spr_bg.transform.position = pos;
		spr_bg.color = Color.white;

		DOTween.ToAlpha(() => spr_bg.color, x => spr_bg.color = x, 0, 0.2f).OnComplete(OnFadeOut);
	}

	void OnFadeOut()
	{
		Vector3 pos = spr_bg.transform.position;
		pos.z = 2f;
		spr_bg.transform.position = pos;
		// Color.clear is black with zero alpha, so raising only alpha yields black.
		spr_bg.color = Color.clear;

		DOTween.ToAlpha(() => spr_bg.color, x => spr_bg.color = x, 1, 0.3f).OnComplete(OnComplete);
	}

	void OnFadeIn()
	{
		Vector3 pos = spr_bg.transform.position;
		pos.z = 2f;
		spr_bg.transform.position = pos;
		spr_bg.color = Color.black;

		DOTween.ToAlpha(() => spr_bg.color, x => spr_bg.color = x, 0, 0.2f);
	}

	void OnComplete()
	{
		OnFadeIn();
	}
}
