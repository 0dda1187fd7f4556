/*
 * Timed barrage effect that fires a shot every 0.2 s from start and destroys itself after time
 * seconds. Each shot spawns off to one side and is tweened in 0.5 s to a random point, where it is
 * removed and hit effects and sound play. shotList queues shots in firing order so that each tween
 * completion removes the oldest one. When follower is set, the pack's x tracks it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using SmoothMoves;

public class RainPack : MonoBehaviour
{
    public float time;
    public GameObject prefab_shot;
    public GameObject prefab_hitEff;
    public AudioClip snd_fire;
    public AudioClip snd_hited;
    public Transform follower; //owner동료

    /// <summary>
    /// Angle in degrees; it sets both the start offset direction and the shot's rotation.
    /// </summary>
    public float angle = 135;
    public float radius_y = 6;

    List<GameObject> shotList = new List<GameObject>();

    PersistData pd = PersistData.GetInstance();

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("Fire", 0f, 0.2f);
        Invoke("CoFinish", time);
    }

    void Update()
    {
        if (follower != null)
        {
            Vector3 pos = transform.position;
            // Only x follows the follower; y and z stay where they are.
            pos.x = follower.transform.position.x;
            transform.position = pos;
        }
    }

    void CoFinish()
    {
        Destroy(gameObject);
    }

    void Fire()
    {
        // 소리.
        if (snd_fire != null)
        {
            NGUITools.PlaySound(snd_fire, pd.sfxVolume);
        }

        GameObject shot = Instantiate(prefab_shot) as GameObject;
        shot.transform.parent = transform;

        // These are world positions even though the shot is parented, so targets lie between x
        // -2.5 and 2.5 at y 0 wherever the pack sits.
        shot.transform.position = Vector3.zero;
        Vector3 pos = Vector3.zero;
        pos.x = Random.Range(-2.5f, 2.5f);

        // Start offset on a circle of radius radius_y: with 135 degrees and radius 6, x is about
        // -4.24 and y about 4.24, which places the shot up and left of its target.
        float x = radius_y * Mathf.Cos(Mathf.PI / 180 * angle);
        float y = radius_y * Mathf.Sin(Mathf.PI / 180 * angle);
        Vector3 tmpPos1 = shot.transform.position;
        tmpPos1.x = pos.x + x;
        tmpPos1.y = pos.y + y;
        tmpPos1.z = pos.z - 0.1f;
        shot.transform.position = tmpPos1;

        // Faces the shot along its travel direction, angle - 180 degrees, which is -45 for 135.
        shot.transform.localRotation = Quaternion.Euler(0, 0, angle - 180);

        shotList.Add(shot);

        shot.transform.DOMove(pos, 0.5f).OnComplete(OnCompleteTween);
    }

    void OnCompleteTween()
    {
        // Every tween lasts 0.5 s and shots fire in order, so the first entry is the one whose
        // tween just finished.
        if (shotList.Count <= 0) return;

        GameObject shot = shotList[0];
        shotList.Remove(shot);

        // 피격에 관한 이펙트 구현.
        PlayHitEffect(shot.transform.position);

        Destroy(shot);
    }

    public void PlayHitEffect(Vector3 pos)
    {
        if (snd_hited != null)
        {
            NGUITools.PlaySound(snd_hited, pd.sfxVolume);
        }

        if (prefab_hitEff != null)
        {
            GameObject eff = prefab_hitEff;

            // A prefab with children is spawned child by child, each as its own object; otherwise
            // the whole prefab is spawned.
            if (prefab_hitEff.transform.childCount > 0)
            {
                for (int i = 0; i < prefab_hitEff.transform.childCount; i++)
                {
                    Transform findEff = prefab_hitEff.transform.GetChild(i);

                    if (findEff != null)
                    {
                        eff = findEff.gameObject;

                        GameObject obj = Instantiate(eff) as GameObject;
                        // Because the effects are parented to the pack, they are also destroyed
                        // when CoFinish removes the pack.
                        obj.transform.parent = transform;

                        Vector3 tmpPos = obj.transform.position;
                        tmpPos.x = pos.x;
                        tmpPos.y = pos.y;
                        tmpPos.z = -3f;
                        obj.transform.position = tmpPos;

                        obj.SetActive(true);

                        tk2dSpriteAnimator tkAni2 = obj.GetComponent<tk2dSpriteAnimator>();
                        if (tkAni2 != null)
                        {
                            // Each spawned animator destroys its own object through
                            // AnimationCompleted when the clip ends.
                            tkAni2.AnimationCompleted = AnimationCompleted;
                            tkAni2.Play();
                        }
                    }
                }
            }
            else
            {
                GameObject obj = Instantiate(eff) as GameObject;
                obj.transform.parent = transform;

                Vector3 tmpPos = obj.transform.position;
                tmpPos.x = pos.x;
                tmpPos.y = pos.y;
                tmpPos.z = -3f;
                obj.transform.position = tmpPos;

                obj.SetActive(true);

                tk2dSpriteAnimator tkAni2 = obj.GetComponent<tk2dSpriteAnimator>();
                if (tkAni2 != null)
                {
                    tkAni2.AnimationCompleted = AnimationCompleted;
                    tkAni2.Play();
                }
            }

        }
    }

    public void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
    {
        Destroy(anm.gameObject);
    }
}
