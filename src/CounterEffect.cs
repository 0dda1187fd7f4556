/*
 * Plays the dust and shield animations each time the object is enabled, then deactivates the
 * object when the dust clip finishes, ready to replay on the next enable.
 */
using UnityEngine;

public class CounterEffect : MonoBehaviour {

    public tk2dSpriteAnimator anm_dust, anm_shield;

    void Awake() {

        anm_dust.AnimationCompleted = AnimationCompleted;
    }

    void OnEnable() {

        anm_dust.Play();
        anm_shield.Play();
    }

    void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip) {

        gameObject.SetActive(false);
    }
}
