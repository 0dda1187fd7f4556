/*
 * Runs the save and load popup. SetData picks the mode, and Make shows only the matching button
 * and texts. Saving checks the hero level, asks the server for the save count and continues in
 * StartSave. Loading takes the key typed into in_key, logs in with it and continues in StartLoad.
 * ClientManager.Instance._isConnecting and main.obj_connecting are set together when a request
 * starts, and while the flag is set further clicks are ignored.
 */
using UnityEngine;
using ES2Types;
using UnityEngine.SceneManagement;


//저장/불러오기 Pop
public class PopSave : PopSubBase
{
	public enum E_Type
	{
		Save,
		Load,
	}
	
	
	public MainScene main;
	
	public UILabel lb_title;
	public GameObject[] obj_btn;
	
	public UILabel lb_key;
	
	public UIInput in_key;
	public UILabel lb_subtitle;
	public UILabel lb_warn;
	
	public GameObject obj_completed;
	
	public E_Type eType;
	
	
	private GameData gd = GameData.GetInstance();
	private PersistData pd = PersistData.GetInstance();
	
	
	
	private void OnEnable()
	{
		gd.isSinglePop = true;
	}
	
	private void OnDisable()
	{
		gd.isSinglePop = false;
	}
	
	
	void Update()
	{
	}
	
	
	
	public void SetData(E_Type eType)
	{
		this.eType = eType;
		
		Make();
		
		gameObject.SetActive(true);
	}
	
	
	public void Make()
	{
		obj_btn[0].SetActive(false);
		obj_btn[1].SetActive(false);
		
		LangMgr.Instance.SetUILabelFont(lb_key);
		
		// The key field is emptied on every open, so a key from an earlier use is not kept.
		in_key.value = string.Empty;
		
		switch (eType)
		{
		case E_Type.Save:
			
			lb_title.text = "SAVE";
			
			gd.SetLabelLanguage(lb_subtitle, "@save1", false);
			gd.SetLabelLanguage(lb_warn, "@save2", false);
			
			obj_btn[0].SetActive(true);
			break;
			
		case E_Type.Load:
			
			lb_title.text = "LOAD";
			
			gd.SetLabelLanguage(lb_subtitle, "@load1", false);
			gd.SetLabelLanguage(lb_warn, "@load2", false);
			
			obj_btn[1].SetActive(true);
			break;
		}
	}


	//KEY복사 콜백
	public void CallBackCompletedSave()
	{
		main.cLineMsg.SetMsg(gd.GetTxt("TXT_COMPLETED_SAVE"), 1.0f);
		
		
		// After a save, the player's googleId is shown in the field and copied to the clipboard,
		// and the busy state is cleared.
		in_key.value = pd.googleId;
		
		UniClipboard.SetText(pd.googleId);

		ClientManager.Instance.SendDungeon(pd.googleId, "save");
		
		
		ClientManager.Instance._isConnecting = false;
		
		main.obj_connecting.SetActive(false);
	}


	//KEY에서 로드 완료 콜백
	public void CallBackCompletedLoad()
	{
		obj_completed.SetActive(true);
	}



	public void OnClickSave()
	{
		
		//필요 레벨값
		if (pd.heroData.Level < gd.globalDBList[55])
		{
			main.cLineMsg.SetMsg(string.Format(gd.GetTxt("TXT_NOT_ENOUGH_LEVEL"), gd.globalDBList[55]), 1.0f);
			
			return;
		}


		//이미 통신중일 때는 이 버튼 못 누르게 처리
		if (ClientManager.Instance._isConnecting)
		{
			PLogger.Log("이미 통신중!");
			return;
		}

		ClientManager.Instance._isConnecting = true;
		main.obj_connecting.SetActive(true);
		
		
		//저장일 때는 횟수 체크
		ClientManager.Instance.IsCheckEnterCount = true;
		// StartSave is stored as the count callback before the request is sent.
		ClientManager.Instance.CallbackForSaveCount = StartSave;
	    ClientManager.Instance.SendGetDungeon(pd.googleId, "save");
	}
	
	void StartSave()
	{
		// Saving goes on only if the server count stored under save is above zero; otherwise the
		// busy state is reset here.
		if (pd.dungeonDic.ContainsKey("save") && pd.dungeonDic["save"] > 0)
		{
			ClientManager.Instance._isSavingAllInfo = true;
			ClientManager.Instance.UpdateMyInfo();
		}
		else
		{
			ClientManager.Instance._isConnecting = false;
			main.obj_connecting.SetActive(false);
			
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_USE"), 1.0f);	//사용 불가
		}
	}


	public void OnClickLoad()
	{
		pd.googleKeyFromUser = in_key.value;
		
		// An empty key returns before any busy state is set.
		if (pd.googleKeyFromUser.Length < 1)
			return;


		if (ClientManager.Instance._isConnecting)
		{
			PLogger.Log("이미 통신중!");
			return;
		}
		
		
		ClientManager.Instance._isConnecting = true;
		main.obj_connecting.SetActive(true);
		
		
		//불러오기일 때는 횟수 체크
		ClientManager.Instance.IsCheckingForLoadCount = true;
		ClientManager.Instance.CallbackForLoadCount = StartLoad;
		
		ClientManager.Instance.Disconnect();
		ClientManager.Instance.isLogin = false;
		
        ClientManager.Instance.SendGetUserInfo(pd.googleKeyFromUser);
		
		
	}
	
	void StartLoad()
	{
		// On success, user info for the typed key is requested again with _isLoadingAllInfo set.
		// On failure, IsReconnectByLoadFailure is set and the client logs back in with the
		// player's own googleId.
		if (pd.dungeonDic.ContainsKey("load") && pd.dungeonDic["load"] > 0)
		{
			ClientManager.Instance._isLoadingAllInfo = true;
			
			ClientManager.Instance.Disconnect();
			ClientManager.Instance.isLogin = false;

			ClientManager.Instance.SendGetUserInfo(pd.googleKeyFromUser);
		}
		else
		{
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_USE"), 1.0f);	//사용 불가
			
			ClientManager.Instance.IsReconnectByLoadFailure = true;
			
			ClientManager.Instance.Disconnect();
			ClientManager.Instance.isLogin = false;
			
            ClientManager.Instance.SendGetUserInfo(pd.googleId);
		}
	}




	
	public void OnClickClose()
	{
		Close();
	}
	
	public void OnClickRestart()
	{
		ClientManager.Instance.isLogin = false;
		
		// Returns to LogoScene with isLogin cleared.
		SceneManager.LoadScene("LogoScene");
	}
	
}
