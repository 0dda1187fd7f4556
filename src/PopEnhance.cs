/*
 * Shows the gold, ether and stone cost, success chance and stat gain for enhancing one piece of
 * equipment, then runs a timed attempt and applies its outcome. SetData caches the level's rate
 * and costs in fields, OnClickEnhance checks them against saved currency and starts a timer that
 * Update advances, and OnResult rolls the outcome, charges currency, saves and refreshes the
 * parent screen. In auto mode OnResult schedules AutoOk, which calls OnClickEnhance again, so
 * attempts chain until auto is cleared, a check fails or max level is reached.
 */
using UnityEngine;
using System;

public class PopEnhance : PopSubBase
{
	/// <summary>
	/// Parent equipment screen; the auto flag (autoOk) and the screen state (curState) that this
	/// popup reads and writes live there.
	/// </summary>
	public PopEquip cParent;

	public UISprite spr_icon;
	public UISprite spr_grade;
	public UILabel txt_level;
	public UILabel txt_ether;
	public UILabel txt_cost;
	public UILabel txt_stone;
	public UILabel txt_att;
	public UILabel txt_att2;
	public UILabel txt_def;
	public UILabel txt_def2;
	public UILabel txt_hp;
	public UILabel txt_hp2;
	public UILabel txt_rate;
	public UISprite spr_gage_fg;

	public Transform t_fixedOption = null;
	public Transform t_addOption = null;
	public GameObject obj_compensation = null;
	public GameObject spr_check_on = null;
	public GameObject spr_check_off = null;

	public PopEnhanceResult cPopEnhanceResult;

	public AudioClip snd_enhance = null;

	public UISprite spr_auto_on;
	public UISprite spr_auto_off;

	public Transform t_limit = null;

	private GameData gd = GameData.GetInstance();
	private PersistData pd = PersistData.GetInstance();

	private EquipData equipData;
	/// <summary>
	/// statRate and the three costs are cached by SetData for the current level and grade.
	/// OnClickEnhance and OnResult read them, so SetData must run before the first attempt.
	/// </summary>
	private int statRate;
	private int goldCost;
	private int etherCost;
	private int stonCost;

	/// <summary>
	/// Seconds the gauge takes to fill before OnResult runs; the attempt resolves in the first
	/// Update where the elapsed time reaches this value.
	/// </summary>
	public float maxTime = 2.0f;

	private float elapsedTime = 0;
	private bool bRun = false;
	private bool isCompensation = false;

	/// <summary>
	/// Escape closes the popup unless a tutorial is active. Closing during a run stops Update, and
	/// OnEnable later clears bRun, so the attempt ends without a roll or a charge.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) == true)
		{
			if (gd.isTutor == true) {
				return;
			}

			if (this.gameObject.activeSelf == true)
			{
				Close();
				return;
			}
		}

		if (bRun == true)
		{
			elapsedTime += Time.deltaTime;
			CalcGage();

			if (elapsedTime >= maxTime)
			{
				// bRun is cleared before OnResult so that AutoOk's later call to OnClickEnhance
				// can start the next run.
				bRun = false;
				OnResult();
			}
		}
	}

	/// <summary>
	/// Each opening marks the screen as ENHANCE, switches compensation and auto off and shows a
	/// full gauge.
	/// </summary>
	void OnEnable()
	{
		this.cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
		this.cParent.curState = GameType.E_EquipState.ENHANCE;
		isCompensation = false;
		SetCompensation();
		bRun = false;
		spr_gage_fg.fillAmount = 1.0f;

		this.cParent.autoOk = false;
		SetAuto(this.cParent.autoOk);
	}

	/// <summary>
	/// Cancels a pending auto retry so that it cannot fire while the popup is hidden.
	/// </summary>
	void OnDisable()
	{
		this.cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
		this.cParent.curState = GameType.E_EquipState.MAIN;

		if (IsInvoking("AutoOk") == true) {
			CancelInvoke("AutoOk");
		}

		this.cParent.main.tutorSystem.ClickEvent();
	}

	private void SetAuto(bool bOk)
	{
		if (bOk) {
			spr_auto_off.gameObject.SetActive(false);
			spr_auto_on.gameObject.SetActive(true);
		} else {
			spr_auto_off.gameObject.SetActive(true);
			spr_auto_on.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fill is elapsed over maxTime, e.g. 1.0 of 2.0 seconds gives 0.5; values at or below zero,
	/// and NaN, are shown as 0.
	/// </summary>
	public void CalcGage()
	{
		if (equipData != null)
		{
			float elapsedTime = this.elapsedTime;
			float maxTime = this.maxTime;
			if (maxTime > 0.0f)
			{
				float gage = elapsedTime / maxTime;
				if (gage <= 0.0f || float.IsNaN(gage) == true) {
					gage = 0.0f;
				}
				spr_gage_fg.fillAmount = gage;
			}
		}
	}

	/// <summary>
	/// At max level only the level label changes, and the cached rate and costs keep their previous
	/// values.
	/// </summary>
	public void SetData(EquipData data)
	{
		equipData = data;

		if (cParent.IsMaxLevel(data) == true) {
			txt_level.text = data.Level.ToString();
			return;
		}

		cParent.SetLimit(t_limit, equipData);

		// Both tables are indexed by the current level, and their columns by the 1-based grade, so
		// grade 3 reads column 2.
		EquipEnhanceDB enhanceDB = gd.equipEnhanceDBList[equipData.Level];
		EquipEnhanceCostDB costDB = gd.equipEnhanceCostDBList[equipData.Level];

		int idx = data.Grade - 1;
		statRate = enhanceDB.StatRate[idx, (int)data.Type];
		etherCost = costDB.Ether[idx];
		goldCost = costDB.Gold[idx];
		stonCost = costDB.DownStone[idx];

		// The compensation panel is shown only when this level has a stone cost.
		if (stonCost > 0)
		{
			obj_compensation.SetActive(true);
		}
		else
		{
			obj_compensation.SetActive(false);
		}

		// Rates below 1 are displayed as 1%, while OnResult rolls against the stored value.
		if (enhanceDB.SuccessRate[data.Grade - 1] < 1)
		{
			txt_rate.text = "1%";
		}
		else
		{
			txt_rate.text = enhanceDB.SuccessRate[data.Grade - 1] + "%";
		}

		txt_cost.text = goldCost.ToString();
		txt_ether.text = etherCost.ToString();
		txt_stone.text = stonCost.ToString();
		spr_icon.spriteName = data.EquipId;
		gd.SetUIIconGrade(spr_grade, data);

		if (data.Level > 0) {
			txt_level.transform.parent.gameObject.SetActive(true);
		} else {
			txt_level.transform.parent.gameObject.SetActive(false);
		}
		txt_level.text = data.Level.ToString();

		SetStat();
		SetAddOption();
	}

	/// <summary>
	/// Previews the option gained at the next level, and does nothing at level 20 or above. A "~"
	/// entry marks a slot with no option; PairType 1 reads the columns ending in 2, and any other
	/// value reads those ending in 1.
	/// </summary>
	private void SetAddOption()
	{
		if (equipData.Level >= 20) {
			return;
		}

		EnhanceAddOptionDB addOption = gd.GetAddOptionLevel(equipData, equipData.Level + 1);

		t_fixedOption.gameObject.SetActive(false);
		// Filled with the item's current option totals indexed by option enum; each preview adds
		// the table value to that total.
		float[] itemOption = new float[34];
		gd.SetEquipAddOption(equipData, itemOption);

		string[] idx;
		float[] value;
		if (equipData.PairType == 1) {
			idx = addOption.OptionIdx2_1;
			value = addOption.OptionValue2_1;
		} else {
			idx = addOption.OptionIdx1_1;
			value = addOption.OptionValue1_1;
		}

		if (idx[(int)equipData.Type] != "~")
		{
			GameType.E_EquipOption option = (GameType.E_EquipOption)Enum.Parse(typeof(GameType.E_EquipOption), idx[(int)equipData.Type]);

			UILabel txt_name = t_fixedOption.Find("txt_name").GetComponent<UILabel>();
			LangMgr.Instance.SetUILabelFont(txt_name);
			txt_name.text = gd.GetTextOfEquipOption(option);

			UILabel txt_num = t_fixedOption.Find("txt_num").GetComponent<UILabel>();
			if (option == GameType.E_EquipOption.FIXED_DAMAGE)
			{
				// Shown as a share of InitValue: InitValue 200 with table 5 and current 10 gives
				// 200 * 0.15 = 30.
				int num = (int)(equipData.InitValue * ((value[(int)equipData.Type] + itemOption[(int)option]) / 100.0f));
				txt_num.text = num.ToString();
			}
			else if (option == GameType.E_EquipOption.DAMAGE_REDUCTION)
			{
				float num = value[(int)equipData.Type] + itemOption[(int)option];
				txt_num.text = string.Format("{0:F2}%", num);
			}
			else if (option == GameType.E_EquipOption.CRITICAL_POINT_ADD)
			{
				// The table value is truncated to int before the float total is added, and the sum
				// is turned into text.
				txt_num.text = (int)value[(int)equipData.Type] + itemOption[(int)option] + "%";
			}
			else
			{
				txt_num.text = ((int)value[(int)equipData.Type] + itemOption[(int)option]).ToString();
			}

			t_fixedOption.gameObject.SetActive(true);
		}

		t_addOption.gameObject.SetActive(false);
		UILabel txt_desc = t_addOption.Find("txt_desc").GetComponent<UILabel>();
		if (equipData.PairType == 1)
		{
			if (addOption.Desc2_2[(int)equipData.Type] != "~")
			{
				gd.SetLabelLanguage(txt_desc, addOption.Desc2_2[(int)equipData.Type]);
				t_addOption.gameObject.SetActive(true);
			}
		}
		else
		{
			if (addOption.Desc1_2[(int)equipData.Type] != "~")
			{
				gd.SetLabelLanguage(txt_desc, addOption.Desc1_2[(int)equipData.Type]);
				t_addOption.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Exactly one stat row is shown: attack if above zero, else defence if above zero, else
	/// health. The second label uses integer math, e.g. 150 * 12 / 100 = 18.
	/// </summary>
	private void SetStat()
	{
		txt_att.transform.parent.gameObject.SetActive(false);
		txt_def.transform.parent.gameObject.SetActive(false);
		txt_hp.transform.parent.gameObject.SetActive(false);

		if (equipData.AttackPoint > 0)
		{
			txt_def2.transform.parent.gameObject.SetActive(false);

			txt_att.transform.parent.gameObject.SetActive(true);
			txt_att.text = equipData.AttackPoint.ToString();
			txt_att2.text = (equipData.InitValue * statRate / 100).ToString();
			txt_att2.transform.parent.gameObject.SetActive(true);
		}
		else if (equipData.DefensePoint > 0)
		{
			txt_def.transform.parent.gameObject.SetActive(true);
			txt_def.text = equipData.DefensePoint.ToString();
			txt_def2.text = (equipData.InitValue * statRate / 100).ToString();
			txt_def2.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			txt_hp.transform.parent.gameObject.SetActive(false);
			txt_hp.transform.parent.gameObject.SetActive(true);
			txt_hp.text = equipData.HealthPoint.ToString();
			txt_hp2.text = (equipData.InitValue * statRate / 100).ToString();
			txt_hp2.transform.parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Turning auto on starts no attempt; the chain begins after the next result. Turning it off
	/// also cancels a pending retry.
	/// </summary>
	public void OnClickAuto()
	{
		if (this.cParent.autoOk) {
			this.cParent.autoOk = false;
			this.cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_RESET_AUTO_OK"), 1.0f, 0.0f);
			if (IsInvoking("AutoOk") == true) {
				CancelInvoke("AutoOk");
			}
		} else {
			this.cParent.autoOk = true;
			this.cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_SET_AUTO_OK"), 1.0f, 0.0f);
		}

		SetAuto(this.cParent.autoOk);
	}

	/// <summary>
	/// Returns while a run or retry is pending. No currency is taken here; OnResult charges it once
	/// the timer ends.
	/// </summary>
	public void OnClickEnhance()
	{
		if (bRun == true) {
			return;
		}

		if (IsInvoking("AutoOk") == true) {
			return;
		}

		cParent.main.tutorSystem.ClickEvent();

		if (cParent.IsMaxLevel(equipData) == true)
		{
			if (this.cParent.autoOk) {
				this.cParent.autoOk = false;
				SetAuto(false);

				if (IsInvoking("AutoOk") == true) {
					CancelInvoke("AutoOk");
				}
			}

			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_MAX_LEVEL"), 1.0f, 0.0f);
			return;
		}

		// A zero stat rate for this level and grade is reported as max level.
		if (statRate == 0)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_MAX_LEVEL"), 1.0f, 0.0f);
			return;
		}

		if (pd.gold < goldCost)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_GOLD"), 1.0f, 0.0f);
			return;
		}

		if (pd.ether < etherCost)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_ETHER"), 1.0f, 0.0f);
			return;
		}

		// Stones are required only while compensation is ticked.
		if (isCompensation == true && pd.stone < stonCost)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"), 1.0f, 0.0f);
			return;
		}

		bRun = true;
		elapsedTime = 0;

		if (snd_enhance != null) {
			NGUITools.PlaySound(snd_enhance, pd.sfxVolume);
		}
	}

	/// <summary>
	/// Rolls 0 to 99. Below SuccessRate gives a level up; below SuccessRate plus FailRate, or any
	/// roll with compensation on, gives a plain failure; otherwise the level drops by one, not
	/// below 0. With 40 and 30, a roll of 55 fails and 85 drops a level. Gold and ether are charged
	/// on every outcome.
	/// </summary>
	private void OnResult()
	{
		EquipEnhanceDB enhanceDB = gd.equipEnhanceDBList[equipData.Level];

		// Reseeds Unity's shared random generator from the clock's ticks before each roll.
		UnityEngine.Random.seed = (int)DateTime.Now.Ticks;
		int result = UnityEngine.Random.Range(0, 100);
		if (result < enhanceDB.SuccessRate[equipData.Grade - 1])
		{
			// Taken before the level rises so that the result popup can show the gain.
			int prevStat = GetStatNum(equipData);

			++equipData.Level;
			gd.SetEquipLevelStat(equipData);

			if (cParent.cSelectedItem != null) cParent.cSelectedItem.SetLevel();

			cPopEnhanceResult.SetData(equipData, prevStat, 0);
		}
		else if (result < (enhanceDB.SuccessRate[equipData.Grade - 1] + enhanceDB.FailRate[equipData.Grade - 1]) || isCompensation == true)
		{
			// Result states: 0 success, 1 failure with level kept, 2 level lost.
			cPopEnhanceResult.SetData(equipData, 0, 1);
		}
		else
		{
			equipData.Level = Mathf.Max(equipData.Level - 1, 0);
			gd.SetEquipLevelStat(equipData);

			cPopEnhanceResult.SetData(equipData, 0, 2);
		}

		pd.AddGold(-goldCost);
		pd.AddEther(-etherCost);

		if (isCompensation == true) {
			pd.AddStone(-stonCost);
		}

		// An equipped item also refreshes the parent's equipped attributes.
		if (equipData.EquipedIdx > -1) {
			cParent.SetEquipAttr(equipData);
		}
		cParent.CalcStat();
		cParent.SetLevel(equipData);

		cParent.main.SetTopData();

		// Reloads the tables for the new level, so the next attempt uses its rate and costs.
		SetData(equipData);

		pd.SaveEquipItem();

		cParent.Make();

		cPopEnhanceResult.gameObject.SetActive(true);

		// Retries after half a second while auto is on.
		if (this.cParent.autoOk) {
			Invoke("AutoOk", 0.5f);
		}
	}

	/// <summary>
	/// Uses the same attack, defence, health order as SetStat; PopEnhanceResult also calls it.
	/// </summary>
	public int GetStatNum(EquipData data) {
		if (data.AttackPoint > 0) {
			return data.AttackPoint;
		} else if (data.DefensePoint > 0) {
			return data.DefensePoint;
		} else {
			return data.HealthPoint;
		}
	}

	private void SetCompensation()
	{
		if (isCompensation == true) {
			this.spr_check_on.SetActive(true);
			this.spr_check_off.SetActive(false);
		} else {
			this.spr_check_on.SetActive(false);
			this.spr_check_off.SetActive(true);
		}
	}

	public void OnClickCompensation()
	{
		isCompensation = !isCompensation;
		SetCompensation();
	}	

	/// <summary>
	/// Hides the result popup, then runs every check of a normal click. If one fails, nothing
	/// schedules another retry, so the chain stops.
	/// </summary>
	private void AutoOk()
	{
		this.cPopEnhanceResult.gameObject.SetActive(false);
		OnClickEnhance();
	}

	public void OnClickClose()
	{
		Close();
	}
}
