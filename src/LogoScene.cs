/*
 * Boot scene. Awake sets up settings and the singleton managers. Start shows the logo for two
 * seconds, then a warning for two more. Update waits until the warning time is over and game data
 * is loaded. Saved data is then loaded, and the scene either asks the server for the version or,
 * without a network, opens the title scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoScene : MonoBehaviour {

    public GameObject logo;
    public GameObject warning;

    private bool isFinished = false;
    
    public GameObject obj_notice;
    public GameObject obj_update;

    GameData gd = GameData.GetInstance();
    PersistData pd = PersistData.GetInstance();

    public bool _isIOSServer = false;

    public LangMgr.E_Lan e_lan = LangMgr.E_Lan.CHI;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        gd.SetSystemSettingInfo();
        pd.CheckVersion();

        PLogger.Instance.Init();

        RewardMgr.Instance.Init();
        ClientManager.Instance.Init(_isIOSServer);
        ADManager.Instance.Init();

        LangMgr.Instance.Init(e_lan);

        AndroidBilling.Instance.Init();
    }

    private void Start ()
	{
        gd.OneSignalInit();
        Invoke("OnFinish", 2f);
    }

    private void Update()
    {
		if(isFinished == true && gd.isLoaded == true)
		{
			// Clearing the flag first keeps LoadScene from running again on later frames.
			isFinished = false;
            LoadScene();
        }
    }

    public void OnFinish(){
        logo.SetActive(false);
        warning.SetActive(true);

        Invoke("CoWarningFinish", 2f);
    }

    private void CoWarningFinish(){
        isFinished = true;
    }

    private void LoadScene()
    {
        pd.InitData();
        pd.LoadData();

        if (PLogger.Instance._isNetwork)
            ClientManager.Instance.SendGetVersion();
        else
            SceneManager.LoadScene("TitleScene");
    }

	public void CallBackCheckingVersion()
	{
        // A stored id is sent with the user info request; without one, an empty string is sent.
        if(PlayerPrefs.HasKey("GoogleId"))
        {
            pd.googleId = PlayerPrefs.GetString("GoogleId");
            ClientManager.Instance.SendGetUserInfo(pd.googleId);
        }
        else
        {
            ClientManager.Instance.SendGetUserInfo(string.Empty);
        }
		
    }

    public void OnClickGoMarket()
    {
        Application.Quit();

        // The iOS player and the macOS editor go to the App Store rating page; other platforms
        // open a web store page.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            IOSNativeUtility.RedirectToAppStoreRatingPage();
        }
        else
        {
            Application.OpenURL("https://www.taptap.com/app/63974");
        }
    }

	public void OnClickQuit()
	{
		Application.Quit();
	}
}
