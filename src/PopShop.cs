/*
 * Runs the in-game shop. Each child of `contents` is a slot whose `ShopItem.type` indexes
 * `gd.newShopDBList`. That row gives the slot's name, cost, cost type, reward and store SKU.
 * `OnClickSlot` records the chosen slot in `curSlotIdx` and either starts a store purchase or
 * opens the confirm popup. The grant methods (`Supply`, `SupplyBox`, `SupplyPotion`,
 * `CallbackSupply`) later read that same field to charge and deliver. `Make` redraws every slot
 * label after tab changes and after each purchase.
 */
using UnityEngine;

public class PopShop : PopBase {
	public UIScrollView scrollView;
	public Transform contents;
    public UISprite [] spr_menuList;

    public PopBuyConfirm cPopConfirm;
	public PopEquipObtain cPopEquipObtain;
    public PopRandomBoxResult cPopRandomBoxResult;
    public PopShopMonth cPopShopMonth;
    public AudioClip snd_buy;
	public AudioClip snd_divine_buy;
    public AudioClip snd_slot;

    /// <summary>
    /// Singleton handles cached at construction: `gd` holds the shop tables, `pd` holds the
    /// player's balances and saved state.
    /// </summary>
    GameData gd = GameData.GetInstance();
    PersistData pd = PersistData.GetInstance();

	/// <summary>
	/// Reapplied in `OnEnable`, so the shop reopens on the last tab used.
	/// </summary>
	public GameType.E_ShopTab curTab	{ get; set; }
	/// <summary>
	/// Slot of the purchase in progress. Every grant and charge path reads it, so it must be set
	/// before `Supply`, `SupplyBox`, `SupplyPotion` or `OkObtainBox` runs.
	/// </summary>
	public GameType.E_ShopSlot curSlotIdx	{ get; set; }
    public bool autoOk { get; set; }

    /// <summary>
    /// Boxes still to open from the current `SupplyBox` request. `OkObtainBox` lowers it by one per
    /// call.
    /// </summary>
    private int boxTotalCount;

	void Awake() {
	}

	/// <summary>
	/// The tab is set before `Make` runs, and the tutorial step fires only when the dialog check
	/// fails and the buy tutorial is not yet cleared.
	/// </summary>
	void OnEnable() {
		SetTab (curTab);
		Make ();

        if (!main.CheckDialogSystem("상점") && !pd.speechClearList.ContainsKey("tutor_shop_buy_ok")) {
            main.tutorSystem.CheckEvent("tutor_shop_sel");
        }
	}

	/// <summary>
	/// Hides the child popups so none stays visible the next time the shop opens, then refreshes
	/// the top bar.
	/// </summary>
	void OnDisable() {
		cPopConfirm.gameObject.SetActive (false);
		cPopEquipObtain.gameObject.SetActive (false);
        cPopRandomBoxResult.gameObject.SetActive(false);
		main.SetTopData ();

		main.tutorSystem.CheckEvent("tutor_play_game", true);
	}

	public int GetCost ( GameType.E_ShopSlot sSlot ) {
		return ( int ) gd.newShopDBList [ ( int ) sSlot ].Cost;
	}

    /// <summary>
    /// Android and the editor read the `ShowCost` column; every other platform reads the iOS
    /// column.
    /// </summary>
    public string GetCostForCash(GameType.E_ShopSlot sSlot) {
        if (Application.platform == RuntimePlatform.Android || Application.isEditor) {
            return gd.newShopDBList[(int)sSlot].ShowCost;
        } else {
            return gd.newShopDBList[(int)sSlot].ShowCostIOS;
        }       
    }

    public string GetCostForCashOriginal(GameType.E_ShopSlot sSlot) {
        if (Application.platform == RuntimePlatform.Android || Application.isEditor) {
            return gd.newShopDBList[(int)sSlot].ShowCostOriginal;
        } else {
            return gd.newShopDBList[(int)sSlot].ShowCostOriginalIOS;
        }       
    }

    public string GetCostType(GameType.E_ShopSlot sSlot) {
		return gd.newShopDBList [ ( int ) sSlot ].CostType;
	}

	public string GetItemType ( GameType.E_ShopSlot sSlot ) {
 		return gd.newShopDBList [ ( int ) sSlot ].Itemid [ 0 ];       
	}

	public int GetItemCount ( GameType.E_ShopSlot sSlot ) {
		return gd.newShopDBList [ ( int ) sSlot ].Count [ 0 ];
	}

	/// <summary>
	/// Maps only stone, awstone and gold to icon names; any other cost type yields string.Empty.
	/// </summary>
	public string GetSpriteNameOfCostType (GameType.E_ShopSlot sSlot) {
		string str = string.Empty;

		switch (GetCostType (sSlot)) {
		case "stone":
            str = "jam_icon";
			break;
		case "awstone":
			str = "anotherstone";
			break;
		case "gold":
            str = "gold_icon";
			break;
		}

		return str;
	}

	bool IsCostTypeCash(GameType.E_ShopSlot sSlot) {
		return GetCostType(sSlot) == "cash";
	}

    public bool IsCostTypeAd(GameType.E_ShopSlot sSlot) {
        return GetCostType(sSlot) == "ad";
    }

    public bool IsTimeAmply(GameType.E_ShopSlot sSlot) {
        switch (sSlot) {
        case GameType.E_ShopSlot.ETC_TIME_AMPLI_1:
        case GameType.E_ShopSlot.ETC_TIME_AMPLI_2:
            return true;
        default:
            return false;
        }
    }

	public bool IsGold(GameType.E_ShopSlot sSlot) {
		switch (sSlot) {
		case GameType.E_ShopSlot.GOLD_0:
		case GameType.E_ShopSlot.GOLD_1:
		case GameType.E_ShopSlot.GOLD_2:
			return true;
		}

		return false;
	}

	public bool IsStone(GameType.E_ShopSlot sSlot) {
		switch (sSlot) {
		case GameType.E_ShopSlot.STONE_0:
		case GameType.E_ShopSlot.STONE_1:
		case GameType.E_ShopSlot.STONE_2:
		case GameType.E_ShopSlot.STONE_3:
			return true;
		}

		return false;
	}

	public bool IsAwstone(GameType.E_ShopSlot sSlot) {
		switch (sSlot) {
		case GameType.E_ShopSlot.AWSTONE_0:
		case GameType.E_ShopSlot.AWSTONE_1:
		case GameType.E_ShopSlot.AWSTONE_2:
			return true;
		}

		return false;
	}

	public bool IsBox(GameType.E_ShopSlot sSlot) {
		switch (sSlot) {
		case GameType.E_ShopSlot.BOX_2:
		case GameType.E_ShopSlot.BOX_3:
			return true;
		}

		return false;
	}

	/// <summary>
	/// Walks every child of `contents`, so each child needs a `ShopItem`, a `txt_name` label and,
	/// unless it is an ad slot, a `Cost/txt_num` label. Ad slots get no cost display. Cash slots
	/// show the store price string. Other slots show an icon plus the cost with group separators,
	/// for example 12500 becomes "12,500".
	/// </summary>
	public override void Make () {    
        for ( int i = 0; i < contents.childCount; ++i ) {
			Transform tr = contents.GetChild ( i );
			ShopItem shopCmpt = tr.GetComponent < ShopItem > ();
			GameType.E_ShopSlot type = shopCmpt.type;
            
            UILabel txtName = tr.Find ( "txt_name" ).GetComponent < UILabel > ();
            gd.SetLabelLanguage ( txtName , gd.newShopDBList[(int)type].Name );

			if ( IsCostTypeAd( type ) ) {
				// nothing
			} else {
                if ( !IsCostTypeCash ( type ) ) {
                    // The icon is optional: a slot without `Cost/spr_stone` or without a
                    // `UISprite` is left as is.
                    Transform trSpr = tr.Find ( "Cost/spr_stone" );

                    if (trSpr != null) {
                        UISprite spriteCmpt = trSpr.GetComponent<UISprite> ();

                        if (spriteCmpt != null) {
                            spriteCmpt.spriteName = GetSpriteNameOfCostType (type);
                        }
                    }
                }            

                UILabel txtCost = tr.Find("Cost/txt_num").GetComponent<UILabel>();
				LangMgr.Instance.SetUILabelFont (txtCost);
                if ( !IsCostTypeCash ( type ) ) {
                    txtCost.text = string.Format("{0:n0}", GetCost (type));
				} else {
					txtCost.text = GetCostForCash ( type );
                }
			}
            
            // Only gold, stone and awstone slots get the amount line, built from the localized
            // currency name and the row's first `Count`.
            if ( IsGold( type ) ) {
                UILabel txtGold = tr.Find ( "txt_desc2" ).GetComponent < UILabel > ();
                gd.SetStringLanguage ( txtGold , string.Format("{0} {1:n0}",gd.ChangeLanguage("@gold"),gd.newShopDBList[ ( int ) type ].Count [ 0 ]) );
            } else if ( IsStone( type ) ) {
                UILabel txtStone = tr.Find ( "txt_desc2" ).GetComponent < UILabel > ();
                gd.SetStringLanguage ( txtStone , string.Format("{0} {1:n0}",gd.ChangeLanguage("@stone"),gd.newShopDBList[ ( int ) type ].Count [ 0 ]) );
            } else if ( IsAwstone( type ) ) {
                UILabel txtAwstone = tr.Find ( "txt_desc2" ).GetComponent < UILabel > ();
                gd.SetStringLanguage ( txtAwstone , string.Format("{0} {1:n0}",gd.ChangeLanguage("@awstone"),gd.newShopDBList[ ( int ) type ].Count [ 0 ]) );
            }
		}
	}

	/// <summary>
	/// `curTab` indexes both `spr_menuList` and `tabIndexArray`, so both must follow the
	/// `E_ShopTab` order.
	/// </summary>
	public void SetTab(GameType.E_ShopTab tabIndex) {
		curTab = tabIndex;

		// 버튼 이미지 정리
		for ( int i = 0; i < spr_menuList.Length; i++ ) {
			spr_menuList [ i ].spriteName = "btn_grey";
		}

		spr_menuList [ (int)curTab ].spriteName = "btn_blue1";        

		// 스크롤 위치
		int [] tabIndexArray = new int[] {0, 2, 9, 12, 15};

		// The view is reset first so that the relative move starts from the origin. Shifting by
		// minus the target's x then brings that tab's first slot to the left edge.
		scrollView.ResetPosition ();

		if ( scrollView.panel != null ) {
			Transform target = contents.GetChild ( tabIndexArray [ (int)curTab ] );

			Vector3 offset = Vector3.zero;
			offset.x = -target.localPosition.x;

			scrollView.MoveRelative ( offset );
		}
	}

	public void OnClickTabBox() {
		SetTab(GameType.E_ShopTab.BOX);
		Make();
	}

	public void OnClickTabEtc() {
		SetTab(GameType.E_ShopTab.ETC);
		Make();
	}

	public void OnClickTabGold() {
		SetTab(GameType.E_ShopTab.GOLD);
		Make();
	}

	public void OnClickTabStone() {
		SetTab(GameType.E_ShopTab.STONE);
		Make();
	}

	public void OnClickTabAwstone() {
		SetTab(GameType.E_ShopTab.AWSTONE);
		Make();
	}

	/// <summary>
	/// Only stone, awstone and gold can be checked; any other cost type is logged and counts as not
	/// enough.
	/// </summary>
	bool IsEnoughMoney() {
		string costType = GetCostType(curSlotIdx);
		int cost = GetCost(curSlotIdx);

		if (costType == "stone") {
			return pd.stone >= cost;
		} else if (costType == "awstone") {
			return pd.awStone >= cost;
		} else if (costType == "gold") {
			return pd.gold >= cost;
		}

		PLogger.Log ("준비되지 않은 재화");
		return false;
	}

	/// <summary>
	/// `cost` is signed: purchases pass a negative value to charge and a positive one to grant.
	/// Unlisted types are ignored.
	/// </summary>
	public void AddMoney(string costType, int cost) {
		switch (costType) {
		case "stone":
			pd.AddStone(cost);
			break;
		case "awstone":
			pd.AddAwStone( cost );
			break;
		case "gold":
			pd.AddGold( cost );
			break;
		case "ether":
			pd.AddEther( cost );
			break;
		case "soul":
			pd.AddSoul( cost );
			break;
		case "ticket":
			pd.AddTicket( cost );
			break;
		}
	}

	void ShowNotEnoughMoneyMessage(string costType) {
		switch (costType) {
		case "stone":
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"), 1f, 0.0f);
			break;
		case "awstone":
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_AWSTONE"), 1f, 0.0f);
			break;
		case "gold":
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_GOLD"), 1f, 0.0f);
			break;
		}
	}

	public void SetCurSlotIndex(GameType.E_ShopSlot sSlot) {
		curSlotIdx = sSlot;
	}

    public void SetCurSlotIndex(string skuId) {
        curSlotIdx = GetSlotIndexBySkuId(skuId);
    }

    /// <summary>
    /// Returns the first row whose `ProductSKU` matches the given SKU. An unknown SKU falls back to
    /// `STONE_0`.
    /// </summary>
    public GameType.E_ShopSlot GetSlotIndexBySkuId(string skuId) {
        GameType.E_ShopSlot slot = GameType.E_ShopSlot.STONE_0;

        for (int i = 0; i < gd.newShopDBList.Count; ++i) {
            if (gd.newShopDBList[i].ProductSKU == skuId) {
                slot = (GameType.E_ShopSlot)i;
                break;
            }
        }

        return slot;
    }

	/// <summary>
	/// Entry point for a slot tap. It plays the slot sound and rejects `ETC_RICH` at once. Cash
	/// slots go either to the monthly popup or to the platform store. Other slots go through
	/// availability checks and then open `cPopConfirm`, which carries the flow on.
	/// </summary>
	public void OnClickSlot(GameType.E_ShopSlot sSlot) {
		SetCurSlotIndex ( sSlot );

		if ( snd_slot != null ) {
			NGUITools.PlaySound ( snd_slot , pd.sfxVolume );
		}

        if (curSlotIdx == GameType.E_ShopSlot.ETC_RICH) {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_UPDATING"), 1f, 0f);
            return;            
        }

		if ( IsCostTypeCash ( curSlotIdx ) ) {
            if ( curSlotIdx == GameType.E_ShopSlot.STONE_MONTHLY || curSlotIdx == GameType.E_ShopSlot.AWSTONE_MONTHLY ) {
                cPopShopMonth.gameObject.SetActive(true);                
            } else { 
                // In the editor, `PLogger.Instance._isPaymentIOS` picks which store path is tried.
                if (Application.platform == RuntimePlatform.Android || ( Application.isEditor && !PLogger.Instance._isPaymentIOS ) ) {
                    AndroidBilling.Instance.Show ( gd.newShopDBList[ (int)curSlotIdx ].ProductSKU );
                } else if ( Application.platform == RuntimePlatform.IPhonePlayer || ( Application.isEditor && PLogger.Instance._isPaymentIOS ) ) {
                    iOSBilling.buyItem ( gd.newShopDBList[ (int)curSlotIdx ].ProductSKU );
                }
            }                        
		} else {
			// Ad slots skip the balance check because `IsCostTypeAd` short-circuits the `||`.
			if(IsCostTypeAd(curSlotIdx) || IsEnoughMoney()) {
				if ( IsBox ( curSlotIdx ) ) {
                    // A box needs a free equipment slot, so a full inventory stops the purchase
                    // before the confirm popup opens.
                    if (pd.equipItemList.Count >= pd.openEquipInvenNum) {
						main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_EQUIP_INVEN"), 1f, 0f);
						return;
					}
                } else if (IsTimeAmply(curSlotIdx)) {
                    if (IsCostTypeAd(curSlotIdx)) {
                        // A time boost bought by ad is refused while a boost is still running at
                        // the level of `ETC_TIME_AMPLI_2`.
                        if (pd.timeAmpliRemain > 0 && pd.timeAmpliLevel == GetTimeAmpliLevel(GameType.E_ShopSlot.ETC_TIME_AMPLI_2)) {
                            main.cLineMsg.SetMsg(gd.GetTxt("TXT_TIMEAMPLI_X3"), 1f, 0f);
                            return;
                        }

                        if(!ADManager.Instance.IsAbleToShow()) {
                            main.cLineMsg.SetMsg(gd.GetTxt("TXT_DONT_READY"), 1.0f, 0.0f);
                            return;
                        }
                    }
                } else {
                    if (curSlotIdx == GameType.E_ShopSlot.ETC_RICH) {
                        // nothing
                    } else if (curSlotIdx == GameType.E_ShopSlot.ETC_POTION) {
                        // nothing
                    } else if (curSlotIdx == GameType.E_ShopSlot.ETC_AUTO_POTION) {
                        if (pd.autoPotion) {
                            main.cLineMsg.SetMsg(gd.GetTxt("TXT_OWN_MAX"), 1.0f, 0.0f);
                            return;
                        }
                    }                    
                }

                // Cleared before each confirm so that a new purchase never starts in auto mode.
                autoOk = false;
				cPopConfirm.Open();
			} else {
                ShowNotEnoughMoneyMessage(GetCostType(curSlotIdx));
			}
		}
	}

    /// <summary>
    /// Returns the integer in the second '='-separated piece of the row's `Ref`. A `Ref` with no
    /// '=' throws `IndexOutOfRangeException`, and a non-numeric piece throws `FormatException`.
    /// </summary>
    public int GetTimeAmpliLevel(GameType.E_ShopSlot sSlot) {
        string strOriginal = gd.newShopDBList[(int)sSlot].Ref;
        string[] strSplit = strOriginal.Split('=');

        return int.Parse(strSplit[1]);
    }

	/// <summary>
	/// Charges the slot's cost unless it is a cash or ad slot, then grants by slot kind. Monthly
	/// cash packs are reported to the server by command instead of being added locally.
	/// </summary>
	public void Supply() {
		if ( IsCostTypeCash ( curSlotIdx ) ) {
			// nothing
		} else if ( IsCostTypeAd ( curSlotIdx ) ) {
            // nothing
        } else {
			AddMoney ( GetCostType ( curSlotIdx ) , - GetCost ( curSlotIdx ) );
		}

        if (IsCostTypeCash(curSlotIdx)) {
            if (curSlotIdx == GameType.E_ShopSlot.STONE_MONTHLY) {
                ClientManager.Instance.SendCommand(pd.googleId, "PURCHASEDMAGICSTONE:month1");
            } else if(curSlotIdx == GameType.E_ShopSlot.AWSTONE_MONTHLY) {
                ClientManager.Instance.SendCommand(pd.googleId, "PURCHASEDMAGICSTONE:month2");
            } else {
                AddMoney(GetItemType(curSlotIdx), GetItemCount(curSlotIdx));
            }            
        } else if ( IsGold ( curSlotIdx ) ) {                
            AddMoney(GetItemType(curSlotIdx), GetItemCount(curSlotIdx));
        } else if ( curSlotIdx == GameType.E_ShopSlot.ETC_AUTO_POTION ) {
            pd.OpenAutoPotion();
        } else if ( IsTimeAmply ( curSlotIdx ) ) {
            int level = GetTimeAmpliLevel(curSlotIdx);
            
            // Buying the same level as the current boost passes true to `SetTimeAmpliRemain`; a
            // different level passes false. In both cases the duration comes from
            // `gameSpeedDBList` at the new level.
            if (level == pd.timeAmpliLevel) {
                pd.SetTimeAmpliLevel(level);
                pd.SetTimeAmpliRemain(gd.gameSpeedDBList[pd.timeAmpliLevel].Time, true);
            } else {
                pd.SetTimeAmpliLevel(level);
                pd.SetTimeAmpliRemain(gd.gameSpeedDBList[pd.timeAmpliLevel].Time, false);
            }
        } else if (curSlotIdx == GameType.E_ShopSlot.ETC_RICH) {
            pd.AddMagicKey(1);
        }

        RefreshInfo ();
    }

    /// <summary>
    /// Common ending for a purchase: plays the buy sound, shows the item name with the bought text,
    /// refreshes the top bar and redraws the slots.
    /// </summary>
    void RefreshInfo() {
        if (snd_buy != null) {
            NGUITools.PlaySound(snd_buy, pd.sfxVolume);
        }

        main.cLineMsg.SetMsg(gd.ChangeLanguage(gd.newShopDBList[(int)curSlotIdx].Name) + gd.GetTxt("TXT_SHOP_BUY"), 1f, 0f);

        main.SetTopData();
        Make ();
    }

	/// <summary>
	/// Stores how many boxes are owed and opens the first one at once.
	/// </summary>
	public void SupplyBox(int boxCount) {

        boxTotalCount = boxCount;

        OkObtainBox ();
	}

	/// <summary>
	/// The charge is the slot cost times `potionCount`. All `potionCount` potions are added.
	/// </summary>
	public void SupplyPotion (int potionCount) {
		int itemCount = GetItemCount (curSlotIdx);
		int cost = GetCost (curSlotIdx);

		int buyCount = potionCount / itemCount;
		int totalCost = cost * buyCount;

		AddMoney ( GetCostType ( curSlotIdx ) , - GetCost ( curSlotIdx ) * potionCount );

		pd.AddPotion(potionCount);

        RefreshInfo ();
	}

    /// <summary>
    /// Handles a single box per call and does nothing once `boxTotalCount` reaches zero. The
    /// inventory is checked before each box, and a full one clears `autoOk` and stops without
    /// charging. Each box is charged separately, and the equipment is saved right after the obtain
    /// popup opens.
    /// </summary>
    public void OkObtainBox() {
        if (boxTotalCount > 0) {
            if (pd.equipItemList.Count >= pd.openEquipInvenNum) {
				autoOk = false;
				main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_EQUIP_INVEN"), 1.0f, 0.0f);
				return;
			}

            AddMoney ( GetCostType ( curSlotIdx ) , - GetCost ( curSlotIdx ) );

            if (curSlotIdx == GameType.E_ShopSlot.BOX_3) {
                if (snd_divine_buy != null) {
                    NGUITools.PlaySound(snd_divine_buy, pd.sfxVolume);
                }
            } else {
                if (snd_buy != null) {
                    NGUITools.PlaySound(snd_buy, pd.sfxVolume);
                }
            }

            EquipData ed = MakeEquipmentFromShop();
            
            cPopEquipObtain.SetData(ed);
            cPopEquipObtain.Open (false);
			pd.SaveEquipItem ();

            boxTotalCount--;

            main.SetTopData();
		}
    }

	/// <summary>
	/// Before the `tutor_play_game` speech is cleared, `BOX_2` gives the fixed `TutorialLegendBox`
	/// level 1 reward. Every other case uses the row's `Rewardid1` at its `OptionLv`.
	/// </summary>
	EquipData MakeEquipmentFromShop() {
		EquipData ed = null;

		if (curSlotIdx == GameType.E_ShopSlot.BOX_2) {
			if (!pd.speechClearList.ContainsKey ("tutor_play_game")) {
				RwdDetail rd = RewardMgr.Instance.GetRewadDetail ("TutorialLegendBox", 1);
				ed = main.cPopEquip.ObtainEquipItem (rd.EquipIndex, 0, false);
			} else {
				RwdDetail rd = RewardMgr.Instance.GetRewadDetail (gd.newShopDBList [ (int)curSlotIdx ].Rewardid1, gd.newShopDBList [ (int)curSlotIdx ].OptionLv);
				ed = main.cPopEquip.ObtainEquipItem (rd.EquipIndex, 0, rd.EquipOptionIndex, rd.isEquipReforged);	
			}
		} else if (curSlotIdx == GameType.E_ShopSlot.BOX_3) {
			RwdDetail rd = RewardMgr.Instance.GetRewadDetail (gd.newShopDBList [ (int)curSlotIdx ].Rewardid1, gd.newShopDBList [ (int)curSlotIdx ].OptionLv);
			ed = main.cPopEquip.ObtainEquipItem (rd.EquipIndex, 0, rd.EquipOptionIndex, rd.isEquipReforged);
		} else {
			RwdDetail rd = RewardMgr.Instance.GetRewadDetail (gd.newShopDBList [ (int)curSlotIdx ].Rewardid1, gd.newShopDBList [ (int)curSlotIdx ].OptionLv);
			ed = main.cPopEquip.ObtainEquipItem (rd.EquipIndex, 0, rd.EquipOptionIndex, rd.isEquipReforged);
		}

		return ed;
	}

    /// <summary>
    /// Returns `Cost` of the first row matching the SKU, truncated to int, or 0 if none matches.
    /// </summary>
    int GetCashPrice(string SKU) {
        for(int i = 0; i < gd.newShopDBList.Count; i++) {
            if (gd.newShopDBList[i].ProductSKU == SKU) {
                return (int)gd.newShopDBList[i].Cost;
            }
        }

        return 0;
    }

    /// <summary>
    /// Store callback after a completed cash purchase: it selects the slot by SKU, grants it, then
    /// reports the SKU, transaction id and price to the server. The same price fills both price
    /// arguments.
    /// </summary>
    public void CallbackSupply(string SKU, string transactionIdentifier) {
        SetCurSlotIndex(SKU);
        Supply();

        int price = GetCashPrice(SKU);

        ClientManager.Instance.SendPurchase(PersistData.GetInstance().googleId, SKU, transactionIdentifier, price, price, "google");
    }
}
