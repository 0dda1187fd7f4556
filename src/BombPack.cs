/*
 * Plays a short burst of random explosion animations, then destroys itself. Awake takes each
 * direct child as one effect group and prepares the sprite animators on that group's own children:
 * they start hidden and hide themselves again when their clip ends. Start then calls
 * PlayRandEffect every 0.3 seconds, which plays a sound and restarts a random handful of groups.
 * This repeats until CoFinish destroys the whole object after time seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombPack : MonoBehaviour 
{
    public AudioClip snd_bomb;

    private List<GameObject> effList = new List<GameObject>();

    private PersistData pd = PersistData.GetInstance();

    /// <summary>
    /// Lifetime in seconds. It is read once in Start, so changing it later has no effect on the
    /// current burst.
    /// </summary>
    public float time = 5f;

    //----------------------------------------------------
    void Awake()
    {
        for( int i = 0; i < this.transform.childCount; i++ ) {
            Transform child = this.transform.GetChild(i);

            for (int j = 0; j < child.childCount; j++) {
                tk2dSpriteAnimator anm = child.GetChild(j).GetComponent<tk2dSpriteAnimator>();
                if( anm != null ) {
                    // This callback is what returns each animator to hidden after one play, so
                    // PlayEffect can activate and restart it on a later tick.
                    anm.AnimationCompleted = this.AnimationCompleted;
                    anm.gameObject.SetActive(false);
                }
            }

            this.effList.Add ( child.gameObject ); 
        }
    }

    //----------------------------------------------------
    void Start()
    {
        this.InvokeRepeating( "PlayRandEffect", 0f, 0.3f);
        this.Invoke( "CoFinish", time);
    }

    //----------------------------------------------------
    private void CoFinish()
    {
        Destroy( this.gameObject );
    }

    //----------------------------------------------------
    void Update()
    {

    }

    //----------------------------------------------------
    private void PlayRandEffect()
    {
        if (this.snd_bomb != null) {
            NGUITools.PlaySound(this.snd_bomb, pd.sfxVolume);
        }

        // The int overload of Random.Range excludes its upper bound, so with 4 groups cnt is 1 to
        // 3. Picks are made with replacement, so one group can be restarted twice in the same
        // tick.
        int cnt = UnityEngine.Random.Range (1, this.effList.Count);
        for ( int i = 0; i < cnt; i++) {
            int idx = UnityEngine.Random.Range(0, this.effList.Count);
            this.PlayEffect(this.effList[idx]);
        }                
    }

    //----------------------------------------------------
    public void PlayEffect( GameObject eff )
    {
        if (eff != null) {
            
            // A group with children plays every animator among those children. A group with no
            // children is treated as a single animator itself.
            if (eff.transform.childCount > 0) {
                for (int i = 0; i < eff.transform.childCount; i++) {
                    Transform child = eff.transform.GetChild(i);
                    if (child != null) {
                        tk2dSpriteAnimator anm = child.GetComponent<tk2dSpriteAnimator>();
                        if (anm != null) {
                            anm.gameObject.SetActive(true);
                            anm.Play();
                        }
                    }
                }                                                    
            }
            else {
                tk2dSpriteAnimator anm = eff.GetComponent<tk2dSpriteAnimator>();
                if( anm != null ) {
                    anm.gameObject.SetActive(true);
                    anm.Play();
                }
            }

        }
    }

    //----------------------------------------------------
    public void AnimationCompleted( tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip )
    {
        anm.StopAndResetFrame();
        anm.gameObject.SetActive(false);
    }

}
