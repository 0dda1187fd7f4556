/*
 * Sets the sprite's alpha to from and tweens it to `to` over time seconds. A negative loopCount
 * loops forever with loopType; any other value plays once.
 */
using UnityEngine;
using DG.Tweening;

public class TwAlpha : MonoBehaviour 
{
	public tk2dSprite spr;
	public float from = 1;
	public float to;
	public float time = 1;
	public int loopCount = -1;
	public LoopType loopType;

	void Start () 
	{
		Color c = spr.color;
		c.a = from;
		spr.color = c;

		if (loopCount < 0) 
		{
			DOTween.ToAlpha(() => spr.color, x => spr.color = x, to, time).SetLoops(-1, loopType);
		}
		else 
		{
			DOTween.ToAlpha(() => spr.color, x => spr.color = x, to, time);
		}
	}
}
