/*
 * Collects equipment into a disassembly deck and turns it into materials. Items enter the deck
 * from the equip screen's selected item or through grade-wide toggles; each entry is flagged with
 * IsSelected2 and drawn into the next slot of slotList, and removals rebuild every slot from the
 * list. Disassembling rolls rewards per item, credits them to PersistData, removes the items from
 * PersistData's equipment list, opens PopDisassembleResult and saves. On disable the deck is
 * cleared, leftover items are unflagged and cParent.Make runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopDisassemble : PopSubBase 
{
	const int maxDeckCount = 50;

	public PopEquip cParent;

	public UILabel txt_num;
	public PopDisassembleResult cPopDisassembleResult;
	public PopHighGrade cPopHighGrade;
	public Transform slotList;

	public UILabel txt_ether;

    public AudioClip snd_dissamble;

	/// <summary>
	/// Grade toggle states; each toggle button alternates between adding and removing its grade.
	/// OnEnable resets all four to false.
	/// </summary>
	private bool normalSelected = false;
	private bool rareSelected = false;
	private bool legendSelected = false;
	private bool ancientSelected = false;

	/// <summary>
	/// Items chosen for disassembly, capped at maxDeckCount*2 (100); the list can hold more items
	/// than there are slots.
	/// </summary>
	List<EquipItem> deckList = new List<EquipItem>();

	/// <summary>
	/// Reward totals filled by CaleMaterial and read by Disassemble.
	/// </summary>
	int ether;
	int awStone;
	int ticket;
	int stone;
	int gold;

	PersistData pd = PersistData.GetInstance();
	GameData gd = GameData.GetInstance();
	
	void OnEnable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);

		cParent.curState = GameType.E_EquipState.DISASSEMBLE;

		normalSelected = false; 
		rareSelected = false;
		legendSelected = false;
		ancientSelected = false;

		cParent.Make();

		txt_num.text = deckList.Count.ToString();
	}

	void OnDisable()
	{
		// Skipped when the result popup has already taken over the state, because Disassemble
		// enables it before hiding this one.
		if(cParent.curState == GameType.E_EquipState.DISASSEMBLE)
		{
			cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
			cParent.curState = GameType.E_EquipState.MAIN;
		}

		cParent.DeSelectItem();
		
		// ResetDeck clears IsSelected2 on every deck item before Make runs.
		ResetDeck();
		cParent.Make();
	}

	void ResetDeck()
	{
		for(int i=0;i<deckList.Count;i++)
		{
			EquipItem mEquipItem = deckList[i];

			if(mEquipItem != null)
				mEquipItem.equipData.IsSelected2 = false;
		}

		deckList.Clear();
	}

	public void SetData(EquipData data)
	{
		// Clears every slot's icon, frame and level badge before the selected item is added.
		for(int i=0;i<slotList.childCount;i++)
		{
			Transform slot = slotList.GetChild(i);
			
			slot.Find("spr_icon").gameObject.SetActive(false);
			slot.Find("Select").gameObject.SetActive(false);
			slot.Find("Level").gameObject.SetActive(false);
		}

		if(AddItem(cParent.cSelectedItem) == true)
		{
			data.IsSelected2 = true;
			cParent.cSelectedItem.Selected2(true);
		}
	}

	public bool AddItem(EquipItem item)
	{
		bool bResult = false;
		
		// Entries past the slot count are still accepted but get no slot drawn; the count label is
		// refreshed even when the deck is full and the item is refused.
		if(deckList.Count < maxDeckCount*2)
		{
			deckList.Add(item);

			if(deckList.Count <= slotList.childCount)
			{
				Transform slot = slotList.GetChild(deckList.Count-1);
	
				UISprite spr_icon = slot.Find("spr_icon").GetComponent<UISprite>();
				spr_icon.spriteName = item.spr_icon.spriteName;
				spr_icon.gameObject.SetActive(true);

				Transform trSelect = slot.Find("Select");
				trSelect.gameObject.SetActive(true);

				// 강화단계 Set
				if(item.equipData.Level > 0)
				{
					slot.Find("Level").gameObject.SetActive(true);
					
					UILabel txt_level = slot.Find("Level/txt_num").GetComponent<UILabel>();
					txt_level.text = item.txt_level.text;
				}
			}

			bResult = true;
		}

		// num TEXT
		txt_num.text = deckList.Count+"/"+maxDeckCount*2;

		return bResult;
	}

	void RemoveGrade(int n)
	{
		int grade = n;
		bool isAncient = false;
		
		// 4 means the ancient grade and removes items with Grade 4; other values remove that exact
		// grade.
		if(n==4)
		{
			grade = 3;
			isAncient = true;
		}

		List<EquipItem> removeList = new List<EquipItem>();

		for(int i = 0; i < deckList.Count; i++)
		{
			EquipItem mEquipItem = deckList[i];

			if(isAncient == true)
			{
				if(mEquipItem.equipData.Grade == 4)
					removeList.Add(mEquipItem);
			}
			else
			{
				if(mEquipItem.equipData.Grade == grade)
				{
					if(grade == 3)
						removeList.Add(mEquipItem);
					else
						removeList.Add(mEquipItem);
				}
			}
		}

		// Matches are collected first and removed afterwards, so removals do not disturb the scan
		// over deckList.
		for(int i=0;i<removeList.Count;i++)
		{
			EquipItem mEquipItem = removeList[i];
			
			mEquipItem.equipData.IsSelected2 = false;
			mEquipItem.Selected2(false);
			
			deckList.Remove(mEquipItem);
		}

		removeList.Clear();

		// Redraws all slots from the shortened list, so the remaining items shift left and
		// trailing slots are hidden.
		for(int i=0;i<slotList.childCount;i++)
		{
			Transform slot = slotList.GetChild(i);
			
			UISprite spr_icon = slot.Find("spr_icon").GetComponent<UISprite>();
			Transform trSelect = slot.Find("Select");
			Transform trLevel = slot.Find("Level");

			if(i < deckList.Count)
			{
				EquipItem mEquipItem = deckList[i];

				spr_icon.spriteName = mEquipItem.spr_icon.spriteName;
				spr_icon.gameObject.SetActive(true);
				trSelect.gameObject.SetActive(true);

				// 강화단계 Set
				if(mEquipItem.equipData.Level > 0)
				{
					trLevel.gameObject.SetActive(true);
				}
				else
				{
					trLevel.gameObject.SetActive(false);
				}
			}
			else
			{
				spr_icon.gameObject.SetActive(false);
				trSelect.gameObject.SetActive(false);
				trLevel.gameObject.SetActive(false);
			}
		}

		// num TEXT
		txt_num.text = deckList.Count+"/"+maxDeckCount*2;
	}

	public void RemoveItem(EquipItem item)
	{
		// Remove takes the first matching entry; the loop below then redraws every slot from the
		// remaining list.
		deckList.Remove(item);
		
		for(int i=0;i<slotList.childCount;i++)
		{
			Transform slot = slotList.GetChild(i);
			
			UISprite spr_icon = slot.Find("spr_icon").GetComponent<UISprite>();
			Transform trSelect = slot.Find("Select");
			Transform trLevel = slot.Find("Level");

			if(i < deckList.Count)
			{
				item = deckList[i];

				spr_icon.spriteName = item.spr_icon.spriteName;
				spr_icon.gameObject.SetActive(true);
				trSelect.gameObject.SetActive(true);

				// 강화단계 Set
				if(item.equipData.Level > 0)
				{
					trLevel.gameObject.SetActive(true);
				}
				else
				{
					trLevel.gameObject.SetActive(false);
				}
			}
			else
			{
				spr_icon.gameObject.SetActive(false);
				trSelect.gameObject.SetActive(false);
				trLevel.gameObject.SetActive(false);
			}
		}
		
		// num TEXT
		txt_num.text = deckList.Count+"/"+maxDeckCount*2;
	}

	void RemoveDeckItem()
	{
		for(int i=0;i<deckList.Count;i++)
		{
			EquipData selectedData = deckList[i].equipData;
			
			pd.equipItemList.Remove(selectedData);
		}

		deckList.Clear();
	}

	public void OnClickSlot(GameObject go)
	{
		// Slot objects are named Slot_N, so Slot_3 maps to deck index 3; taps on empty slots are
		// ignored.
		string strTmp = go.name.Replace("Slot_",string.Empty);
		int n = int.Parse(strTmp);

		if(n >= deckList.Count)
			return;

		EquipItem mEquipItem = deckList[n];

		mEquipItem.equipData.IsSelected2 = false;
		mEquipItem.Selected2(mEquipItem.equipData.IsSelected2);

		RemoveItem(mEquipItem);
	}

	int GetRandomRange(string value)
	{
		string[] valueArray = value.Split("~".ToCharArray());

		int rmin = int.Parse(valueArray[0]);
		int rmax = int.Parse(valueArray[1]);

		// Parses a "min~max" string. Unity's integer Range excludes its upper bound, so the +1
		// makes max reachable: "3~5" yields 3, 4 or 5.
		return UnityEngine.Random.Range(rmin,rmax + 1);
	}

	void CaleMaterial()
	{
		ether = 0;
		awStone = 0;
		ticket = 0;
		stone = 0;
		gold = 0;

		for(int i=0;i<deckList.Count;i++)
		{
			EquipData data = deckList[i].equipData;

			// Material rows are indexed by grade minus one, so Grade 1 uses row 0.
			MaterialDB db = gd.materialDBList[data.Grade-1];

			// One roll picks a single main reward through cumulative rates: with EtherRate 30,
			// AwStoneRate 20 and TicketRate 10, rolls 0-29 give ether, 30-49 awStone, 50-59 ticket
			// and 60-99 stone.
			int rand = UnityEngine.Random.Range(0,100);

			if(rand < db.EtherRate)
				ether += GetRandomRange(db.EtherNum);
			else if(rand < (db.EtherRate+db.AwStoneRate))
				awStone += GetRandomRange(db.AwStoneNum);
			else if(rand < (db.EtherRate+db.AwStoneRate+db.TicketRate))
				ticket += GetRandomRange(db.TicketNum);
			else
				stone += GetRandomRange(db.StoneNum);

			// 보너스 Ether, 보석
			ether += GetRandomRange(db.BonusEther);
			stone += GetRandomRange(db.BonusStone);

			// 강화 에테르 
			int etherLv = 0; int goldLv = 0;

			// Sums the enhancement costs of every level the item reached, in its grade's column;
			// e.g. Level 2 adds rows 0 and 1.
			for(int j=0;j<data.Level;j++)
			{
				EquipEnhanceCostDB cost = gd.equipEnhanceCostDBList[j];
				etherLv += cost.Ether[data.Grade-1];
				goldLv += cost.Gold[data.Grade-1];
			}

			// Returns a share of that spend: each sum is multiplied by global entry 34 and divided
			// by 100, so 200 ether with a value of 50 gives 100.
			ether += etherLv*(int)gd.globalDBList[34]/100;
			gold += goldLv*(int)gd.globalDBList[34]/100;
		}
	}

	public void OnClickNormalAll()
	{
		if(normalSelected == true)
		{
			normalSelected = false;
			RemoveGrade(1);
		}
		else
		{
			normalSelected = true;
			SelectItems(1);
		}
	}

	public void OnClickRareAll()
	{
		if(rareSelected == true)
		{
			rareSelected = false;
			RemoveGrade(2);
		}
		else
		{
			rareSelected = true;
			SelectItems(2);
		}
	}

	public void OnClickLegendAll()
	{
		if(legendSelected == true)
		{
			legendSelected = false;
			RemoveGrade(3);
		}
		else
		{
			legendSelected = true;
			SelectItems(3);
		}
	}

	public void OnClickAncientAll()
	{
		if(ancientSelected == true)
		{
			ancientSelected = false;
			RemoveGrade(4);
		}
		else
		{
			ancientSelected = true;
			SelectItems(4);
		}
	}

	void SelectItems(int grade)
	{
		Transform tr_items = cParent.contents;

		// Only children with an index below pd.equipItemList.Count are examined; an item qualifies
		// if it is unequipped (EquipedIdx -1), not already in the deck and of the requested grade.
		for(int i=0;i<tr_items.childCount;i++)
		{
			Transform slot = tr_items.GetChild(i);
			
			if(i < pd.equipItemList.Count)
			{
				EquipItem mEquipItem = slot.GetComponent<EquipItem>();

				if(mEquipItem.equipData != null)
				{
					if(mEquipItem.equipData.EquipedIdx == -1 && 
				   	   mEquipItem.equipData.IsSelected2 == false &&
				       mEquipItem.equipData.Grade == grade)
					{
						if(AddItem(mEquipItem) == true)
						{
							mEquipItem.equipData.IsSelected2 = true;
							mEquipItem.Selected2(true);
						}
						else
						{
							// Stops at the first refusal, since a full deck accepts nothing more.
							break;
						}
					}
				}
			}
		}
	}

	public void OnClickDisassemble() 
	{
		if(deckList.Count == 0)
			return;

		// Any item of Grade 3 or above goes through the PopHighGrade confirmation instead of being
		// disassembled here.
		if(CheckHighGrade() == true)
		{
			cPopHighGrade.Open(gameObject,GameType.E_PopupState.POP_EQUIP);
			return;
		}
		
		Disassemble();
	}

	public void Disassemble()
	{
		// Rewards are rolled and credited before the items leave the equipment list; SaveEquipItem
		// at the end persists the removal.
		CaleMaterial();
		
		if(ether > 0)
			pd.AddEther(ether);
		
		if(awStone > 0)
			pd.AddAwStone(awStone);
		if(ticket > 0)
			pd.AddTicket(ticket);
		if(stone > 0)
			pd.AddStone(stone);
		if(gold > 0)
			pd.AddGold(gold);

		cParent.main.SetTopData();

		RemoveDeckItem();

		cPopDisassembleResult.SetData(ether,awStone,ticket,stone,gold);
		cPopDisassembleResult.gameObject.SetActive(true);
		gameObject.SetActive(false);

        if (snd_dissamble != null)
            NGUITools.PlaySound(snd_dissamble, pd.sfxVolume);

		pd.SaveEquipItem();
	}

	bool CheckHighGrade()
	{
		for(int i = 0; i < deckList.Count; i++)
		{
			EquipItem mEquipItem = deckList[i];
				
			if(mEquipItem.equipData.Grade >= 3)
				return true;
		}

		return false;
	}

	public void OnClickClose()
	{
		Close();
	}
}
