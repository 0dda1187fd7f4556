/*
 * Runs the companion inventory popup. It shows pd.friendItemList in pages of 100 filtered by grade
 * tab, along with the party slots of the current party page, and offers sorting, unparty and
 * inventory-extension actions. All lasting state lives in the PersistData and GameData singletons,
 * and pList aliases pd.friendItemList, so every sort reorders the saved list in place. Each user
 * action changes curTap, curInvenIdx, pd.curFriendSlotIdx or the list order, then calls Make to
 * redraw the grid. SetPartySlot has to run before Make, because Make caches the visible items into
 * the party slots it fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopFriend : PopBase {



    public UIScrollView scrollview;
    public PopFriendInfo cPopFriendInfo;
    public PopFriendSell cPopFriendSell;
    
    public UISprite[] spr_tapList;
    public GameObject[] tapEffList;
    public UILabel[] txt_tapNameList;
    public UISprite[] invenTapSprList;
    public UILabel[] invenTapNum;
    public GameObject[] lockInven;

    public PopExtentInven cPopExtentInven;

    public UILabel txt_page;
    public UILabel txt_total;
    public UISprite[] spr_circles;
    public AudioClip snd_slot;
    public FriendPartySlot[] cPartySlotList;
    
    public Transform contents;
    public GameObject btnSetParty;
    public GameObject btnOk;

    /// <summary>
    /// Holds the same list object as pd.friendItemList, not a copy, so swaps made by the sort
    /// methods are visible to PersistData.
    /// </summary>
    private List<FriendData> pList;

    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();

    public GameType.E_FriendState curState
    {
        get;
        set;
    }

    public int curSlotIdx
    {
        get;
        set;
    }

    public int curTap
    {
        get;
        set;
    }

    /// <summary>
    /// Selects the inventory page; Make skips the first curInvenIdx * 100 matching items, so page 1
    /// starts at the 101st match.
    /// </summary>
    protected int curInvenIdx;

    public FriendItem cSelectedItem
    {
        get;
        set;
    }

    public bool isSelectParty
    {
        get;
        set;
    }

    public int selectPartySlotIdx
    {
        get;
        set;
    }

    public int unpartyCount
    {
        get;
        set;
    }

    /// <summary>
    /// Selects which sort OnClickSort applies next: 0 grade, 1 level, 2 rank, cycling back to 0.
    /// </summary>
    protected int sortType;

    void OnEnable()
    {
        // The unlock levels of the two locked party slots come from global table entries 40 and
        // 41; slot 2 is not given one here.
        cPartySlotList[1].unlockLevel = (int)gd.globalDBList[40];//파티슬롯둘째
        cPartySlotList[0].unlockLevel = (int)gd.globalDBList[41];//파티슬롯셋째
        // Tab 4 is the all-grades tab, because Make accepts every item when curTap is 4.
        SelectInvenTap(0);
        SelectTap(4);
        gd.newFriendNoti = false;
        main.SetButtonNoti();
        // Moves newly obtained companions to the front, and only when new ones exist.
        if ( gd.newFriendItemList.Count > 0 )
        {
            SortByNew();
        }
        // Slots are filled before Make so that Make can attach the matching visible FriendItem to
        // each occupied party slot.
        SetPartySlot();
        Make();
        SetPage();
        isSelectParty = false;
        btnSetParty.SetActive(true);
        btnOk.SetActive(false);
        unpartyCount = 0;
        // The party tutorial only starts when no dialog for this screen is running and the party
        // tutorial speech has not been cleared yet.
        if (!main.CheckDialogSystem("동료관리") && !pd.speechClearList.ContainsKey("tutor_friend_party_ok"))
        {
            main.tutorSystem.CheckEvent("tutor_friend_sel", false);
        }
    }
    void OnDisable()
    {
        cPopFriendInfo.gameObject.SetActive(false);
        cPopFriendSell.gameObject.SetActive(false);
        SetSelectedItem(null);
        isSelectParty = false;
        btnSetParty.SetActive(true);
        btnOk.SetActive(false);
        for (int i = 0;i < cPartySlotList.Length; i++ )
        {
            FriendPartySlot slot = cPartySlotList[i];
            slot.SelectParty(isSelectParty);
        }
        // Clearing the new list means the next OnEnable does not sort new-first again and
        // CheckNewFriend returns false for all items.
        gd.newFriendItemList.Clear();
        main.tutorSystem.CheckEvent("tutor_btn_desc_1",true);
    }

    /// <summary>
    /// Rebuilds the grid for the current grade tab and inventory page. It walks the unlocked
    /// capacity, clears each child slot, and places each matching item past the skipped count into
    /// the next free slot. Items at indexes at or beyond pd.openFriendInvenNum are never shown.
    /// </summary>
    public override void Make()
    {
        pList = pd.friendItemList;
            
        int cnt = 0;
        // Number of matching items to skip, for example 200 on the third page.
        int tempIdx = curInvenIdx * 100;
        int slotIdx = 0;
        int findCnt = 0;

        for (int i = 0; i < pd.openFriendInvenNum; i++ )
        {
            // Clearing child i cannot wipe an item already placed during this pass, because
            // slotIdx never exceeds i, so filled slots always sit behind the clearing index.
            if ( i < contents.childCount){
                FriendItem ci = contents.GetChild(i).GetComponent<FriendItem>();
                ci.SetData(null, i);
            }

            // Caps one page at 100 filled slots.
            if ( slotIdx < 100)
            {
                FriendItem slot = contents.GetChild(slotIdx).GetComponent<FriendItem>();
                if ( i  < pList.Count ){
                    FriendData data = pList[i];
                    bool bGrade = false;
                    // Tab 4 matches every grade; tab n matches grade n + 1, so tab 0 shows grade
                    // 1.
                    if ( curTap == 4)
                    {
                        bGrade = true;
                    }
                    else if (curTap == data.Grade - 1)
                    {
                        bGrade = true;
                    }

                    if ( bGrade )
                    {
                        findCnt++;
                        // findCnt counts matches across the whole list. Only matches after the
                        // first tempIdx are placed, which makes the page offset apply to the
                        // filtered list, not the raw one.
                        if (findCnt > tempIdx)
                        {
                            cnt++;
                            slot.SetData(data, slotIdx);
                            slotIdx++;

                            //장착중인 파티원은 해당 슬롯에 캐쉬를 해둔다.
                            if (data.EquipedIdx != -1 && data.EquipedIdx == pd.curFriendSlotIdx)
                            {
                                // The visible item is cached on its party slot only when its party
                                // page is the current one; items off this page or in another
                                // page's party are not linked.
                                cPartySlotList[data.SlotIdx].cFriendItem = slot;
                            }
                        }
                    }
                    
                }
            }
        }

        // Shows how many items are on this page against the fixed page size, for example 37/100.
        txt_total.text = cnt + "/" + 100;
        SetUIInvenTap();
    }

    /// <summary>
    /// Open tabs show the add sprite with their number, and only the current one is white while the
    /// rest are grey. Locked tabs show the second sprite and the lock object.
    /// </summary>
    private void SetUIInvenTap()
    {
        for (int i = 0; i < invenTapSprList.Length; i++)
        {
            if (IsInvenOpened(i))
            {
                invenTapSprList[i].spriteName = "icon_slotadd_01";
                if (i == curInvenIdx)
                {
                    invenTapSprList[i].color = Color.white;
                    invenTapNum[i].color = Color.white;
                }
                else
                {
                    invenTapSprList[i].color = Color.gray;
                    invenTapNum[i].color = Color.gray;
                }

                invenTapNum[i].gameObject.SetActive(true);
                lockInven[i].SetActive(false);
            }
            else
            {
                invenTapSprList[i].spriteName = "icon_slotadd_02";
                invenTapSprList[i].color = Color.white;
                invenTapNum[i].gameObject.SetActive(false);
                lockInven[i].SetActive(true);
            }
            invenTapSprList[i].MakePixelPerfect();
        }
    }

    /// <summary>
    /// Tab index n counts as open once capacity reaches 100 * (n + 1). For example, 200 opens tabs
    /// 0 and 1 and leaves tab 2 locked.
    /// </summary>
    private bool IsInvenOpened(int index)
    {
        if (pd.openFriendInvenNum >= 100 * (index + 1))
        {
            return true;
        }
        return false;
    }

    public bool CheckNewFriend(FriendData data)
    {
        if (gd.newFriendItemList.Contains(data))
        {
            return true;
        }
        return false;
    }

    public void SetPartySlot()
    {
        for (int i = 0; i < cPartySlotList.Length; i++)
        {
            FriendPartySlot slot = cPartySlotList[i];
            // friendPartySlot is indexed by party page first and slot second, so each of the three
            // pages keeps its own slot assignments.
            slot.friendData = pd.friendPartySlot[pd.curFriendSlotIdx,i];
            slot.SetSlot(i);
            slot.SelectParty(isSelectParty);
        }
    }

    /// <summary>
    /// Adds up the enhancement cost of every level up to the unit's level, using the column for its
    /// grade. Then it applies the percentage from global entry 33. For example, level 3 with costs
    /// 10, 20 and 30 sums to 60, and a 50 percent rate gives 30.
    /// </summary>
    public int GetSellCost(UnitData unitData)
    {
        int cost = 0;
        for (int i = 0; i < unitData.Level; i++)
        {
            FriendEnhanceDB db = gd.friendEnhanceDBList[i];
            cost += db.Cost[unitData.Grade-1];
        }
        // Multiplying before dividing keeps integer precision; the result is still truncated
        // toward zero.
        cost = (cost * (int)gd.globalDBList[33] / 100);
        return cost;
    }

    public void OpenFriendInfo(FriendData data)
    {
    	cPopFriendInfo.SetData(data);
    	cPopFriendInfo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the stat panel rows with the total including the equipment option bonus (txt_num1),
    /// the DB base (txt_num2), the rank bonus (txt_num3), the remainder (txt_num4) and, where
    /// present, the option bonus alone (txt_num5). Critical rate shows only its raw value.
    /// </summary>
    public void SetStatData(Transform stat,FriendData data)
    {
        FriendDB db = gd.GetUnitFriendDB(data.UnitId);

        Transform stat_att;
        Transform stat_extra;
        UILabel label;
        int rank = 0;

        // Type 0 units show the attack row and others show the heal row; both read from
        // AttackPoint.
        if (db.Type == 0)
        {
            stat_att = stat.Find("Att");
            stat_att.gameObject.SetActive(true);
            stat.Find("Heal").gameObject.SetActive(false);
        }
        else
        {
            stat_att = stat.Find("Heal");
            stat_att.gameObject.SetActive(true);
            stat.Find("Att").gameObject.SetActive(false);
        }
        
        label = stat_att.Find("txt_num1").GetComponent<UILabel>();
        // The displayed total adds the equipment option bonus on top of the stored stat, so
        // txt_num1 can exceed data.AttackPoint.
        label.text = "" + (data.AttackPoint+(int)gd.GetOptionValue(data.AttackPoint, GameType.E_EquipOption.FRIEND_ATTACK_POINT));
        
        label = stat_att.Find("txt_num2").GetComponent<UILabel>();
        label.text = db.AttackPoint.ToString();

        label = stat_att.Find("txt_num3").GetComponent<UILabel>();
        rank = gd.GetRankAddedStatus(db.AttackPoint, db.Rank[data.Rank]);
        label.text = rank.ToString();
        
        label = stat_att.Find("txt_num4").GetComponent<UILabel>();
        // The remainder is what is left after base and rank. For example, a stored 150 with base
        // 100 and rank bonus 20 shows 30.
        label.text = (data.AttackPoint - db.AttackPoint - rank).ToString();

        // The option-only label is optional in the panel, so it is looked up and filled only if it
        // exists.
        stat_extra = stat_att.Find("txt_num5");
        if ( stat_extra != null)
        {
            label = stat_extra.GetComponent<UILabel>();
            label.text = "" + (int)gd.GetOptionValue(data.AttackPoint, GameType.E_EquipOption.FRIEND_ATTACK_POINT);
        }

        stat_att = stat.Find("Def");
        
        label = stat_att.Find("txt_num1").GetComponent<UILabel>();
        label.text = "" + (data.DefensePoint + (int)gd.GetOptionValue(data.DefensePoint, GameType.E_EquipOption.FRIEND_DEFENSE_POINT));
        
        label = stat_att.Find("txt_num2").GetComponent<UILabel>();
        label.text = db.DefensePoint.ToString();

        label = stat_att.Find("txt_num3").GetComponent<UILabel>();
        rank = gd.GetRankAddedStatus(db.DefensePoint, db.Rank[data.Rank]);
        label.text = rank.ToString();

        label = stat_att.Find("txt_num4").GetComponent<UILabel>();
        label.text = (data.DefensePoint - db.DefensePoint - rank).ToString();

        stat_extra = stat_att.Find("txt_num5");
        if (stat_extra != null)
        {
            label = stat_extra.GetComponent<UILabel>();
            label.text = "" + (int)gd.GetOptionValue(data.DefensePoint, GameType.E_EquipOption.FRIEND_DEFENSE_POINT);
        }

        stat_att = stat.Find("Hp");

        label = stat_att.Find("txt_num1").GetComponent<UILabel>();
        label.text = "" + (data.HealthPoint + (int)gd.GetOptionValue(data.HealthPoint, GameType.E_EquipOption.FRIEND_HEALTH_POINT));

        label = stat_att.Find("txt_num2").GetComponent<UILabel>();
        label.text = db.HealthPoint.ToString();

        label = stat_att.Find("txt_num3").GetComponent<UILabel>();
        rank = gd.GetRankAddedStatus(db.HealthPoint, db.Rank[data.Rank]);
        label.text = rank.ToString();

        label = stat_att.Find("txt_num4").GetComponent<UILabel>();
        label.text = (data.HealthPoint - db.HealthPoint - rank).ToString();

        stat_extra = stat_att.Find("txt_num5");
        if (stat_extra != null)
        {
            label = stat_extra.GetComponent<UILabel>();
            label.text = "" + (int)gd.GetOptionValue(data.HealthPoint, GameType.E_EquipOption.FRIEND_HEALTH_POINT);
        }

        stat_att = stat.Find("Cri");
        label = stat_att.Find("txt_num1").GetComponent<UILabel>();
        label.text = data.CriticalRate.ToString();
    }

    /// <summary>
    /// Unhighlights the previous item before replacing it; passing null just clears the selection.
    /// </summary>
    public void SetSelectedItem(FriendItem item)
    {
        if (cSelectedItem != null)
        {
            cSelectedItem.Selected(false);
        }
        cSelectedItem = item;
    }

    public void OnClickTap(GameObject go)
    {
        // The tab number comes from the button name, so Btn_2 selects tab 2, which shows grade 3.
        // int.Parse throws if the remaining text is not a number.
        string tapName = go.name.Replace("Btn_","");
        int TAP = int.Parse(tapName);
        // Clicking the active tab does nothing, which keeps the current selection and scroll
        // position.
        if ( TAP == curTap)
        {
            return;
        }
        SelectTap(TAP);
        Make();
        SetSelectedItem(null);
        cPopFriendInfo.gameObject.SetActive(false);
    }

    private void SelectTap( int idx )
    {
        // Changing tabs restarts the sort cycle at grade.
        sortType = 0; //따능 정렬 초기화
        curTap = idx;
        for (int i = 0; i < spr_tapList.Length; i++)
        {
            spr_tapList[i].spriteName = "btn_grey";
            txt_tapNameList[i].color = new Color(0.7411765f, 0.7411765f, 0.7411765f, 1);
            tapEffList[i].SetActive(false);
        }

        spr_tapList[idx].spriteName = "btn_blue1";
        txt_tapNameList[idx].color = new Color(1, 1, 1, 1);
        tapEffList[idx].SetActive(true);
        cPopFriendInfo.gameObject.SetActive(false);
        cPopFriendSell.gameObject.SetActive(false);
        scrollview.ResetPosition();
    }

    public void OnClickSetParty()
    {
        // The tutorial click is sent only on the press that leaves party-selection mode.
        if ( isSelectParty)
        {
            main.tutorSystem.ClickEvent();
        }
        SetSelectedItem(null);
        SetParty();
    }

    /// <summary>
    /// Toggles party-selection mode, swaps the set-party and OK buttons, tells every party slot the
    /// new mode, then redraws.
    /// </summary>
    public void SetParty()
    {
        if (isSelectParty)
        {
            isSelectParty = false;
            btnSetParty.SetActive(true);
            btnOk.SetActive(false);
        }
        else
        {
            isSelectParty = true;
            btnSetParty.SetActive(false);
            btnOk.SetActive(true);
        }

        for (int i = 0; i < cPartySlotList.Length; i++)
        {
            FriendPartySlot slot = cPartySlotList[i];
            slot.SelectParty(isSelectParty);
        }
        Make();
    }

    /// <summary>
    /// Removes every slot's member on the current page, then saves once and redraws.
    /// </summary>
    public void OnClickUnPartyAll()
    {
        unpartyCount = 0;
        for (int i = 0; i < cPartySlotList.Length; i++)
        {
            FriendPartySlot slot = cPartySlotList[i];
            slot.SelectParty(isSelectParty);
            slot.UnParty();
        }
        pd.SaveFriendItem();
        Make();
    }

    /// <summary>
    /// Removes one companion from whatever party holds it. If it is on the current page and still
    /// recorded there, the visible slot performs the removal. If not, its party indexes are just
    /// cleared, and an off-page record holding it is emptied. SlotIdx -1 means it is in no party,
    /// and then only a redraw happens.
    /// </summary>
    public void UnParty(FriendData data)
    {
        if (data.SlotIdx != -1)
        {
            if (data.EquipedIdx == pd.curFriendSlotIdx)
            {
                // The stored indexes can point at a slot that no longer holds this companion; in
                // that case only the companion's own indexes are reset.
                if (data == (pd.friendPartySlot[data.EquipedIdx, data.SlotIdx]))
                {
                    FriendPartySlot slot = cPartySlotList[data.SlotIdx];
                    slot.SelectParty(isSelectParty);
                    slot.UnParty();
                }
                else
                {
                    data.EquipedIdx = -1;
                    data.SlotIdx = -1;
                }
            }
            else
            {
                // The party entry on another page is cleared only if it still refers to this
                // companion, so a different member in that slot is kept.
                if ( data == (pd.friendPartySlot[data.EquipedIdx, data.SlotIdx]))
                {
                    pd.friendPartySlot[data.EquipedIdx, data.SlotIdx] = null;
                }
                data.EquipedIdx = -1;
                data.SlotIdx = -1;
            }

            pd.SaveFriendItem();
        }
        Make();
    }

    /// <summary>
    /// Spends the stone amount from global entry 26 to add 100 capacity, which unlocks the next
    /// page tab. The grid itself is not rebuilt here.
    /// </summary>
    public void OnExtendInvenOk()
    {
        int cost = (int)gd.globalDBList[26];

        if (pd.awStone >= cost)
        {
            pd.AddAwStone(-cost);
            pd.AddFriendInven(100);
            SetUIInvenTap();
            main.SetTopData();
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_OPEN_INVEN"), 1.0f, 0f);
        }
        else
        {

            main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_AWSTONE"), 1.0f, 0f);
        }
    }

    /// <summary>
    /// Only records the page; callers must call Make for it to take effect.
    /// </summary>
    public void SelectInvenTap(int idx)
    {
        if (curInvenIdx == idx) return;

        curInvenIdx = idx;
    }

    public void OnClickInven1Tap()
    {
        // Page tabs work only in the main state, not while selling.
        if (curState != GameType.E_FriendState.MAIN)
        {
            return;
        }

        SelectInvenTap(0);
        Make();
    }

    public void OnClickInven2Tap()
    {
        if (curState != GameType.E_FriendState.MAIN)
        {
            return;
        }

        // The second page exists once capacity reaches 200; below that the click opens the
        // capacity-extension popup instead.
        if (pd.openFriendInvenNum >= 100*2)
        {
            SelectInvenTap(1);
            Make();
        }
        else
        {
            cPopExtentInven.Open(this.gameObject);
        }
    }

    public void OnClickInven3Tap()
    {
        if (curState != GameType.E_FriendState.MAIN)
        {
            return;
        }

        if (pd.openFriendInvenNum >= 100*3)
        {
            SelectInvenTap(2);
            Make();
        }
        else
        {
            cPopExtentInven.Open(this.gameObject);
        }
    }

    private void SetPage()
    {
        // There are exactly three party pages, and the current one gets the filled circle and a
        // one-based page number.
        for (int i = 0; i < 3; i++)
        {
            spr_circles[i].spriteName = "circle_2";
        }

        spr_circles[pd.curFriendSlotIdx].spriteName = "circle_1";
        txt_page.text = (pd.curFriendSlotIdx+1).ToString();
    }

    public void OnClickSetPrev()
    {
        // Steps to the previous party page and wraps from 0 to 2. It saves the choice, then
        // refreshes the slots before Make so the item cache lands on the new page's slots.
        pd.curFriendSlotIdx--;
        if( pd.curFriendSlotIdx < 0 )
        {
            pd.curFriendSlotIdx = 2;
        }
        pd.SaveFriendSlotIdx();
        SetPartySlot();
        Make();
        SetPage();
    }

    public void OnClickSetNext()
    {
        pd.curFriendSlotIdx++;
        if (pd.curFriendSlotIdx > 2)
        {
            pd.curFriendSlotIdx = 0;
        }
        pd.SaveFriendSlotIdx();
        SetPartySlot();
        Make();
        SetPage();
    }

    /// <summary>
    /// Applies the sort selected by sortType, shows its message for 1.5 seconds at height 130, then
    /// advances the cycle. Sorting is blocked while selling.
    /// </summary>
    public void OnClickSort()
    {
        
        const int SORT_TYPE_COUNT = 3;
        float y = 130.0f;
        float duration = 1.5f;

        if (curState == GameType.E_FriendState.SELL) return;

        if (sortType == 0)
        {
            SortByGrade();
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_SORTED_GRADE"), duration, y);
        }
        else if (sortType == 1)
        {
            SortByLevel();
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_SORTED_LEVEL"), duration, y);
        }
        else if ( sortType == 2 )
        {
            SortByRank();
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_SORTED_RANK"), duration, y);
        }

        // Advances and wraps the cycle; after rank (2) it returns to grade (0).
        sortType = (++sortType) % SORT_TYPE_COUNT;
        Make();
    }

    /// <summary>
    /// Swaps each new companion, in the order of newFriendItemList, into the next front position.
    /// For example, list A, B, C with new C becomes C, B, A. The rest of the list is not kept in
    /// order, and new entries missing from the list are skipped without using a position.
    /// </summary>
    private void SortByNew()
    {
        pList = pd.friendItemList;
        int pos = 0;
        for (int i = 0; i < gd.newFriendItemList.Count; i++)
        {
            for (int j = 0; j < pList.Count; j++)
            {
                // break stops after the first match, so each new entry moves at most one list
                // element.
                if (gd.newFriendItemList[i] == pList[j])
                {
                    FriendData temp = pList[pos];
                    pList[pos] = pList[j];
                    pList[j] = temp;
                    pos = pos + 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Bubble sort, highest level first, with a full n - 1 passes. The strict comparison leaves
    /// equal levels in their existing order. Grade and rank below work the same way.
    /// </summary>
    private void SortByLevel()
    {
        pList = pd.friendItemList;
        for (int i = 0; i < pList.Count - 1; i++)
        {
            for (int j = 0; j < pList.Count - 1; j++)
            {
                if (pList[j].Level < pList[j + 1].Level)
                {
                    FriendData temp = pList[j];
                    pList[j] = pList[j + 1];
                    pList[j + 1] = temp;
                }
            }
        }
    }

    private void SortByGrade()
    {
        pList = pd.friendItemList;
        for (int i = 0; i < pList.Count-1; i++)
        {
            for (int j = 0; j < pList.Count-1;j++)
            {
                if (pList[j].Grade < pList[j+1].Grade )
                {
                    FriendData temp = pList[j];
                    pList[j] = pList[j+1];
                    pList[j+1] = temp;
                }
            }
        }
    }

    private void SortByRank()
    {
        pList = pd.friendItemList;
        for (int i = 0; i < pList.Count - 1; i++)
        {
            for (int j = 0; j < pList.Count - 1; j++)
            {
                if (pList[j].Rank < pList[j + 1].Rank)
                {
                    FriendData temp = pList[j];
                    pList[j] = pList[j + 1];
                    pList[j + 1] = temp;
                }
            }
        }
    }

    /// <summary>
    /// Sorts by localized display name in descending string order, looking up both DB entries on
    /// every comparison.
    /// </summary>
    private void SortByName()
    {
        pList = pd.friendItemList;
        for (int i = 0; i < pList.Count - 1; i++)
        {
            for (int j = 0; j < pList.Count - 1; j++)
            {
                FriendDB db1 = gd.GetUnitFriendDB(pList[j].UnitId);
                FriendDB db2 = gd.GetUnitFriendDB(pList[j+1].UnitId);
                // A swap happens when the left name compares lower, so names that compare higher
                // move to the front.
                if (gd.ChangeLanguage(db1.Name,false).CompareTo(gd.ChangeLanguage(db2.Name, false)) < 0)
                {
                    FriendData temp = pList[j];
                    pList[j] = pList[j + 1];
                    pList[j + 1] = temp;
                }
            }
        }
    }

    public void SetGrade(UILabel txt_grade, int grade)
    {
        gd.SetLabelLanguage(txt_grade,"@friendGrade"+grade, false);
    }

    /// <summary>
    /// Rank 0 hides the whole rank marker. Otherwise every child is hidden and child rank - 1 is
    /// shown, so rank 2 shows the second child. This needs at least rank children.
    /// </summary>
    public void SetRank(Transform t_rank, int rank)
    {
        if (rank == 0)
        {
            t_rank.gameObject.SetActive(false);
            return;
        }
        else
        {
            t_rank.gameObject.SetActive(true);
        }

        for (int i = 0; i < t_rank.childCount; i++)
        {
            Transform t = t_rank.GetChild(i);
            t.gameObject.SetActive(false);
        }

        t_rank.GetChild(rank - 1).gameObject.SetActive(true);
    }
}
