/*
 * On enable it hides spr_bg and sets spr_bg2 opaque at z 2, then fades spr_bg2 to half alpha over
 * 0.2 s. The object deactivates after 0.5 s. Update keeps spr_bg2's x on the camera.
 */
using UnityEngine;
using DG.Tweening;

public class Scene_SkillEffect : MonoBehaviour 
{
	public GameManager gm;
	public tk2dSprite spr_bg;
	public tk2dSprite spr_bg2;

	Transform t_cam;
	Transform t_spr_bg2;

	public float pauseTime = 0.3f;

	void Awake()
	{
		t_cam = gm.tkCamera.GetComponent<Transform>();
		spr_bg2.transform.position = t_cam.transform.position;
		t_spr_bg2 = spr_bg2.GetComponent<Transform>();
	}

	void Update()
	{
		Vector3 tmpPos = t_spr_bg2.position;
		tmpPos.x = t_cam.position.x;
		t_spr_bg2.position = tmpPos;
	}

	void OnEnable()
	{
		OnFlash();
		OnFadeOut();

		Invoke("OnComplete", 0.5f);
	}

	void OnFlash()
	{
		spr_bg.gameObject.SetActive(false);
	}

	void OnFadeOut()
	{
		Vector3 pos = spr_bg2.transform.position;
		pos.z = 2f;
		spr_bg2.transform.position = pos;

		Color flashColor = spr_bg2.color;
		// Only alpha is reset, which keeps the sprite's own color; the next enable starts again
		// from fully opaque.
		flashColor.a = 1f;
		spr_bg2.color = flashColor;

		DOTween.ToAlpha(() => spr_bg2.color, x => spr_bg2.color = x, 0.5f, 0.2f);
	}

	void OnComplete()
	{
		this.gameObject.SetActive(false);
	}
}
