/*
 * Each time this object is enabled it plays the entry sound, then destroys itself after clearTime
 * seconds.
 */
using UnityEngine;

public class Scene_BossEnter : MonoBehaviour
{
    public AudioClip snd_enter;
    public float clearTime = 3;

    PersistData pd = PersistData.GetInstance();

    void OnEnable()
    {
        if (snd_enter != null)
        {
            NGUITools.PlaySound(snd_enter, pd.sfxVolume);
        }

        Invoke("Finish", clearTime);
    }

    void Finish()
    {
        Destroy(gameObject);
    }
}
