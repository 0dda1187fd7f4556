/*
 * Plays a level-up effect each time the object is enabled: a sound, an animation, and a level
 * sprite that rises and fades. The object disables itself when the animation ends, so enabling it
 * again replays the effect.
 */
using UnityEngine;
using DG.Tweening;

public class LevelUpEffect : MonoBehaviour {

	#region vars
	public tk2dSpriteAnimator anm_levelup;
	public tk2dSprite spr_level;
	public AudioClip snd_up;

	PersistData pd = PersistData.GetInstance();
	#endregion

	#region start & update
	void Awake () {
		anm_levelup.AnimationCompleted = AnimationCompleted;
	}

	void OnEnable () {
		if(snd_up != null)
		{
			NGUITools.PlaySound(snd_up, pd.sfxVolume);
		}
		anm_levelup.Play();

		// Position and alpha are reset first, so every replay starts at y 1.0 and full opacity.
		// The sprite then rises to 1.5 over 0.5 s and fades to 0 over 0.5 s after a 0.2 s delay.
		var lv = spr_level.transform.localPosition;
		lv.y = 1.0f;
		spr_level.transform.localPosition = lv;
		spr_level.transform.DOLocalMoveY(1.5f, 0.5f);

		var c = spr_level.color;
		c.a = 1.0f;
		spr_level.color = c;
		DOTween.ToAlpha(()=> spr_level.color, x=> spr_level.color = x, 0.0f, 0.5f).SetDelay(0.2f);
	}
	#endregion

	#region anm
	void AnimationCompleted (tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
	{
		gameObject.SetActive(false);
	}
	#endregion
}
