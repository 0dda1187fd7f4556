/*
 * Shows the title screen. Start keeps the screen awake, starts the music after one second and
 * allows taps after 1.21 seconds. A tap after GameData has loaded stops the music, frees unused
 * memory and loads the next scene.
 */
using UnityEngine;
using SmoothMoves;

public class TitleScene : MonoBehaviour
{
    public BoneAnimation            bone_animation;
    public GameObject               btn_tapto;
    public Loading                  cLoading;

    GameData                        gd = GameData.GetInstance();
    bool                            bTapTo = false;
    PersistData                     pd = PersistData.GetInstance();

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        useGUILayout = false;
        Invoke("PlayBGM", 1.0f);
        Invoke("PlayReady", 1.21f);
    }

    void PlayReady()
    {
        bTapTo = true;
    }

    void PlayBGM()
    {
        // Music is skipped entirely when the stored volume is zero or less.
        if(pd.bgmVolume > 0)
        {
            GetComponent<AudioSource>().volume = pd.bgmVolume;
            GetComponent<AudioSource>().Play ();
        }
    }

    public void OnClickTapTo()
    {
        // Taps count only after both the 1.21-second delay and GameData loading; earlier taps are
        // ignored.
        if(bTapTo && gd.isLoaded)
        {
            GetComponent<AudioSource>().Stop ();
            LoadScene();
        }
    }

    /// <summary>
    /// Loads IntroScene while the PlayerPrefs key intro is absent and MainScene once it exists;
    /// only the key's presence is checked.
    /// </summary>
    void LoadScene() 
    {
        // 필요없는 리소스 메모리 정리
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        
        // 로고 대신 인트로 씬
        if(!PlayerPrefs.HasKey("intro"))
            cLoading.LoadLevel("IntroScene");
        else
            cLoading.LoadLevel("MainScene");
    }
}
