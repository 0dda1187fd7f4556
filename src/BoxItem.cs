/*
 * Shows one reward box slot and opens it when clicked. While a box is unopened the slot shows its
 * box sprite. Once it is opened the slot shows what it gave: a currency count, an equipment icon,
 * or nothing for a friend reward. OpenBox is what grants the reward: it adds the money or obtains
 * the equipment, marks the box opened, redraws the slot, removes the box from the saved box list
 * and asks the parent popup to refresh its totals and top bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxItem : MonoBehaviour 
{
	public PopBox cParent;

	public GameObject box;
	public UISprite spr_box;
	public UILabel txt_grade;
	public UISprite spr_lock;

	public GameObject equip;
	
	public GameObject gold;
	public GameObject stone;
	public GameObject posion;
	public GameObject ticket;
	public GameObject key;
	public GameObject ether;
	public GameObject awstone;

	public UILabel txt_key_num;
	public UILabel txt_gold;
	public UILabel txt_stone;
	public UILabel txt_posion;
	public UILabel txt_ticket;
	public UILabel txt_key;
	public UILabel txt_ether;
	public UILabel txt_awstone;

	PersistData pd = PersistData.GetInstance();
	GameData gd = GameData.GetInstance();

	private BoxData m_BoxData;
	public BoxData boxData
	{
		get { return m_BoxData; }
		set{ m_BoxData = value; }
	}

	/// <summary>
	/// A locked slot holds no usable box; clicking it asks the parent to extend slots instead of
	/// opening anything.
	/// </summary>
	bool isLock = false;

	private void Init()
	{
		box.SetActive(false);
		equip.SetActive(false);
		gold.SetActive(false);
		stone.SetActive(false);
		posion.SetActive(false);
		ticket.SetActive(false);
		key.SetActive(false);
		ether.SetActive(false);
		awstone.SetActive(false);
	}

	public void SetLock()
	{
		isLock = true;
		spr_lock.gameObject.SetActive(isLock);
	}

	public void SetUnLock()
	{
		isLock = false;
		spr_lock.gameObject.SetActive(false);
	}

	/// <summary>
	/// Rebuilds the slot from boxData, starting from a state with every reward group hidden. A null
	/// boxData leaves the slot empty.
	/// </summary>
	private void SetUIData()
	{
		Init();
	
		if(boxData != null)
		{
			if(boxData.isOpened)
			{
				// The detail fields are checked in a fixed order (money type, then equipment
				// index, then friend index), so only the first non-empty field is shown. A money
				// type not listed in the switch shows nothing.
				if(boxData.Detail.moneyType != string.Empty)
				{
					switch(boxData.Detail.moneyType)
					{
					case "gold" : SetGold(boxData.Detail.moneyCount); break;
					case "stone": SetStone(boxData.Detail.moneyCount); break;
					case "awstone": SetAwstone(boxData.Detail.moneyCount); break;
					case "posion": SetPosion(boxData.Detail.moneyCount); break;
					case "ticket": SetTicket(boxData.Detail.moneyCount); break;
					case "key": SetKey(boxData.Detail.moneyCount); break;
					case "ether": SetEther(boxData.Detail.moneyCount); break;
					}
				}
				else if(boxData.Detail.EquipIndex != string.Empty)
				{
					SetEquip(boxData.Data);
				}
				else if(boxData.Detail.FriendIndex != string.Empty)
				{
					Debug.Log("not yet implemented");
				}
			}
			else
			{
                // An unopened box hides the key count holder and shows only the box sprite chosen
                // for its reward id.
                txt_key_num.transform.parent.gameObject.SetActive(false);
                SetGrade();
			}
		}
	}

	/// <summary>
	/// SetData always ends unlocked, so a slot that must appear locked needs SetLock called after
	/// this.
	/// </summary>
	public void SetData(BoxData data)
	{
		boxData = data;
		SetUIData();
		SetUnLock();
	}

	void SetGrade()
	{
		spr_box.spriteName = RewardMgr.Instance.GetUIBoxSpriteName(boxData.Detail.rewardID);
		box.SetActive(true);
		// The grade label is cleared here and is not filled anywhere in this class.
		txt_grade.text = string.Empty;
	}

	/// <summary>
	/// The icon, grade sprite and limit holder are found by child name under the equip group, so
	/// those child names must exist in the prefab.
	/// </summary>
	public void SetEquip(EquipData eData)
	{
		UISprite icon_bg = equip.transform.Find("spr_icon").GetComponent<UISprite>();
		icon_bg.spriteName = eData.EquipId;

		UISprite grade = equip.transform.Find("spr_grade").GetComponent<UISprite>();
        gd.SetUIIconGrade(grade, eData);
		
		Transform limit = equip.transform.Find("Limit");
        cParent.main.cPopEquip.SetLimit(limit, eData);

		equip.SetActive(true);
	}

	public void SetGold(int n)
	{
		txt_gold.text = n.ToString();
		gold.SetActive(true);
	}

	public void SetStone(int n)
	{
		txt_stone.text = n.ToString();
		stone.SetActive(true);
	}

	public void SetPosion(int n)
	{
		txt_posion.text = n.ToString();
		posion.SetActive(true);
	}

	public void SetTicket(int n)
	{
		txt_ticket.text = n.ToString();
		ticket.SetActive(true);
	}
	
	public void SetKey(int n)
	{
		txt_key.text = n.ToString();
		key.SetActive(true);
	}

	public void SetEther(int n)
	{
		txt_ether.text = n.ToString();
		ether.SetActive(true);
	}

	public void SetAwstone(int n)
	{		
		txt_awstone.text = n.ToString();
		awstone.SetActive(true);
	}

	/// <summary>
	/// Clicks do nothing while the parent is opening every box. A locked slot opens the slot
	/// extension, an unopened box is opened, and an opened box shows its info popup only when it
	/// held equipment.
	/// </summary>
	void OnClick()
	{
		if(cParent.isAllOpening)
		{
			return;
		}
		
		if(isLock)
		{
			cParent.OpenExtendSlot();
		}
		else
		{
			if(boxData != null)
			{
				if(!boxData.isOpened)
				{
					OpenBox();
				}
				else 
				{					
					if(boxData.Detail.EquipIndex != string.Empty)
					{
						if(cParent.snd_slot_equip != null)
						{
							NGUITools.PlaySound(cParent.snd_slot_equip, pd.sfxVolume);
						}
						cParent.cPopBoxInfo.Open(boxData.Data);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false without changing anything when the key check or the inventory check fails, and
	/// stops any open-all run in the parent. Pass onEffect as false to skip the open sound and
	/// effect.
	/// </summary>
	public bool OpenBox(bool onEffect = true)
	{
        int keyNeed = 0;
        // keyNeed is 0, so this branch runs only when pd.key is negative.
        if (pd.key < keyNeed)
		{
			cParent.popLackKey.SetActive (true);
			cParent.StopOpenAll();
			return false;
		}

		// The inventory check runs for every box, even one that yields only money. For example,
		// with openEquipInvenNum at 50 and 50 items held, the open is refused.
		if(pd.equipItemList.Count >= pd.openEquipInvenNum)
		{	
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_EQUIP_INVEN"), 1.0f, 0.0f);
			cParent.StopOpenAll();
			return false;
		}

        cParent.SetKey();

		if(boxData.Detail.moneyType != string.Empty)
		{			
			pd.AddMoney(boxData.Detail.moneyType, boxData.Detail.moneyCount);
		}
		else if(boxData.Detail.EquipIndex != string.Empty)
		{
			boxData.Data = cParent.main.cPopEquip.ObtainEquipItem(boxData.Detail.EquipIndex, 0, 
			                                                      boxData.Detail.EquipOptionIndex,
			                                                      boxData.Detail.isEquipReforged);
			pd.SaveEquipItem();
		}
		else if(boxData.Detail.FriendIndex != string.Empty)
		{
			Debug.Log("not yet implemented");
		}

		// The box is marked opened before SetUIData so that the redraw shows the reward instead of
		// the box sprite.
		boxData.isOpened = true;
		SetUIData();
		
		if(onEffect)
		{
           
            if(cParent.snd_open != null)
            {
                NGUITools.PlaySound(cParent.snd_open, pd.sfxVolume);
            }

            cParent.OpenEffect(transform);
          
		}

		// The opened box is dropped from the saved list and saved right away; the parent totals
		// and the main top bar are refreshed afterward.
		pd.obtainedBoxList.Remove(boxData);
		pd.SaveBoxItem();
        cParent.SetTotal();
        cParent.main.SetTopData();
		cParent.main.SetTicketNum();

		return true;
	}
}
