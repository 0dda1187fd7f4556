/*
 * Detail popup for one friend unit: it spawns the unit's model and shows name, grade, rank, level,
 * stats, sell price and level-up costs. Which buttons appear depends on the parent's curState, on
 * whether the unit is in a party and on its lock. The level-up handlers check the hero level, the
 * max level and the soul balance, then LevelUp changes unitData, saves, deducts souls and
 * refreshes the parent's selected item, the party slot and the top bar. The ten-level button
 * appears briefly after a level-up and CoHideBtnLevelup hides it 2 seconds later.
 */
using UnityEngine;

public class PopFriendInfo : PopSubBase
{
    public  PopFriend cParent;
    public Transform t_unit;

    public UILabel txt_name;
    public UILabel txt_grade;
    public UILabel txt_level;
    public UILabel txt_cost;
    public UILabel txt_cost10;
    public UILabel txt_sell_cost;

    public Transform t_rank;

    public Transform stat;

    public GameObject btnLevelup10;

    public GameObject btnLevelup;

    public GameObject obj_upEff10;
    public GameObject obj_upEff;
    public AudioClip snd_levelup;

    public GameObject btnSell;
    public GameObject btnParty;
    public GameObject btnUnParty;

    public GameObject objBtnLockOn;
    public GameObject objBtnLockOff;
    
    // 변수
    private FriendData unitData = null;
    private FriendDB friendDB = null;

    private GameObject curUnit = null;

    /// <summary>
    /// Single-level cost at the current level, cached by SetLevelUpCost; OnClickLevelup and LevelUp
    /// both read it.
    /// </summary>
    private int levelupCost = 0;
    /// <summary>
    /// Set by the click handlers to 1 or 10 just before LevelUp reads it.
    /// </summary>
    private int addLevel = 0;
    private int maxLevel;

    private GameData gd = GameData.GetInstance();
	private PersistData pd = PersistData.GetInstance();

    private void OnEnable()
    {
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
	}


    private void OnDisable()
    {
        // Resets the sub-state only when the parent is in SELECT_PARTY; in other states it stays
        // POP_SUB after hiding.
        if (cParent.curState == GameType.E_FriendState.SELECT_PARTY)
            cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
        
        // The spawned model is destroyed whenever the popup hides; SetUnitOrder rebuilds it if
        // needed.
        ResetUnit();
    }

    public void SetData(FriendData data)
    {
        // Re-read from the global table on each SetData; both level-up handlers compare against
        // it.
        maxLevel = (int)gd.globalDBList[(int)GameType.E_GlobalData.MAX_FRIEND_LEVEL];

        unitData = data;
        friendDB = gd.GetUnitFriendDB(data.UnitId);

        gd.SetLabelLanguage(txt_name, friendDB.Name);
        gd.SetNameColorGrade(txt_name, data.Grade);


        SetUnit();
        SetUISellCost();

        cParent.SetRank(t_rank, data.Rank);
        cParent.SetGrade(txt_grade, friendDB.Grade);

        SetLevel();
        SetLevelUpCost();

        cParent.SetStatData(stat, unitData);
        SetButtonState();
        
        SetButtonLevelUp();
    }

    // 판매, 파티, 잠금 버튼 상태 설정
    private void SetButtonState()
    {
		// Every button starts hidden, and the branches below turn on only the ones that apply.
		btnSell.SetActive(false);
		btnUnParty.SetActive(false);
		btnParty.SetActive(false);
		objBtnLockOn.SetActive(false);
		objBtnLockOff.SetActive(false);

        // In SELL state only Sell shows. Otherwise an EquipedIdx of -1 means the unit is in no
        // party, which shows Party instead of UnParty, and Sell appears only for unlocked units
        // outside a party.
        if (cParent.curState == GameType.E_FriendState.SELL)
        {
			btnSell.SetActive(true);
        }
        else
        {
			if(unitData.EquipedIdx != -1) { btnUnParty.SetActive(true); }
			else { btnParty.SetActive(true); }

	        if(unitData.EquipedIdx == -1 && !unitData.IsLock)
	        {
		        btnSell.SetActive(true);
	        }
        }        

        if (unitData.IsLock == true)
        {
            objBtnLockOn.SetActive(true);
        }
        else
        {
            objBtnLockOff.SetActive(true);
        }
    }

    // 레벨업에 필요한 소울 갯수 설정
    private void SetLevelUpCost()
    {
        levelupCost = GetSoulCostEnhance(unitData.Level);
        
        txt_cost.text = levelupCost.ToString();
        txt_cost10.text = GetSoul10CostEnhance(unitData.Level).ToString();
    }

    // 레벨을 10개 올릴때 필요한 소울 비용
    private int GetSoul10CostEnhance(int level)
    {
        // Sums ten single-level costs from level up to level+9; for example, level 5 sums table
        // rows 5 to 14.
        int cost = 0;
        for (int i = 0; i < 10; ++i)
        {
            cost += GetSoulCostEnhance(level + i);
        }
        return cost;
    }

    // 레벨을 1개 올릴때 필요한 소울 비용
    private int GetSoulCostEnhance(int level)
    {
        int cost = 0;

        // Levels past the end of the table cost 0. The cost column is grade minus 1, so grade 1
        // reads column 0.
        if (level < gd.friendEnhanceDBList.Count)
        {
            FriendEnhanceDB enhanceDB = gd.friendEnhanceDBList[level] as FriendEnhanceDB;
            cost = enhanceDB.Cost[unitData.Grade - 1];
        }

        return cost;
    }

    private void SetUISellCost()
    {
        txt_sell_cost.text = cParent.GetSellCost(unitData).ToString();
    }

    private void SetUnit()
    {
        // UI 이전의 유닛 삭제
        ResetUnit();

        // The model prefab is loaded by UnitId from Resources, then parented under t_unit with
        // zero position and unit scale.
        GameObject unit = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/UI/Main/Friends/" + unitData.UnitId));

        if (unit != null)
        {
            unit.transform.parent = t_unit;
            unit.transform.localPosition = Vector3.zero;
            unit.transform.localScale = Vector3.one;

            curUnit = unit;
        }
    }

    // UI에 있는 유닛을 삭제하는 함수
    private void ResetUnit()
    {
        if (curUnit != null)
        {
            Destroy(curUnit);
        }

        curUnit = null;
    }

    /// <summary>
    /// Rebuilds the model if it was destroyed, for example by OnDisable, then sets the sorting
    /// order on the first tk2dSprite found among its children.
    /// </summary>
    public void SetUnitOrder(int z)
    {
        // 만약 현재 유닛이 없다면 다시 만든다
        if (curUnit == null)
        {
            SetUnit();
        }

        tk2dSprite sp = curUnit.GetComponentInChildren<tk2dSprite>();
        sp.SortingOrder = z;
    }

    // 레벨 셋팅
    public void SetLevel()
    {
        // 레벨이 0 이면 레벨 표시를 하지 않는다
        if (unitData.Level > 0)
        {
            txt_level.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            txt_level.transform.parent.gameObject.SetActive(false);
        }

        // The text is written even when the label is hidden, so it is already correct once the
        // level rises above 0.
        txt_level.text = unitData.Level.ToString();
    }

    // ========================================================
    //
    //      Event List
    //
    // ========================================================

    public void OnClickClose()
    {
        // During the tutorial the popup cannot be closed.
        if (gd.isTutor == true)
        {
            return;
        }
        gameObject.SetActive(false);
    }

    public void OnClickLock()
    {
        // The lock change is saved at once, and the parent list is rebuilt with Make so the list
        // reflects the new lock.
        unitData.IsLock = !unitData.IsLock;

        pd.SaveFriendItem();
        SetButtonState();
        
        cParent.Make();
        
        if (cParent.curState == GameType.E_FriendState.SELL)
            Close();
    }

	public void OnClickParty()
	{
	    // The tutorial is notified and party selection starts only when the parent is not already
	    // selecting; the popup hides either way.
	    if(cParent.isSelectParty == false){
			cParent.main.tutorSystem.ClickEvent() ;
			cParent.main.tutorSystem.CheckEvent("tutor_friend_party", true) ;
			cParent.SetParty();
		}
		gameObject.SetActive(false);
	}

	public void OnClickUnParty()
	{
		if (gd.isTutor == true)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_PARTY_PLZ"), 1, 0);
			return;
		}
		
		cParent.UnParty(unitData);
		cParent.Make();
		
		gameObject.SetActive(false);
	}
	
	public void OnClickSell()
	{
		if(cParent.curState == GameType.E_FriendState.SELL)
		{
			// In SELL state the unit is added to the sell list only if it is not already marked
			// and AddItem accepts the parent's selected item; then both the data and the list item
			// are marked. Outside SELL it opens the sell popup for this unit instead.
			if(unitData.IsSelected2 == false && cParent.cPopFriendSell.AddItem(cParent.cSelectedItem))
			{
				unitData.IsSelected2 = true;
				cParent.cSelectedItem.Selected2(true);
			}
		}
		else
		{
			if (gd.isTutor == true)
			{
				cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_PARTY_PLZ"), 1, 0);
				return;
			}
			cParent.cPopFriendSell.SetData(unitData);
			cParent.cPopFriendSell.gameObject.SetActive(true);
		}

		Close();
	}

    // 레벨 10 올리기
    public void OnClickLevelup10()
    {
        addLevel = 10;

        // The new level may not pass the hero's level or maxLevel; for example, a unit at 20 with
        // a hero at 25 is refused, because 30 > 25.
        if (unitData.Level + addLevel > pd.heroData.Level)
        {
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_EXCEED_HERO_LEVEL"), 1, 0);
            return;
        }
        else if(unitData.Level + addLevel > maxLevel)
        {
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_MAX_LEVEL"), 1, 0);
            return;
        }

        if (pd.soul < GetSoul10CostEnhance(unitData.Level))
        {
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_SOUL"), 1, 0);
            return;
        }

        obj_upEff10.SetActive(true);

        LevelUp();

        SetButtonLevelUp();

        // Cancels any hide still pending from an earlier level-up before deciding again.
        if (IsInvoking("CoHideBtnLevelup"))
            CancelInvoke("CoHideBtnLevelup");

        // If another ten-level step is affordable and the level check passes, the button hides
        // after 2 seconds; otherwise it hides now.
        if (pd.soul >= GetSoul10CostEnhance(unitData.Level))
        {
            if (unitData.Level + 10 <= pd.heroData.Level || unitData.Level + 10 <= maxLevel)
            {
                Invoke("CoHideBtnLevelup", 2.0f);
                return;
            }
        }

        btnLevelup10.SetActive(false);
    }

    // 일반 레벨 up
    public void OnClickLevelup()
    {
        if (gd.isTutor == true)
        {
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_PARTY_PLZ"), 1, 0);
            return;
        }

        addLevel = 1;

        if (unitData.Level + addLevel > pd.heroData.Level)
        {
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_EXCEED_HERO_LEVEL"), 1, 0);
			return ;
		}
		else if( unitData.Level >= maxLevel )
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_MAX_LEVEL"), 1, 0) ;
			return ;
        }

        if (pd.soul < levelupCost)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_SOUL"), 1, 0) ;
            return ;
		}
     
        // 효과

        obj_upEff.SetActive(true);

        LevelUp();


        // 레벨 10 업 버튼 나타나게함
        SetButtonLevelUp();

        // After a single level-up the ten-level button is shown briefly, only if it is hidden, the
        // souls cover ten levels and the level check passes.
        if (btnLevelup10.activeSelf == false)
        {
            if (pd.soul >= GetSoul10CostEnhance(unitData.Level))
            {
                if (unitData.Level + 10 <= pd.heroData.Level || unitData.Level + 10 <= maxLevel)
                {
					btnLevelup10.SetActive(true);

					Invoke("CoHideBtnLevelup", 2.0f);
				}
            }
        }
    }

    // 강화 버튼 상태 설정
    private void SetButtonLevelUp()
    {
        btnLevelup.SetActive(false);
        // Shown only below maxLevel and outside SELL state.
        if (unitData.Level < maxLevel && cParent.curState != GameType.E_FriendState.SELL)
        {
            btnLevelup.SetActive(true);
        }
    }

    private void CoHideBtnLevelup()
    {
        btnLevelup10.SetActive(false);
    }

    // 레벨 업 셋팅 및 구매
    private void LevelUp()
    {
        // The old level is kept so the ten-level charge covers the levels being bought; going from
        // 5 to 15 charges rows 5 to 14. For a single level, levelupCost still holds the old
        // level's cost, because SetLevelUpCost runs only after the deduction.
        int Level = unitData.Level;

        unitData.Level += addLevel;
        gd.SetFriendStat(unitData);

        pd.SaveFriendItem();
        SetLevel();

        // 나머지 UI 갱신
        cParent.SetStatData(stat, unitData);
        
        // cost 감소
        if (addLevel == 1)
            pd.AddSoul(-levelupCost);
        else
            pd.AddSoul(-GetSoul10CostEnhance(Level));

        // 현재 선택된 유닛 갱신
        if (cParent.cSelectedItem != null)
        {
            cParent.cSelectedItem.SetLevel();
        }

        // 파티 슬롯 설정
        if (unitData.EquipedIdx == pd.curFriendSlotIdx)
        {
            // When the unit sits in the current friend party set, the party slot at its SlotIdx
            // refreshes its level.
            FriendPartySlot slot = cParent.cPartySlotList[unitData.SlotIdx];
            slot.SetLevel();
        }

        // top ui 갱신
        cParent.main.SetTopData();


        // Recomputes both cost labels and the sell price for the new level last, after the souls
        // have been deducted.
        SetLevelUpCost();
        SetUISellCost();
    }

    /// <summary>
    /// The equipment and limit buttons only show the TXT_UPDATING line message.
    /// </summary>
    public void OnClickWeapon()
    {
        cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_UPDATING"), 1, 0);
    }

    public void OnClickSub()
    {
        cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_UPDATING"), 1, 0);
    }

    public void OnClickHelm()
    {
        cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_UPDATING"), 1, 0);
    }

    public void OnClickArmor()
    {
        cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_UPDATING"), 1, 0);
    }

    public void OnClickLimit()
    {
        cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_UPDATING"), 1, 0);
    }
}
