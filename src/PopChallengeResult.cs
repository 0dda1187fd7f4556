/*
 * Shows a dungeon clear result (tier, reward, play time), plays a sound, flags the main scene's
 * sub-popup state while active, and closes after five seconds or on OK.
 */
using UnityEngine;

public class PopChallengeResult : PopSubBase 
{
	public MainScene main;
	public UILabel txt_tier;
	public UILabel txt_time;
	public UILabel txt_awStone;

	public AudioClip snd_result;

	GameData gd = GameData.GetInstance();

	void OnEnable()
	{
		main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);

		if(snd_result != null)
			NGUITools.PlaySound(snd_result);

		Invoke("CoClose",5);
	}

	void CoClose()
	{
		gameObject.SetActive(false);
	}

	void OnDisable()
	{
		// Clears a pending auto-close so a reopened popup starts a fresh timer.
		CancelInvoke("CoClose");

		main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
	}

	public void SetData()
	{
		LangMgr.Instance.SetUILabelFont(txt_tier);

		txt_tier.text = string.Format(gd.ChangeLanguage("@clearDungeon1",false),gd.dungeonTierIdx+1);
		txt_awStone.text = gd.dungeonRwdAwStone.ToString();

		int resultTime = (int)gd.playSecTime;

		// E.g. 3725 seconds gives 01:02:05.
		int hour = resultTime/3600;
		int min = (resultTime%3600)/60;
		int sec = (resultTime%3600)%60;

		txt_time.text = string.Format("{0:00}:{1:00}:{2:00}",hour,min,sec);
	}

	public void OnClickOk()
	{
		gameObject.SetActive(false);
	}
}
