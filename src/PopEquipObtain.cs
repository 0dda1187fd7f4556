/*
 * Shows one obtained equipment item in a shop popup and lets the player confirm it by hand or
 * automatically. SetData fills the icon, grade, name, level, stats, random options, rune, set
 * bonuses and skill, handing several sections to the main equipment popup's helpers. OnEnable and
 * OnDisable switch the main screen's popup sub-state, and the autoOk flag they read lives on the
 * parent shop, so it carries over from one obtained item to the next. With autoOk on, AutoOk is
 * scheduled by name 0.5 seconds after each enable, and Close and OnClickOk cancel it.
 */
using UnityEngine;

public class PopEquipObtain : PopSubBase
{
    public PopShop cParent;

    public UISprite spr_icon;
    public UISprite spr_grade;
	public Transform trf_grade;

	public Transform trf_trans;

    public UILabel txt_name;
    public UILabel txt_level;
    public UILabel txt_pairType;

    public Transform stat;
    public Transform randAttr;
    public Transform setAttr;
    public UIGrid setOptionGrid;
    public Transform skill;
    public UIGrid randOptionGrid;

    public TweenScale tw_backLight;
    public TweenScale tw_contents;

    public UISprite spr_auto_on;
    public UISprite spr_auto_off;
    public GameObject obj_special;

	public Transform t_rune;

    // 변수 ===================================================
    private EquipData equipData = null;
    private GameData gd = GameData.GetInstance();
    // 변수 ===================================================

    private void OnEnable()
    {
		// Marks a sub-popup as open while this is visible; OnDisable sets it back to POP_NONE.
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);

        if (cParent.autoOk == true)
        {
            spr_auto_off.gameObject.SetActive(false);
            spr_auto_on.gameObject.SetActive(true);

            // Scheduled by method name, so renaming AutoOk breaks it silently; the pending call is
            // what OnClickOk checks with IsInvoking.
            Invoke("AutoOk", 0.5f);
        }
        else
        {
            spr_auto_off.gameObject.SetActive(true);
            spr_auto_on.gameObject.SetActive(false);
        }

        spr_auto_on.transform.parent.gameObject.SetActive(true);
        
        // Both grids are laid out again each time the popup shows, on top of the repositioning
        // SetData already does.
        setOptionGrid.Reposition();
        randOptionGrid.Reposition();
    }

    private void OnDisable()
    {
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
    }

    public void SetData(EquipData data)
    {
        equipData = data;

        // The static definition for this id and type drives the grade icon, name, name colour, set
        // section and skill section below.
        EquipDB equipDB = gd.GetEquipDB(data.EquipId, data.Type);

        spr_icon.spriteName = data.EquipId;
        gd.SetUIIconGrade(spr_grade, equipDB);

		gd.HideUIGrade(trf_grade);
		gd.SetUIGrade(trf_grade, equipData);
		// The limit, stat, random option, rune and skill sections are filled by the main equipment
		// popup's helpers, writing into this popup's own transforms.
		cParent.main.cPopEquip.SetLimit(trf_trans, equipData);

        gd.SetLabelLanguage(txt_name, equipDB.Name);
        txt_name.color = gd.ColorForName(gd.GetGrade(equipDB));

		gd.SetPairType(txt_pairType, data.PairType);
		this.SetLevel();
        cParent.main.cPopEquip.SetStatData(stat, equipData);
		cParent.main.cPopEquip.SetRandOptionData(randAttr, equipData);
		randOptionGrid.Reposition();

		cParent.main.cPopEquip.SetRune(t_rune, equipData);

        // "~" means the item belongs to no set, and the whole set section's parent is hidden.
        if (equipDB.EquipSetId == "~")
        {
            setAttr.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            setAttr.transform.parent.gameObject.SetActive(true);
            SetSetOptionData(setAttr, equipData);
            setOptionGrid.Reposition();
        }

        // Grade 1 items have no skill section; every other grade shows one.
        if (equipDB.Grade == 1)
        {
            skill.gameObject.SetActive(false);
        }
        else
        {
            skill.gameObject.SetActive(true);
            cParent.main.cPopEquip.SetSkillData(skill, equipData);
        }

        // The enum values are compared as ints, so LEGEND and every grade ranked above it show the
        // special object.
        obj_special.SetActive((int)gd.GetGrade(equipDB) >= (int)GameType.E_GRADE.LEGEND);
    }

    public void Open(bool isFree)
    {
        gameObject.SetActive(true);
    }

    private void SetLevel()
	{
		// A level of 0 hides the level label's parent container instead of showing "0".
		if(equipData.Level>0)
		{
			txt_level.text = equipData.Level.ToString() ;
			txt_level.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			txt_level.transform.parent.gameObject.SetActive(false) ;
		}
	}
    
    /// <summary>
    /// Fills the 2-, 3- and 4-piece set bonus rows found under option by the child paths
    /// "SetN/txt_desc". A row is hidden when its option is "~". This method checks the set id on
    /// the EquipData, while SetData checks the one on the EquipDB.
    /// </summary>
    public void SetSetOptionData(Transform option, EquipData data)
    {
        // Set Option
        if (data.EquipSetId == "~")
        {
            return;
        }

        EquipSetDB setDB = gd.GetEquipSetDB(data.EquipSetId);
        UILabel lbl = null;

        // Set2
        lbl = option.Find("Set2/txt_desc").GetComponent<UILabel>();

        if (setDB.Set2Option != "~")
        {
            lbl.transform.parent.gameObject.SetActive(true);
            gd.SetLabelLanguage(lbl, setDB.Set2Desc);
        }
        else
        {
            lbl.transform.parent.gameObject.SetActive(false);
        }

        // Set3
        lbl = option.Find("Set3/txt_desc").GetComponent<UILabel>();

        if (setDB.Set3Option != "~")
        {
            lbl.transform.parent.gameObject.SetActive(true);
            gd.SetLabelLanguage(lbl, setDB.Set3Desc);
        }
        else
        {
            lbl.transform.parent.gameObject.SetActive(false);
        }

        // Set4
        lbl = option.Find("Set4/txt_desc").GetComponent<UILabel>();

        if (setDB.Set4Option != "~")
        {
            lbl.transform.parent.gameObject.SetActive(true);
            gd.SetLabelLanguage(lbl, setDB.Set4Desc);
        }
        else
        {
            lbl.transform.parent.gameObject.SetActive(false);
        }
    }
    
    public override void Close()
    {
        
        // Clearing the shared flag means the next obtained item will not confirm itself until auto
        // is switched on again.
        cParent.autoOk = false;
        gameObject.SetActive(false);
        if (IsInvoking("AutoOk"))
        {
            CancelInvoke("AutoOk");
        }
    }

    public void OnClickOk()
    {
        // While auto-confirm is on and pending a manual tap is ignored; otherwise a pending call is
        // cancelled, so OkObtainBox runs only once.
        if (cParent.autoOk == true && IsInvoking("AutoOk"))
            return;

        CancelInvoke("AutoOk");

        gameObject.SetActive(false);
        cParent.OkObtainBox();
    }

    /// <summary>
    /// Runs only through the Invoke in OnEnable and does the same confirm as OnClickOk, minus its
    /// guards.
    /// </summary>
    private void AutoOk()
    {
        gameObject.SetActive(false);
        cParent.OkObtainBox();
    }

    /// <summary>
    /// Toggles the shared flag and shows a short line message. Turning it on schedules nothing
    /// here; the delayed AutoOk only starts on the next OnEnable.
    /// </summary>
    public void OnClickAuto()
    {
        if (cParent.autoOk == true)
        {
            cParent.autoOk = false;
            spr_auto_off.gameObject.SetActive(true);
            spr_auto_on.gameObject.SetActive(false);
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_RESET_AUTO_OK"), 1, 0);
        }
        else
        {
            cParent.autoOk = true;
            spr_auto_off.gameObject.SetActive(false);
            spr_auto_on.gameObject.SetActive(true);
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_SET_AUTO_OK"), 1, 0);
        }
    }

    /// <summary>
    /// Any tap on the popup silently turns auto-confirm off, with no line message, unlike
    /// OnClickAuto.
    /// </summary>
    public void OnClick()
    {
        if (cParent.autoOk == true)
        {
            cParent.autoOk = false;
            spr_auto_off.gameObject.SetActive(true);
            spr_auto_on.gameObject.SetActive(false);
        }
    }
}
