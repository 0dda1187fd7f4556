/*
 * Fades a full-screen sprite with DOTween and hides this object when the fade ends.
 */
using UnityEngine;
using DG.Tweening;

public class FadeInOut : MonoBehaviour 
{
	public GameManager gm;

	public UISprite spr_bg;
	public UILabel txt_name;
	public float time = 1f;

	//-------------------------------------------------------------
	void Update()
	{
	
	}

	//-------------------------------------------------------------
	private void OnEnable()
	{
	}

	//-------------------------------------------------------------
	public void OnFadeOut()
	{
		// Color.clear is black with zero alpha, so this fades to opaque black over time.
		this.spr_bg.color = Color.clear;
		DOTween.ToAlpha( ()=>this.spr_bg.color, x=>this.spr_bg.color = x, 1f, this.time)
		.OnComplete(OnComplete);
	}

	//-------------------------------------------------------------
	public void OnFadeIn()
	{
		this.spr_bg.color = Color.black;
		// Starts opaque black and, after a one-second delay, fades to transparent.
		DOTween.ToAlpha( ()=>this.spr_bg.color, x=>this.spr_bg.color = x, 0f, this.time)
			.SetDelay(1f)
			.OnComplete(OnComplete);
	}

	//-------------------------------------------------------------
	private void OnComplete()
	{
		this.gameObject.SetActive(false);
	}
}
