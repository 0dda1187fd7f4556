/*
 * Drives the options popup: each time it is enabled, Make redraws the BGM, SFX and burn-in
 * indicators from pd.bgmVolume, NGUITools.soundVolume and pd.isAloneMode, then redraws the
 * language label. The two sound handlers flip a value and call Make to redraw. The burn-in handler
 * sets its sprite itself and posts a line message. Credit, save and load each hide this popup
 * before opening the next one.
 */
using UnityEngine;
using ES2Types;


public class PopOption : PopBase
{
	public GameObject popCredit;
	public UISprite spr_bgm;
	public UISprite spr_sfx;
	public UISprite spr_burnin_on; 
	
	public UILabel lb_lang;

	private PersistData pd = PersistData.GetInstance();
	private GameData gd = GameData.GetInstance();
	
	
	
	private void OnEnable()
	{
		Make();
	}
	
	private void OnDisable()
	{
		
	}
	
	
	public override void Make()
	{
		
		if (pd.bgmVolume > 0.0f) 
			spr_bgm.spriteName = "icon_sound_on";
		else 
			spr_bgm.spriteName = "icon_sound_off";
	
	
		
		if (NGUITools.soundVolume > 0.0f) 
			spr_sfx.spriteName = "icon_bgm_on";
		else 
			spr_sfx.spriteName = "icon_bgm_off";
	

		
		if (pd.isAloneMode) 
			spr_burnin_on.gameObject.SetActive(true);
		else 
			spr_burnin_on.gameObject.SetActive(false);
	

		SetUILang();
	}
	

	/// <summary>
	/// Any volume above zero counts as on, so 0.5 is switched to 0 and the music stopped, while 0
	/// is switched to exactly 1 and the music played.
	/// </summary>
	public void OnClickBGM()
	{
		if (pd.bgmVolume > 0.0f)
		{
			pd.bgmVolume = 0.0f;
			main.StopBGM();
		}
		else
		{
			pd.bgmVolume = 1.0f;
			main.PlayBGM();
		}
		
		Make();
	}

	public void OnClickSFX()
	{
		if (NGUITools.soundVolume > 0.0f)
		{
			NGUITools.soundVolume = 0.0f;
		}
		else
		{
			NGUITools.soundVolume = 1.0f;
		}
		
		Make();
	}


	public void OnClickFB_Home()
	{
	}

	public void OnClickCafe()
	{
	}

	public void OnClickBurnInMode()
	{
		
		if (pd.isAloneMode)
		{
			pd.isAloneMode = false;
			spr_burnin_on.gameObject.SetActive(false);
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_RESET_BURNIN_MODE"), 2.0f);
		}
		else
		{
			pd.isAloneMode = true;
			spr_burnin_on.gameObject.SetActive(true);
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_SET_BURNIN_MODE"), 2.0f);

		}

	}



	
	public void OnClickCredit()
	{
		gameObject.SetActive(false);
		popCredit.SetActive(true);
	}
	
	public void OnClickSave()
	{
		gameObject.SetActive(false);
		
		// PopSave.SetData builds the chosen mode and then activates that popup itself.
		main.cPopSave.SetData(PopSave.E_Type.Save);
	}
	
	public void OnClickLoad()
	{
		gameObject.SetActive(false);
		
		main.cPopSave.SetData(PopSave.E_Type.Load);
	}
	
	
	public void OnClickLang()
	{
		
		if (LangMgr.Instance._eLan == LangMgr.E_Lan.CHI)
		{
			LangMgr.Instance.SetLang(LangMgr.E_Lan.KOR);
		}
		else 
		{
			LangMgr.Instance.SetLang(LangMgr.E_Lan.CHI);
		}
		
		SetUILang();
		
		// Labels registered in LangMgr's list are refreshed so that text already on screen
		// switches to the new language.
		for(int i=0; i<LangMgr.Instance.pUILabelList.Count; ++i)
		{
			LangMgr.Instance.pUILabelList[i].Refresh();
		}
		
	}


		
	
	private void SetUILang()
	{
		LangMgr.Instance.SetUILabelFont(lb_lang);
		
		if (LangMgr.Instance._eLan == LangMgr.E_Lan.CHI)
			
			lb_lang.text = "中國語";
		
		else
			
			lb_lang.text = "한국어";
		
	}



	
}
