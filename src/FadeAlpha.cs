/*
 * Fades the alpha of renderers under this object from one value to another with DOTween. Awake
 * caches the NGUI widgets, tk2d sprites and SmoothMoves bone animations below it, each only when
 * its flag is set. Play sets each cached item's alpha to from and tweens it to to over time.
 * OnEnable starts Play automatically when playEnable is set.
 */
using UnityEngine;
using SmoothMoves;
using DG.Tweening;

public class FadeAlpha : MonoBehaviour 
{
	public float from;
	public float time = 1f;
	public float to = 1.0f;

	public bool playEnable = true;

	public bool isUIWidget;
	public bool isTk2dSprite;
	public bool isBoneAnimation;

	private UIWidget[] widgetList;
	private tk2dBaseSprite[] tk2dList;
	private BoneAnimation[] boneList;

	//-------------------------------------------------------------
	void Awake()
	{
		// Lists exist only for flags that are set at Awake. Play reads the same flags, so a flag
		// turned on later finds no list.
		if (this.isUIWidget) {
			this.widgetList = this.GetComponentsInChildren<UIWidget>();
		}

		if (this.isTk2dSprite) {
			this.tk2dList = this.GetComponentsInChildren<tk2dBaseSprite>();
		}

		if (this.isBoneAnimation) {
			this.boneList = this.GetComponentsInChildren<BoneAnimation>();
		}
	}

	//-------------------------------------------------------------
	void OnEnable()
	{
		if (this.playEnable) {
			this.Play();
		}
	}

	//-------------------------------------------------------------
	public void Play( float nFrom, float nTo, float t )
	{
		// The new values stay in the fields, so later OnEnable plays reuse them.
		this.from = nFrom;
		this.to = nTo;
		this.time = t;
		this.Play ();
	}

	//-------------------------------------------------------------
	public void Play()
	{
		if (this.isUIWidget) {
			for (int i = 0; i < this.widgetList.Length; i++) {
				// Each iteration copies into its own local variable, so every tween lambda targets
				// its own widget.
				UIWidget tw = this.widgetList[i];
				Color cc = tw.color;
				cc.a = this.from;
				tw.color = cc;
				DOTween.ToAlpha( ()=>tw.color, x=>tw.color = x, this.to, this.time)
					;
			}
		}

		if (this.isTk2dSprite) {
			for(int i = 0; i < this.tk2dList.Length; i++) {
				tk2dBaseSprite spr = this.tk2dList[i];
				Color cc = spr.color;
				cc.a = this.from;
				spr.color = cc;
				DOTween.ToAlpha( ()=>spr.color, x=>spr.color = x, this.to, this.time)
					;
			}
		}

		if (this.isBoneAnimation) {
			for(int i = 0; i < this.boneList.Length; i++) {
				BoneAnimation bone = this.boneList[i];
				Color cc = bone.mMeshColor;
				cc.a = this.from;
				bone.mMeshColor = cc;
				DOTween.ToAlpha( ()=>bone.mMeshColor, x=>bone.mMeshColor=x, this.to, this.time);
			}
		}
	}// Play().
}
