/*
 * Wraps two rewarded-ad back ends behind one lazily created singleton: TGSDK or Unity Ads, chosen
 * in Init from the _isYoMob flag and the platform. Callers run Init once, then poll IsAbleToShow
 * and call Show with a success and an optional failure callback. Show stores the callbacks in
 * successWatching and failureWatching. The active SDK later reports the result through
 * AdShowSuccessCallback, AdShowFailureCallback or OnResultFinished, which call the stored pair.
 * Only the latest pair is kept, so a second Show before the first ad ends replaces the first
 * caller's callbacks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Together;

public class ADManager : MonoBehaviour {

	#region consts
    const string AppID_test = "YOUR_TGSDK_TEST_APP_ID";
    const string AppID_live = "YOUR_TGSDK_LIVE_APP_ID";
    const string AdsceneID_test = "YOUR_TGSDK_TEST_SCENE_ID";
    const string AdsceneID_live = "YOUR_TGSDK_LIVE_SCENE_ID";
    const string zoneName = "rewardedVideo";
    #endregion

    #region vars
    /// <summary>
    /// Uses an ADManager already in the scene if there is one and only builds a new GameObject when
    /// none is found. Only the created object is marked to survive scene loads.
    /// </summary>
    public static ADManager Instance
	{
		get
		{
			if (_instance == null)
			{
                _instance = (ADManager)FindObjectOfType(typeof(ADManager));

				if (_instance == null)
				{
					GameObject obj = new GameObject();
					obj.name = "ADManager";
                    _instance = obj.AddComponent(typeof(ADManager)) as ADManager;
					DontDestroyOnLoad(obj);
				}
			}
			
			return _instance;
		}
	}

    /// <summary>
    /// Init clears this on the iOS player and in the macOS editor, so those always use Unity Ads
    /// whatever the serialized value.
    /// </summary>
    private bool _isYoMob = true;
    private bool _isDontUseAd = false;
    private bool _isYoMobTest = false;
    private bool _isYoMobTestView = false;

    private bool isInit = false;

    /// <summary>
    /// Overwritten on each Show. When Show gets no failure callback, failureWatching becomes the
    /// empty failureWatchingTemp, so a failed ad calls a no-op.
    /// </summary>
    System.Action successWatching = null;
    System.Action failureWatching = null;

    static System.Action<string> ft = null;

    /// <summary>
    /// Shared by every Unity Ads Show call. Its resultCallback is wired once in Init.
    /// </summary>
    private ShowOptions options = new ShowOptions();

    static ADManager _instance;
    #endregion

    public void Init()
    {
        // isInit is set before the _isDontUseAd check, so a later Init returns here even when ads
        // were disabled on the first call.
        if(isInit)
        {
            Debug.Log("ADManager is alreay initialized");
            return;
        }

        isInit = true;

        if (_isDontUseAd) return;

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor) 
        {
            _isYoMob = false;
        }

        if (_isYoMob)
        {
            TGSDK.SetDebugModel(_isYoMobTest);

            // Preloads an ad once TGSDK reports that initialization finished. All three callbacks
            // are assigned before Initialize is called.
            TGSDK.SDKInitFinishedCallback = (string msg) =>
            {
                TGSDK.PreloadAd();
            };

            TGSDK.AdShowSuccessCallback = AdShowSuccessCallback;

            TGSDK.AdShowFailedCallback = AdShowFailureCallback;

            if (_isYoMobTest)
            {
                TGSDK.Initialize(AppID_test);
            }
            else
            {
                TGSDK.Initialize(AppID_live, "10053");
            }

        }
        else
        {
            options.resultCallback = OnResultFinished;

            // Unity Ads is initialized only if it is not already initialized and
            // Advertisement.isSupported is true.
            if (!Advertisement.isInitialized)
            {
                if (Advertisement.isSupported)
                {
                    Advertisement.Initialize(Advertisement.gameId);
                }
                else
                {
                    Debug.Log("Platform not supported");
                }
            }
        }
    }

    void AdShowSuccessCallback(string msg)
    {
        successWatching();
    }

    void AdShowFailureCallback(string msg)
    {
        failureWatching();
    }

    void failureWatchingTemp() { }

    /// <summary>
    /// Every result other than Finished, including Skipped and Failed, is reported as a failure.
    /// </summary>
    void OnResultFinished(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            successWatching();
        }
        else
        {
            failureWatching();
        }
    }

    /// <summary>
    /// On the TGSDK path this always returns false in the editor. In test mode it returns true
    /// without asking the SDK, because Show then opens the test view instead of a real ad.
    /// </summary>
    public bool IsAbleToShow()
    {
        if (_isDontUseAd) return false;

        if (_isYoMob)
        {
            if (Application.isEditor) return false;

            if (_isYoMobTest)
            {
                return true;
            }
            else
            {
                return TGSDK.CouldShowAd(AdsceneID_live);
            }
        }
        else
        {
            return Advertisement.IsReady(zoneName);
        }
    }

    /// <summary>
    /// The callbacks are stored before the ad starts because the SDKs report the result later. In
    /// TGSDK test mode the test scene ID is shown; otherwise _isYoMobTestView opens the test view
    /// for the live scene ID.
    /// </summary>
    public void Show(System.Action successCallback, System.Action failureCallback = null)
    {
        successWatching = successCallback;

        if (failureCallback == null)
        {
            failureWatching = failureWatchingTemp;
        }
        else
        {
            failureWatching = failureCallback;
        }

        if (_isYoMob)
        {
            if (_isYoMobTest)
            {
                TGSDK.ShowTestView(AdsceneID_test);
            }
            else
            {
                if (_isYoMobTestView)
                {
                    TGSDK.ShowTestView(AdsceneID_live);
                }
                else
                {
                    TGSDK.ShowAd(AdsceneID_live);
                }
            }
        }
        else
        {
            Advertisement.Show(zoneName, options);
        } 
    }

    /// <summary>
    /// Draws an "AD Test" label at the bottom left of the screen, only while TGSDK test mode is on.
    /// </summary>
    private void OnGUI()
    {
        if (_isDontUseAd) return;

        if (_isYoMob && _isYoMobTest)
        {
            GUI.skin.label.fontSize = 30;
            GUI.Label(new Rect(0f, Screen.height - 100f, 100f, 100f), "AD Test");
        }
    }

}
