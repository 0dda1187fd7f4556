/*
 * Shows the outcome of one enhancement attempt that PopEnhance.OnResult passes in: state 0 is
 * success, 1 is failure with the level kept, and any other value is a level drop. While shown it
 * marks the main screen's sub-popup state. Tapping it in auto mode clears the parent's auto flag.
 */
using UnityEngine;

public class PopEnhanceResult : PopSubBase
{
	public PopEquip cParent;
	public PopEnhance cPopEnhance;

	public UISprite spr_icon;
	public UISprite spr_grade;
	public Transform trf_trans;
	public UILabel txt_level;

	public UILabel txt_success_up;
	public UILabel txt_success_addNum;

	public GameObject success;

	public GameObject fail;
	public GameObject msg_fail;
	public GameObject msg_fail_down;
	public UILabel txt_down_num;

	public AudioClip snd_success = null;
	public AudioClip snd_fail = null;

	private EquipData equipData;

	private PersistData pd = PersistData.GetInstance();
	private GameData gd = GameData.GetInstance();

	void OnEnable()
	{
		this.cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
	}

	void OnDisable()
	{
		this.cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
	}

	/// <summary>
	/// prevNum is the stat before the level rose; success shows the new stat minus it, e.g. 120 to
	/// 135 shows +15. Failures pass 0 and never read it.
	/// </summary>
	public void SetData(EquipData data, int prevNum, int state)
	{
		equipData = data;

		spr_icon.spriteName = data.EquipId;
		gd.SetUIIconGrade(spr_grade, equipData);

		cParent.SetLimit(trf_trans, equipData);

		txt_level.transform.parent.gameObject.SetActive((equipData.Level > 0));
		txt_level.text = equipData.Level.ToString();

		if (state == 0)
		{
			LangMgr.Instance.SetUILabelFont(txt_success_up);
			txt_success_up.text = string.Format(gd.ChangeLanguage("@levelsuccess"), data.Level);

			LangMgr.Instance.SetUILabelFont(txt_success_addNum);
			// Bracketed hex codes are NGUI colour tags, and [-] ends the colour.
			txt_success_addNum.text = string.Format("{0} [30FF65FF]+{1}[-] {2}", GetStatType(data), cPopEnhance.GetStatNum(data) - prevNum, gd.ChangeLanguage("@equiplevelup")); 

			success.SetActive(true);
			fail.SetActive(false);

			if (snd_success != null) {
				NGUITools.PlaySound(snd_success, pd.sfxVolume);
			}
		}
		else
		{
			success.SetActive(false);
			fail.SetActive(true);

			if (state == 1)
			{
				msg_fail.SetActive(true);
				msg_fail_down.SetActive(false);
			}
			else
			{
				msg_fail.SetActive(false);
				msg_fail_down.SetActive(true);
				// The level is already lowered, so Level + 1 is the old level: level 4 shows 5 >
				// 4.
				txt_down_num.text = string.Format("[00ff00]{0}[-] > [ff0000]{1}[-]", data.Level + 1, data.Level);
			}

			if (snd_fail != null) {
				NGUITools.PlaySound(snd_fail, pd.sfxVolume);
			}
		}
	}

	private string GetStatType(EquipData data)
	{
		string statType = string.Empty;

		if (data.AttackPoint > 0)
		{
			statType = gd.ChangeLanguage("@equipInfo4");
		}
		else if (data.DefensePoint > 0)
		{
			statType = gd.ChangeLanguage("@equipInfo5");
		}
		else
		{
			statType = gd.ChangeLanguage("@equipInfo6");
		}

		return statType;
	}

	public void OnClickOk()
	{
		Close();
	}

	/// <summary>
	/// Writes PopEnhance's auto sprites directly, because its SetAuto is private.
	/// </summary>
	public void OnClick()
	{
		if (this.cParent.autoOk) {
			this.cParent.autoOk = false;

			this.cPopEnhance.spr_auto_off.gameObject.SetActive(true);
			this.cPopEnhance.spr_auto_on.gameObject.SetActive(false);
		}
	}	
}
