/*
 * Builds a disassembly deck of friend items picked from the parent PopFriend list and mirrors it
 * in the child slots of slotList. On confirmation it converts the deck into randomly rolled
 * materials plus soul, removes those items from the persisted friend list and shows PopSellResult.
 * Items enter through SetData, SelectItems and AddItem, and leave through OnClickSlot,
 * RemoveGrade, RemoveItem or ResetDeck. OnClickDisassemble goes through PopHighGrade when any item
 * is above grade 3, and that popup sends Disassemble back to this object. Enabling and disabling
 * switch the parent's sub-state and rebuild its list through cParent.Make.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopFriendSell : PopSubBase
{
	const int maxDeckCount = 50;

	public PopFriend cParent;
	public UILabel txt_num;							//전개 숫자
	public PopSellResult cPopSellResult;			//분해 완료
	public PopHighGrade cPopHighGrade;
	public Transform slotList;						//전개 슬롯들
    public AudioClip snd_dissamble;

    /// <summary>
    /// Toggle state of the four grade buttons: true means the last press of that button added its
    /// grade, so the next press removes it. All four are reset on every enable.
    /// </summary>
    bool grade1Selected;
    bool grade2Selected;
    bool grade3Selected;
    bool grade4Selected;
    int sellCount;

    /// <summary>
    /// Items queued for disassembly, in the order they were added. Entry i is drawn in child i of
    /// slotList, so only the first slotList.childCount entries are visible.
    /// </summary>
    List<FriendItem> deckList = new List<FriendItem>();

    GameData gd = GameData.GetInstance();
    PersistData pd = PersistData.GetInstance();

	void OnEnable()
	{
        // The parent is put into the SELL state before it rebuilds its list, so the rebuild
        // happens while this popup is the active sub-state.
        cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
        cParent.curState = GameType.E_FriendState.SELL;

        grade1Selected = false;
        grade2Selected = false;
        grade3Selected = false;
        grade4Selected = false;

		//배열을 드랍 초기화 시킨다.
		cParent.Make();
		// Shows the bare count here, without the "/100" suffix that SetCountToTextNum adds once
		// the deck changes.
		txt_num.text = deckList.Count.ToString();
	}
	
	void OnDisable()
	{
        // The parent state is reset only if it is still SELL. When Disassemble closes this popup,
        // PopSellResult has already set SELL_RESULT, and that state is kept.
        if (cParent.curState == GameType.E_FriendState.SELL)
        {
            cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
            cParent.curState = GameType.E_FriendState.MAIN;
        }

		// The deck is reset before cParent.Make, so the list is rebuilt after the selection flags
		// have been cleared.
		ResetDeck();

		//배열을 드랍 초기화 시킨다.
		cParent.Make();		
	}

	/// <summary>
	/// Clears IsSelected2 on the data of every queued item, skipping null entries, and then empties
	/// the deck. The items' Selected2 highlights are not changed here.
	/// </summary>
	void ResetDeck()
	{
		for (int i = 0; i < deckList.Count; i++)
		{
			FriendItem item = deckList[i];
			if (item != null)
				item.friendData.IsSelected2 = false;
		}

		deckList.Clear();
	}

	/// <summary>
	/// Hides every slot's icon, grade, select mark and level, then tries to add
	/// cParent.cSelectedItem to the deck. When the add succeeds, the flag is set on the data
	/// argument while the highlight is set on cParent.cSelectedItem. deckList itself is not cleared
	/// here; the clearing happens in ResetDeck on disable.
	/// </summary>
	public void SetData(FriendData data)
	{
		//리셋.
		for( int i=0; i < slotList.childCount; i++ )
		{
            Transform slot = slotList.GetChild(i);
			//기본
			slot.Find( "spr_icon" ).gameObject.SetActive( false );

            slot.Find("spr_icon_grade").gameObject.SetActive(false);
            slot.Find("Select").gameObject.SetActive(false);
            slot.Find("Level").gameObject.SetActive(false);
        }

		//보내는녀석도 선택시킨다.
		if( AddItem( cParent.cSelectedItem ) )
		{
			data.IsSelected2 = true;
            cParent.cSelectedItem.Selected2(true);
		}
	}

	/// <summary>
	/// Returns false for a null item or when the deck already holds 100 items. Otherwise it appends
	/// the item and, if a slot exists at the new last index, draws it there; items past
	/// slotList.childCount are counted but not drawn. There is no duplicate check, so SelectItems
	/// filters out already selected items before calling this. The counter label is refreshed after
	/// every non-null call.
	/// </summary>
	public bool AddItem( FriendItem item )
	{
		if( item == null )
			return false;

		//꽉차있는지 체크.
		bool blAdd = false;
		// Capacity is 100, matching the label text. For example, the 101st add returns false and
		// makes SelectItems stop its scan.
		if( deckList.Count < 100 )
		{
			deckList.Add( item );

			if( deckList.Count <= slotList.childCount )
			{
				// The new item sits at index Count - 1, so it is drawn in the child with that same
				// index; with 10 slots, the 11th item has no slot.
				Transform slot = slotList.GetChild( deckList.Count - 1 );
				//UI SET
				//------------------
				UISprite spr_icon = slot.Find( "spr_icon" ).GetComponent<UISprite>();
				spr_icon.spriteName = item.spr_icon.spriteName;

                UISprite spr_icon_grade = slot.Find("spr_icon_grade").GetComponent<UISprite>();
                spr_icon.spriteName = item.spr_icon.spriteName;

				spr_icon.gameObject.SetActive(true);
                Transform select = slot.Find("Select");
                select.gameObject.SetActive(true);
                spr_icon_grade.gameObject.SetActive(true);

				//comn에서도 초기화 한다. default값 체크를 위해
                gd.SetIconGrade(spr_icon_grade, item.friendData.Grade);
                if (item.friendData.Level > 0)
                {
                    slot.Find("Level").gameObject.SetActive(true);
                    UILabel lv_label = slot.Find("Level/txt_num").GetComponent<UILabel>();
                    lv_label.text = item.txt_level.text;
                }
                //------------------
            }

			blAdd = true;
		}

		//카운트 Chage.
		SetCountToTextNum();	

		return blAdd;
	}
	
	/// <summary>
	/// Formats the label as count over the fixed capacity, for example "7/100" with seven items
	/// queued.
	/// </summary>
	void SetCountToTextNum()
	{
		txt_num.text = deckList.Count + "/" + 100;
	}


    #region cagegory.Select_Delete
    /// <summary>
    /// Removes every queued item of the given grade, clearing its selection flag and highlight,
    /// then redraws all slots from what remains, so later items shift down into the freed slots.
    /// Matches are collected into a separate list first, because removing from deckList while
    /// indexing through it would skip entries. Example: grades [1,3,1,2] with n = 1 leave [3,2],
    /// drawn in slots 0 and 1, with slots 2 and 3 hidden.
    /// </summary>
    void RemoveGrade(int n)
    {
        int grade = n;

        List<FriendItem> itemList = new List<FriendItem>();
        //찾기
        for( int i = 0; i < deckList.Count; i++ )
        {
			FriendItem item = deckList[ i ];
			if( item.friendData.Grade == grade )
			{
				itemList.Add( item );
			}
        }

        //삭제
        for( int i = 0; i < itemList.Count; i++ )
        {
			FriendItem item = itemList[ i ];

			//선택안된걸로 처리
			item.friendData.IsSelected2 = false;
			item.Selected2( false );

			//배열에서 삭제
			deckList.Remove( item );
        }
        //메모리 삭제
        itemList.Clear();


        //--------------------------
        for( int i = 0; i < slotList.childCount; i++ )
        {
            Transform slot = slotList.GetChild(i);

            //기본세팅.
			//기본
			UISprite spr_icon = slot.Find( "spr_icon" ).GetComponent<UISprite>();
            UISprite spr_icon_grade = slot.Find("spr_icon_grade").GetComponent<UISprite>();
            Transform select = slot.Find("Select");
            Transform level = slot.Find("Level");

            // A slot inside the deck shows that entry; every other slot hides its icon, select
            // mark, level and grade.
            if (i < deckList.Count)
            {
				FriendItem item = deckList[i];

                //슬롯에 아이템을 셋팅한다.
                spr_icon.spriteName = item.spr_icon.spriteName;

                spr_icon.gameObject.SetActive(true);
                select.gameObject.SetActive(true);
                spr_icon_grade.gameObject.SetActive(true);

				//comn에서도 초기화 한다. default값 체크를 위해
                gd.SetIconGrade(spr_icon_grade, item.friendData.Grade);

                if (item.friendData.Level > 0)
                {
                    UILabel lv_label = level.Find("txt_num").GetComponent<UILabel>();
                    lv_label.text = item.txt_level.text;
                    level.gameObject.SetActive(true);
                }
                else
                {
                    level.gameObject.SetActive(false);
                }
			}
			else
			{
				spr_icon.gameObject.SetActive( false );
                select.gameObject.SetActive(false);
                level.gameObject.SetActive(false);
                spr_icon_grade.gameObject.SetActive(false);
			}
        }

		//카운트 Chage.
		SetCountToTextNum();
    }
    #endregion cagegory.Select_Delete


	//전개 삭제한다.
	public void RemoveItem( FriendItem item )
	{
		// Removes the item and redraws every slot the same way RemoveGrade does. The item's
		// selection flag is not touched here; OnClickSlot clears it before calling.
		deckList.Remove( item );

		for( int i = 0; i < slotList.childCount; i++ )
		{
            Transform slot = slotList.GetChild(i);

            //기본세팅.
			//기본
			UISprite spr_icon = slot.Find( "spr_icon" ).GetComponent<UISprite>();
            UISprite spr_icon_grade = slot.Find("spr_icon_grade").GetComponent<UISprite>();
            Transform select = slot.Find("Select");
            Transform level = slot.Find("Level");

			if( i < deckList.Count )
			{
				// The parameter is reused as the loop variable once the removal has been done.
				item = deckList[ i ];

				//슬롯에 아이템을 셋팅한다.
				spr_icon.spriteName = item.spr_icon.spriteName;

				spr_icon.gameObject.SetActive( true );
                select.gameObject.SetActive(true);
                spr_icon_grade.gameObject.SetActive(true);
				//comn에서도 초기화 한다. default값 체크를 위해
                gd.SetIconGrade(spr_icon_grade, item.friendData.Grade);

                if (item.friendData.Level > 0)
                {
                    UILabel lv_label = level.Find("txt_num").GetComponent<UILabel>();
                    lv_label.text = item.txt_level.text;
                    level.gameObject.SetActive(true);
                }
                else
                {
                    level.gameObject.SetActive(false);
                }
            }
			else
			{
				spr_icon.gameObject.SetActive( false );
                select.gameObject.SetActive(false);
                level.gameObject.SetActive(false);
                spr_icon_grade.gameObject.SetActive(false);
			}
		}

		//카운트 Chage.
		SetCountToTextNum();
	}

	public void OnClickSlot( GameObject go )
	{
		// Slot objects are named "Slot_" plus their index, so "Slot_3" maps to deck index 3. Any
		// other name makes int.Parse throw, and indexes at or past the deck's end are ignored.
		string idx = go.name.Replace( "Slot_", string.Empty );
		int n = int.Parse( idx );
		if( n >= deckList.Count )
			return;

		//-------------------
		FriendItem item = deckList[n];
		item.friendData.IsSelected2 = false;
        item.Selected2(item.friendData.IsSelected2);
        //-------------------
		RemoveItem( item );
	}

    #region Category.Select_Button
    //전투 첫째줄 올셀렉트.
    public void OnClickGrade1All()
    {
        // Each grade button toggles. The first press adds all eligible items of that grade; the
        // next press removes every queued item of that grade, including ones that were added one
        // by one.
        if (grade1Selected)
        {
            grade1Selected = false;
            RemoveGrade(1);
        }
        else
        {
            grade1Selected = true;
            SelectItems(1);
        }
    }

    public void OnClickGrade2All()
    {
        if (grade2Selected)
        {
            grade2Selected = false;
            RemoveGrade(2);
        }
        else
        {
            grade2Selected = true;
            SelectItems(2);
        }
    }

    public void OnClickGrade3All()
    {
        if (grade3Selected)
        {
            grade3Selected = false;
            RemoveGrade(3);
        }
        else
        {
            grade3Selected = true;
            SelectItems(3);
        }
    }

    public void OnClickGrade4All()
    {
        if (grade4Selected)
        {
            grade4Selected = false;
            RemoveGrade(4);
        }
        else
        {
            grade4Selected = true;
            SelectItems(4);
        }
    }
    #endregion Category.Select_Button

    /// <summary>
    /// Walks the parent's list rows in order, looking only at the first pd.friendItemList.Count
    /// rows. It queues each row whose data has the requested grade, is not equipped (EquipedIdx
    /// -1), is not locked and is not already selected, and marks it selected. The scan stops at the
    /// first failed add, which happens once the deck reaches 100.
    /// </summary>
    void SelectItems(int grade)
    {
        int z = grade;
        Transform content = cParent.contents;
        for (int i = 0; i < content.childCount; i++)
        {
            Transform child = content.GetChild(i);

            if (i < pd.friendItemList.Count)
            {

                FriendItem cItem = child.GetComponent<FriendItem>();
                // The IsSelected2 test keeps items already in the deck from being added a second
                // time.
                if (cItem.friendData != null && cItem.friendData.EquipedIdx == -1 && !cItem.friendData.IsSelected2 && !cItem.friendData.IsLock && cItem.friendData.Grade == z)
                {
                    if (AddItem(cItem))
                    {
                        cItem.friendData.IsSelected2 = true;
                        cItem.Selected2(true);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
    }

	#region Messege.popup
	/// <summary>
	/// Does nothing on an empty deck. If any queued item is above grade 3, it opens PopHighGrade
	/// instead; that popup's Yes sends Disassemble to this object.
	/// </summary>
	public void OnClickDisassemble()
	{
		if( deckList.Count == 0 )
			return;
 
		if( CheckHighGrade() )
		{
            cPopHighGrade.Open(gameObject, GameType.E_PopupState.POP_FRIEND);

            return;
		}
            
		Disassemble();
	}

	bool CheckHighGrade()
	{
		//하나라도 3보다 큰게있으면 팝업.
		for( int i = 0; i < deckList.Count; i++ )
		{
			FriendItem item = deckList[ i ];
			if( item.friendData.Grade > 3 )
				return true;
		}

		return false;
	}
	#endregion


	#region Button.Disassemble
	/// <summary>
	/// Removes the FriendData of each queued item from the persisted friend list and empties the
	/// deck. Saving happens later, at the end of Disassemble.
	/// </summary>
	void RemoveDeckItem()
	{
		for( int i = 0; i < deckList.Count; i++ )
		{
            FriendData data = deckList[i].friendData;

            //배열에서 삭제
			pd.friendItemList.Remove( data );
        }

		//전개 배열삭제.
		deckList.Clear();
	}

	/// <summary>
	/// Reward totals filled by CaleMaterial and then read by Disassemble for crediting and for the
	/// result popup.
	/// </summary>
	int ether;
	int awStone;
	int ticket;
	int stone;
	int gold;
	int soul;
	/// <summary>
	/// For each queued item, reads the MaterialDB row at index 5 + grade - 1, so grade 1 uses row 5
	/// and grade 4 uses row 8. It rolls 0 to 99 once to pick exactly one reward from cumulative
	/// bands: ether, then AwStone, then ticket, and stone for anything above. Example: with
	/// EtherRate 20, AwStoneRate 30 and TicketRate 10, a roll of 15 gives ether, 35 gives AwStone,
	/// 55 gives ticket and 70 gives stone. Soul is added for every item from cParent.GetSellCost,
	/// whatever the roll.
	/// </summary>
	void CaleMaterial()
	{
		int grade = 0;
		ether = 0;
		awStone = 0;
		ticket = 0;
		stone = 0;
		gold = 0;
		soul = 0;

        for ( int i = 0; i < deckList.Count; i++ )
		{
			FriendData data = deckList[ i ].friendData;

			grade = data.Grade;

			//계산값.
			MaterialDB db = gd.materialDBList[ 5 + grade-1 ];
			int randRange = UnityEngine.Random.Range(0, 100);
			if( randRange < db.EtherRate )
			{
                // Amount ranges are stored as text in the form "min~max".
                string[] value = db.EtherNum.Split("~".ToCharArray());
                int start = int.Parse(value[0]);
                int end = int.Parse(value[1]);
                // Integer Random.Range excludes its upper bound, so end + 1 makes the maximum
                // reachable; "2~5" yields 2 to 5.
                ether += UnityEngine.Random.Range(start, end + 1);
            }
            else if (randRange < db.AwStoneRate + db.EtherRate)
            {
                string[] value = db.AwStoneNum.Split("~".ToCharArray());
                int start = int.Parse(value[0]);
                int end = int.Parse(value[1]);
                awStone += UnityEngine.Random.Range(start, end + 1);
            }
            else if (randRange < db.AwStoneRate + db.EtherRate + db.TicketRate)
            {
                string[] value = db.TicketNum.Split("~".ToCharArray());
                int start = int.Parse(value[0]);
                int end = int.Parse(value[1]);

                ticket += UnityEngine.Random.Range(start, end + 1);
            }
            else
            {
                string[] value = db.StoneNum.Split("~".ToCharArray());
                int start = int.Parse(value[0]);
                int end = int.Parse(value[1]);

                stone += UnityEngine.Random.Range(start, end + 1);
            }

            //soul값은 확률과 상관없이 등급에 따라 넣어줌
            soul += cParent.GetSellCost(data);
       }
   }

	/// <summary>
	/// Totals must be computed before RemoveDeckItem, because that call empties the deck
	/// CaleMaterial reads. After crediting, the top bar is refreshed, the items are removed, and
	/// the result popup is filled and shown before this popup closes. The sound plays and the
	/// friend list is saved last.
	/// </summary>
	public void Disassemble()
	{
		CaleMaterial();

		//셋팅.
		if( ether > 0 ) pd.AddEther( ether );
		if( awStone > 0 ) pd.AddAwStone( awStone );
		if( ticket > 0 ) pd.AddTicket( ticket );
		if( stone > 0 ) pd.AddStone( stone );
		if( soul > 0 ) pd.AddSoul( soul );

        cParent.main.SetTopData();

		RemoveDeckItem();

		// SetData runs before the popup is activated, so its rows are already toggled when its
		// OnEnable repositions the grid.
		cPopSellResult.SetData( ether, awStone, ticket, stone, gold, soul );
		cPopSellResult.gameObject.SetActive( true );

		// This triggers OnDisable, which keeps the parent's SELL_RESULT state; its ResetDeck has
		// nothing left to clear.
		gameObject.SetActive( false );

        if (snd_dissamble != null)
            NGUITools.PlaySound(snd_dissamble, pd.sfxVolume);

        pd.SaveFriendItem();

	}
	#endregion

    #region close.Check
    public void OnClickClose()
    {
        Close();
    }
    #endregion close.Check
}
