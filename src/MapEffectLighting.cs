/*
 * Flashes one lightning animation at a random moment every 1 to 5 seconds. Start hooks each
 * animator's completion callback and hides it. Update counts time and, when the current interval
 * passes, picks a new interval and an animator, restarts it, and moves its parent to the camera's
 * x so the flash is in view.
 */
using UnityEngine;
using System;

public class MapEffectLighting : MonoBehaviour {

    public tk2dSpriteAnimator[] anm_lightingList; // 번개 애니메이션 (카메라 자식)

    private float elapsedTime = 0f;
    private float lightingTime = 1f;

    void Start () {
        // 애니메이션 종료 이벤트 설정
        for(int i=0; i<anm_lightingList.Length; ++i) {
            tk2dSpriteAnimator anm_lighting = anm_lightingList[i].GetComponent<tk2dSpriteAnimator>();
            anm_lighting.AnimationCompleted = new Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip>(AnimationCompleted);
            anm_lightingList[i].gameObject.SetActive(false);
        }
    }

    void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip) {
        anm.gameObject.SetActive(false);
    }

    private void Update() {

        elapsedTime += Time.deltaTime;
        if (elapsedTime > lightingTime) {
            elapsedTime = 0f;
            lightingTime = UnityEngine.Random.Range(1.0f, 5f);
            
            // 1개만 선정하여 보여주기
            int idx = UnityEngine.Random.Range(0, 3);
            tk2dSpriteAnimator lightning = anm_lightingList[idx];
            lightning.gameObject.SetActive(true);
            lightning.StopAndResetFrame();
            lightning.Play();
            // 부모를 카메라의 x좌표로 이동시킨다
            Vector3 t_lightning_pos = lightning.transform.parent.position;
            t_lightning_pos.x = Camera.main.transform.position.x;
            lightning.transform.parent.position = t_lightning_pos;
        }
    }
}
