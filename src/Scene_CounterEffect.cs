/*
 * White flash fitted to the camera: on enable the sprite goes opaque white at z -1 and fades to
 * transparent in 0.2 s, then the object deactivates. Update keeps the sprite's x on the camera.
 */
using UnityEngine;
using DG.Tweening;

public class Scene_CounterEffect : MonoBehaviour 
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

		DOTween.ToAlpha(() => spr_bg.color, x => spr_bg.color = x, 0, 0.2f).OnComplete(OnComplete);
	}

	void OnComplete()
	{
		this.gameObject.SetActive(false);
	}
}
