/*
 * Holds debug and test switches as public fields that other code reads through the lazily created
 * Instance; RewardMgr, for example, checks the box and magic-chance log flags before logging. When
 * isTestFPS is set, Update keeps a smoothed frame time and OnGUI draws it as milliseconds and
 * frames per second.
 */
using UnityEngine;
using GameType;

/// <summary>
/// 
/// 싱글톤 패턴
/// 
/// </summary>
public class PLogger : MonoBehaviour {

	private static PLogger _instance;


	public bool _isIOSTestServer = false;

	public bool _isPaymentIOS = false;

	public bool _isCheatMode = false;

	public bool _isNetwork = true;

	public string tempGoogleId = string.Empty;
	public string tempHeroName = string.Empty;

	public bool _isContinuous = true;
	
	public bool _isCheatMonth = false;
	public bool _isCheatSaveOn = false;
	public bool _isCheatLoadOn = false;
	public bool _isCheatDelete = false;

	public bool _isViewDrop = false;

	public string accountId = string.Empty;

	private string dropFloor = "1";

	public bool _isLogStageBox = false;
	public bool _isLogMonExp = false;
	public bool _isLogStageGold = false;
	public bool _isLogDeathPenalty = false;
	public bool _isLogEnhance = false;
	public bool _isLogMagicChance = false;

	public bool _isLogNetwork = true;


	private bool isInit = false;
	private bool isTestFPS = false;

	//fps test를 위한 값
	private float deltaTime = 0.0F;




	private GameData gd = GameData.GetInstance();
	private PersistData pd = PersistData.GetInstance();


	/// <summary>
	/// 유일한 인스턴스를 가져오는 프로퍼티
	/// </summary>
	public static PLogger Instance
	{
		// Reuses a PLogger already in the scene; only when none exists is a new GameObject
		// created, and only that created one is kept across scene loads.
		get
		{
			if (_instance==null) 
			{
				_instance =  (PLogger)FindObjectOfType(typeof(PLogger));
				if (_instance == null)
				{
					GameObject go = new GameObject();
					go.name = "PLogger";
					_instance  = go.AddComponent(typeof(PLogger)) as PLogger;
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}

	//----------------------------------------------------

	public static void Log(string message)
	{
	}
	public static void LogR(string message)
	{
	}
	public static void LogG(string message)
	{
	}
	public static void LogB(string message)
	{
	}
	public static void LogO(string message)
	{
	}

	public void Init()
	{
		// The guard makes repeated calls return at once.
		if (isInit) { return;}
		isInit = true;
		
	}

	//fps test를 하기위한 UI표시 함수
	void OnGUI( ) 
	{
		if ( isTestFPS ) 
		{
			int w = Screen.width, h = Screen.height;

			GUIStyle style = new GUIStyle( );
			
			// The label sits 20 px from the left and 200 px down, as wide as the screen and 2% of
			// its height; integer division truncates, so h = 1080 gives a 21 px height and a 43 px
			// font.
			Rect rect = new Rect(20, 200, w, h * 2 / 100);
			style.alignment = TextAnchor.UpperLeft;
			style.fontSize = h * 4 / 100;
			style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
			
			float msec = deltaTime * 1000.0f;
			float fps = 1.0f / deltaTime;
			string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
			GUI.Label( rect, text, style );
		}
	}

	//fps test를 하기위해 시간을 계산하는 함수
	void Update( )
	{
		if ( isTestFPS ) 
		{
			// Exponential smoothing moves the average 10% toward the latest frame time each frame,
			// e.g. a 0.020 s average and a 0.030 s frame give 0.021 s, shown as 21.0 ms (48 fps).
			deltaTime += ( Time.deltaTime - deltaTime ) * 0.1f;
		}
	}
}
