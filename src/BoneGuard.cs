/*
 * Drives a bone-animated guard. It plays a start clip that queues into idle, swaps to a hit clip
 * on demand and hides the object to stop.
 */
using UnityEngine;
using DG.Tweening;
using SmoothMoves;

public class BoneGuard : MonoBehaviour {

    public BoneAnimation bone_animation;
    public AudioClip snd_start;
    private PersistData pd = PersistData.GetInstance();

    void Awake () {
        // Autoplay is off, so no clip runs until PlayGuard queues start and then idle.
        bone_animation.playAutomatically = false;
    }

    public void PlayGuard() {
        if (snd_start != null) {
            NGUITools.PlaySound(snd_start, pd.sfxVolume);
        }
        gameObject.SetActive(true);
        bone_animation.Play("guard_start");
        bone_animation.PlayQueued("guard_idle");
    }

    public void PlayHit() {

        // Stopping first drops any queued clip, so the hit shows at once before idle resumes.
        bone_animation.Stop();
        bone_animation.Play("guard_hit");
        bone_animation.PlayQueued("guard_idle");
    }

    public void StopGuard() {

        gameObject.SetActive(false);
    }

}
