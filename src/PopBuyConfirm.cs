/*
 * Confirms a shop purchase for the slot selected in the owning PopShop. Open resets every panel
 * and both quantity counters to 1, then shows the one panel matching the slot type, checked in
 * order: gold, auto potion, potion, box, time amplifier. Potions and boxes keep a purchase
 * quantity that the add, max and reset buttons change and clamp to what the player's balance can
 * pay, redrawing the price after each change. Confirming passes that quantity, or an ad or plain
 * supply call, back to PopShop. While enabled, the main scene is flagged as showing a sub-popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopBuyConfirm : PopSubBase 
{
	public PopShop cParent;

	public GameObject box;
	public UILabel txt_box_num;
	public UILabel txt_box_cost;
	public GameObject[] obj_boxIcon;
	public UISprite spr_box_cost;

	public GameObject posion;
	public UILabel txt_posion_num;
	public UILabel txt_posion_cost;

	public GameObject gold;

	public GameObject key;
	public GameObject key1;
	public GameObject key2;
    
    public GameObject goblin;

	public GameObject ampli;

	public GameObject autoPosion;

	public GameObject btnYes;
	public GameObject btnNo;

	GameData gd = GameData.GetInstance();
	PersistData pd = PersistData.GetInstance();

	int multi_cost; // 곱해지는 비용 (보석, 골드, 어웨이확석)
	int multi_num; // 곱해지는 수량 (정수 , 사탕)

	/// <summary>
	/// Potion quantity in items, not bundles; used only for ETC_POTION.
	/// </summary>
	int totalCount;
	/// <summary>
	/// Number of boxes to buy; used only for box slots.
	/// </summary>
	int boxTotalCount;
	
	static Dictionary<string,int> fo;

	void OnEnable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
	}

	void OnDisable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
	}

	void Init()
	{
		box.SetActive(false);
		posion.SetActive(false);
		gold.SetActive(false);

		key.SetActive(false);
		key1.SetActive(false);
		key2.SetActive(false);
        
        goblin.SetActive(false);

		ampli.SetActive(false);

		autoPosion.SetActive(false);

		totalCount = 1;
		boxTotalCount = 1;
	}

	public void Open()
	{
		// Init must run first so panels from a previous opening are hidden and the counts start at
		// 1.
		Init();

		if(cParent.IsGold(cParent.curSlotIdx) == true)
		{
			gold.SetActive(true);
			UILabel lb_gold = gold.transform.Find("Num/txt_num").GetComponent<UILabel>(); 
			// Shows the first Count entry of the slot's shop row with group separators, e.g. 1500
			// as 1,500.
			lb_gold.text = string.Format("{0:n0}",gd.newShopDBList[(int)cParent.curSlotIdx].Count[0]);

			UISprite spr_gold = gold.transform.Find("Cost/spr_icon").GetComponent<UISprite>(); 
			spr_gold.spriteName = cParent.GetSpriteNameOfCostType(cParent.curSlotIdx);

			UILabel lb_cost = gold.transform.Find("Cost/txt_num").GetComponent<UILabel>(); 
			lb_cost.text = string.Format("{0:n0}",cParent.GetCost(cParent.curSlotIdx));
		}
		else if(cParent.curSlotIdx == GameType.E_ShopSlot.ETC_AUTO_POTION)
		{
			autoPosion.SetActive(true);

			UISprite spr_type = autoPosion.transform.Find("Cost/spr_icon").GetComponent<UISprite>(); 
			spr_type.spriteName = cParent.GetSpriteNameOfCostType(cParent.curSlotIdx);

			UILabel lb_cost = autoPosion.transform.Find("Cost/txt_num").GetComponent<UILabel>(); 
			lb_cost.text = string.Format("{0:n0}",cParent.GetCost(cParent.curSlotIdx));
		}
		else if(cParent.curSlotIdx == GameType.E_ShopSlot.ETC_POTION)
		{
			posion.SetActive(true);

			// type,번들, cost를 이용하여 구매가격 생성 
			SetUIETC_Potion();
		}
		else if(cParent.IsBox(cParent.curSlotIdx))
		{
			box.SetActive(true);

			// type,번들, cost를 이용하여 구매가격 생성 
			SetUIBox();
		}
		else if(cParent.IsTimeAmply(cParent.curSlotIdx))
		{
			ampli.SetActive(true);

			SetUITimeAmpli();
		}
		else if(cParent.curSlotIdx == GameType.E_ShopSlot.ETC_RICH)
		{
		}

		btnYes.SetActive(true);
		btnNo.SetActive(true);
        
		gameObject.SetActive(true);
	}

	void SetUIETC_Potion()
	{
		int itemCount = cParent.GetItemCount(cParent.curSlotIdx);
		int cost = cParent.GetCost(cParent.curSlotIdx);

		// Price is charged per bundle: with itemCount 10, cost 50 and totalCount 30, multi is 3
		// and value 150. Counts that are not a multiple of itemCount are rounded up to a whole
		// bundle in price, and itemCount 0 throws.
		int multi = (totalCount + itemCount - 1) / itemCount;
		
		int value = cost*multi;

		txt_posion_num.text = totalCount.ToString();
		txt_posion_cost.text = value.ToString();

		UISprite spr_type = autoPosion.transform.Find("Cost/spr_icon").GetComponent<UISprite>(); 
		spr_type.spriteName = cParent.GetSpriteNameOfCostType(cParent.curSlotIdx);
	}

	void SetUIBox()
	{
		int cost = cParent.GetCost(cParent.curSlotIdx);

		// Boxes are priced per unit, e.g. 3 boxes at 100 cost 300.
		int value = boxTotalCount*cost;

		txt_box_num.text = boxTotalCount.ToString();
		txt_box_cost.text = value.ToString();

		UISprite spr_type = box.transform.Find("Cost/spr_icon").GetComponent<UISprite>(); 
		spr_type.spriteName = cParent.GetSpriteNameOfCostType(cParent.curSlotIdx);

		// The first box icon is used only for the slot whose enum value is 0; every other box slot
		// uses the second.
		if((int)cParent.curSlotIdx == 0)
		{
			obj_boxIcon[0].SetActive(true);
			obj_boxIcon[1].SetActive(false);
		}
		else
		{
			obj_boxIcon[0].SetActive(false);
			obj_boxIcon[1].SetActive(true);
		}
	}

	int GetTimeAmpliKey(GameType.E_ShopSlot sSlot)
	{
		string strTmp = gd.newShopDBList[(int)sSlot].Ref;

		string[] strArray = strTmp.Split('=');

		return int.Parse(strArray[1]);
	}

	void SetUITimeAmpli()
	{
		// The amplifier level selects the gameSpeedDBList row whose speed and time are shown
		// below.
		int pages = cParent.GetTimeAmpliLevel(cParent.curSlotIdx);

		GameSpeedDB db = gd.gameSpeedDBList[pages];

		UISprite spr_cost = ampli.transform.Find("Cost/spr_icon").GetComponent<UISprite>();
		UILabel lb_cost = ampli.transform.Find("Cost/txt_num").GetComponent<UILabel>();
		UISprite spr_cost1 = ampli.transform.Find("Cost/spr_ad").GetComponent<UISprite>();
        UILabel lb_cost1 = ampli.transform.Find("Cost/txt_ad").GetComponent<UILabel>();

		// Both cost displays are hidden first so that only the ad pair or the currency pair is
		// left visible.
		spr_cost.gameObject.SetActive(false);
		lb_cost.gameObject.SetActive(false);
		spr_cost1.gameObject.SetActive(false);
		lb_cost1.gameObject.SetActive(false);

		if(cParent.IsCostTypeAd(cParent.curSlotIdx) == true)
		{
			spr_cost1.gameObject.SetActive(true);
			lb_cost1.gameObject.SetActive(true);
		}
		else
		{
			spr_cost.gameObject.SetActive(true);
			lb_cost.gameObject.SetActive(true);

			spr_cost.spriteName = cParent.GetSpriteNameOfCostType(cParent.curSlotIdx);

			lb_cost.text = string.Format("{0:n0}",cParent.GetCost(cParent.curSlotIdx));
		}

		UILabel txt_speed = ampli.transform.Find("Desc/Speed/txt_num").GetComponent<UILabel>();
		txt_speed.text = db.Speed.ToString();

		UILabel txt_time = ampli.transform.Find("Desc/Time/txt_num").GetComponent<UILabel>();
		txt_time.text = db.Time.ToString();
	}

	public void OnClickReset()
	{
		// During the tutorial the quantity is locked and the TXT_BUY_SEL_YES line message is shown
		// instead.
		if(gd.isTutor == true)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_BUY_SEL_YES"),1F,0);
			return;
		}

		if(cParent.curSlotIdx == GameType.E_ShopSlot.ETC_POTION)
		{
			totalCount = 1;
			SetUIETC_Potion();
		}
		else if(cParent.IsBox(cParent.curSlotIdx) == true)
		{
			boxTotalCount = 1;
			SetUIBox();
		}
	}

	/// <summary>
	/// Returns the player's balance in the slot's cost currency; cost types not matched below give
	/// 0.
	/// </summary>
	int GetOwnMoney(GameType.E_ShopSlot sSlot)
	{
		int value = 0;

		switch(gd.newShopDBList[(int)sSlot].CostType)
		{
		case "gold":
			value = pd.gold;
			break;
		case "stone":
			value = pd.stone;
			break;
		case "awstone":
			value = pd.awStone;
			break;
		}

		return value;
	}

	public void OnClickAdd(GameObject go)
	{
		if(gd.isTutor == true)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_BUY_SEL_YES"),1F,0);
			return;
		}

		// Button names carry the action: Btn_Max selects the maximum, and any other suffix, such
		// as Btn_10, is parsed as an amount to add.
		string strValue = go.name.Replace("Btn_",string.Empty);
		
		if(strValue == "Max")
		{
			if(cParent.curSlotIdx == GameType.E_ShopSlot.ETC_POTION)
			{
				int itemCount = cParent.GetItemCount(cParent.curSlotIdx);
				int cost = cParent.GetCost(cParent.curSlotIdx);

				// Whole bundles affordable times bundle size: with 520 owned, cost 50 and bundles
				// of 10, multi is 10 and the count becomes 100. Funds below one bundle give 0.
				int multi = GetOwnMoney(cParent.curSlotIdx)/cost;
				
				int value = multi*itemCount;

				totalCount = value;
				SetUIETC_Potion();
			}
			else if(cParent.IsBox(cParent.curSlotIdx) == true)
			{
				int cost = cParent.GetCost(cParent.curSlotIdx);

				// Affordable boxes by integer division, e.g. 250 owned at cost 100 gives 2.
				boxTotalCount = GetOwnMoney(cParent.curSlotIdx)/cost;
				SetUIBox();
			}
		}
		else
		{
			int addValue = int.Parse(strValue);

			if(cParent.curSlotIdx == GameType.E_ShopSlot.ETC_POTION)
			{
				totalCount += addValue;

				int itemCount = cParent.GetItemCount(cParent.curSlotIdx);
				int cost = cParent.GetCost(cParent.curSlotIdx);
				
				int multi = GetOwnMoney(cParent.curSlotIdx)/cost;
				
				int value = multi*itemCount;

				// Adding never lets the count exceed what the balance can pay, so adding 10 to 95
				// with a cap of 100 stops at 100.
				if(totalCount > value)
					totalCount = value;
				
				SetUIETC_Potion();
			}
			else if(cParent.IsBox(cParent.curSlotIdx) == true)
			{
				boxTotalCount += addValue;

				int cost = cParent.GetCost(cParent.curSlotIdx);

				int value = GetOwnMoney(cParent.curSlotIdx)/cost;

				// Same affordability cap for boxes.
				if(boxTotalCount > value)
					boxTotalCount = value;

				SetUIBox();
			}
		}
	}

	public void OnClickYes()
	{
		if(cParent.IsBox(cParent.curSlotIdx) == true)
		{
			// Box purchases also report the click to the tutorial system before supplying.
			cParent.main.tutorSystem.ClickEvent();
			cParent.SupplyBox(boxTotalCount);
		}
		else if(cParent.curSlotIdx == GameType.E_ShopSlot.ETC_POTION)
		{
			cParent.SupplyPotion(totalCount);
		}
		else if(cParent.IsCostTypeAd(cParent.curSlotIdx) == true)
		{
			// For ad-priced slots, cParent.Supply is handed to ADManager.Instance.Show as a
			// delegate instead of being called here; the popup still closes right away.
			ADManager.Instance.Show(cParent.Supply, null);
		}
		else
		{
			cParent.Supply();
		}

		Close();
	}

	public void OnClickNo()
	{
		// Cancel is blocked during the tutorial, unlike Yes, which has no tutorial check.
		if(gd.isTutor == true)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_BUY_SEL_YES"),1F,0);
			return;
		}
		
		Close();
	}

	public void OnClickOk()
	{
		Close();
	}
}
