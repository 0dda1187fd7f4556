/*
 * Plays a one-shot level-up effect each time the object is enabled: the light animation restarts
 * from frame 0, the text's position and alpha tweens replay from their start, and the foreground
 * sprite fades from white to transparent over 0.4 s.
 */
using UnityEngine;
using DG.Tweening;

//맵 위치에 뜨는 레벨업 이펙트
public class EffectLevelUp : MonoBehaviour {
	public MainScene main;
	public tk2dSpriteAnimator anm_light;	
	public GameObject txt_up;
    public tk2dSprite spr_fg_eff;	

	void Awake()
	{
        if (anm_light != null) { 
		    // When the light animation finishes the object deactivates itself, so the next
		    // SetActive(true) replays the whole effect.
		    anm_light.AnimationCompleted = AttrEffectAnimationCompleted;
        }
	}

	void AttrEffectAnimationCompleted (tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip) {
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		anm_light.PlayFromFrame(0);

		TweenPosition tPos = txt_up.GetComponent<TweenPosition>();
		tPos.ResetToBeginning();
		tPos.enabled = true;

		TweenAlpha tAlpha = txt_up.GetComponent<TweenAlpha>();
		tAlpha.ResetToBeginning();
		tAlpha.enabled = true;

        spr_fg_eff.color = Color.white;
        DOTween.ToAlpha(() => {
            return spr_fg_eff.color;
        }, x => {
            spr_fg_eff.color = x;
        }, 0f, 0.4f);
	}
}
