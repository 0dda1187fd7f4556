using System;
using System.Linq;
using Together;
using UnityEngine;
using UnityStandIn;
using Xunit;

// The shop (in-game currency, ad-priced and cash rows) from MainScene, as a player past the first run and its tutorials.
public class ShopTests : GameTests
{
	// Play.PastTutorials, the shop's first-visit dialog seen unless asked.
	internal static Play Main(bool shopSeen = true)
	{
		Play p = Play.PastTutorials(shopSeen ? new[] { "상점" } : new string[0]);
		// isTutor is false here, so no tutorial step takes the taps.
		Assert.False(gd.isTutor);
		return p;
	}

	// The text of the first label that `show NAME` prints.
	static string Text(Play p, string name)
	{
		string line = p.Do("show " + name).Split('\n').First(l => l.Contains(": "));
		return line.Substring(line.IndexOf(": ") + 2).TrimEnd('\r');
	}

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// The popup is read from MainScene's cPopShop field.
	/// </summary>
	static PopShop Shop { get { return GameObject.Find("MainScene").GetComponent<MainScene>().cPopShop; } }

	[Fact]
	public void ShopSellsGoldPotionsTheAutoPotionAndTheTimeAmplifierForCurrency()
	{
		using (Play p = Main(false))
		{
			// OnClickKey opens the shop on the ETC tab; with Main(false) the first-visit dialog
			// shows and must be dismissed first.
			p.Do("tap MainScene OnClickKey", "wait 2");
			Assert.Equal(GameType.E_ShopTab.ETC, Shop.curTab);
			Assert.Equal("This is the shop.", Text(p, "dialogSystem/txt_dialog"));
			p.Do("tap dialogSystem OnClickOk", "wait 0.5");
			Assert.False(Shown("dialogSystem"));

			// GOLD_2 trades 100 stones for 13,000 gold, so gold goes from 1000 to 14000 and stones
			// from 500 to 400.
			p.Do("tap PopShop OnClickTabGold", "tap PopShop/contents/GOLD_2");
			Assert.Equal("13,000", Text(p, "cPopConfirm/gold/Num/txt_num"));
			Assert.Equal("100", Text(p, "cPopConfirm/gold/Cost/txt_num"));
			p.Do("tap cPopConfirm OnClickYes");
			Assert.False(Shown("cPopConfirm"));
			Assert.Equal("골드 상자 bought", Text(p, "cLineMsg"));
			Assert.Equal("14,000", Text(p, "MainScene/txt_gold"));
			Assert.Equal("400", Text(p, "MainScene/txt_stone"));

			// Btn_Max sets the count to what the gold pays for: 14000 at 100 each buys 140, which
			// gives 145 potions and 0 gold.
			p.Do("tap PopShop OnClickTabEtc", "tap PopShop/contents/ETC_POTION", "tap cPopConfirm/posion/Btn_Max OnClickAdd");
			Assert.Equal("140", Text(p, "cPopConfirm/txt_posion_num"));
			Assert.Equal("14000", Text(p, "cPopConfirm/txt_posion_cost"));
			p.Do("tap cPopConfirm OnClickYes");
			Assert.Equal(145, pd.potion);
			Assert.Equal(0, pd.gold);

			p.Do("tap PopShop/contents/ETC_AUTO_POTION", "tap cPopConfirm OnClickYes");
			Assert.True(pd.autoPotion);
			Assert.Equal(1, PlayerPrefs.GetInt("autoPotion"));

			// TIME_AMPLI_2 gives level 3 for 1800 s and takes stones from 400 to 250; the values
			// are saved to ES2 and PlayerPrefs.
			p.Do("tap PopShop/contents/ETC_TIME_AMPLI_2", "tap cPopConfirm OnClickYes");
			Assert.Equal(3, pd.timeAmpliLevel);
			Assert.Equal(1800, pd.timeAmpliRemain);
			Assert.Equal(1800, ES2.Load<int>(pd.GameSaveKey("timeAmpliRemain")));
			Assert.Equal(250, PlayerPrefs.GetInt("stone"));
			Assert.Equal(145, PlayerPrefs.GetInt("potion"));
		}
	}

	[Fact]
	public void EquipmentBoxesAreBoughtOneAtATimeEachShownAndAutoObtainTakesTheRest()
	{
		using (Play p = Main())
		{
			// The seed makes the rolled equipment the same on every run; the grade check below
			// relies on it.
			UnityEngine.Random.InitState(7);
			int owned = pd.equipItemList.Count;
			// A +10 tap leaves the count at 5; after Reset, two +1 taps give 3 boxes at 100 each,
			// 300 in total.
			p.Do("tap MainScene OnClickManageShop", "tap PopShop/contents/BOX_3", "tap cPopConfirm/box/Btn_10 OnClickAdd");
			Assert.Equal("5", Text(p, "cPopConfirm/txt_box_num"));
			p.Do("tap cPopConfirm OnClickReset", "tap cPopConfirm/box/Btn_1 OnClickAdd", "tap cPopConfirm/box/Btn_1 OnClickAdd");
			Assert.Equal("3", Text(p, "cPopConfirm/txt_box_num"));
			Assert.Equal("300", Text(p, "cPopConfirm/txt_box_cost"));

			// Yes charges for and opens only the first box; stones fall from 500 to 400, and the
			// obtain popup shows that item.
			p.Do("tap cPopConfirm OnClickYes");
			Assert.Equal(400, pd.stone);
			Assert.Equal(owned + 1, pd.equipItemList.Count);
			EquipData first = pd.equipItemList.Last();
			Assert.Equal(GameType.E_GRADE.LEGEND, gd.GetGrade(first));
			Assert.Equal(gd.GetEquipDB(first.EquipId, first.Type).Name, Text(p, "cPopEquipObtain/txt_name"));

			// Auto plus Ok takes the second box at once and the third about 1.5 s later; after
			// three boxes the stones are at 200 and the saved list holds all three.
			p.Do("tap cPopEquipObtain OnClickAuto", "tap cPopEquipObtain OnClickOk");
			Assert.Equal(owned + 2, pd.equipItemList.Count);
			Assert.True(Shown("cPopEquipObtain"));
			p.Do("wait 1.5");
			Assert.Equal(owned + 3, pd.equipItemList.Count);
			Assert.Equal(200, pd.stone);
			Assert.False(Shown("cPopEquipObtain"));
			Assert.Equal(owned + 3, ES2.LoadList<EquipData>("SFVOCoTOfvA7+oaxLUZumg==").Count);
		}
	}

	[Fact]
	public void ShopRefusesRowsThePlayerCannotPayForOrHoldAndSellsNothingThen()
	{
		using (Play p = Main())
		{
			pd.AddStone(-pd.stone);
			pd.AddGold(-pd.gold);
			// GOLD_0 is paid in stones and ETC_POTION in gold, so with both at zero each row is
			// refused with a message and no confirm popup.
			p.Do("tap MainScene OnClickGold", "tap PopShop/contents/GOLD_0");
			Assert.Equal("Not enough stones.", Text(p, "cLineMsg"));
			p.Do("tap PopShop/contents/ETC_POTION");
			Assert.Equal("Not enough gold.", Text(p, "cLineMsg"));
			Assert.False(Shown("cPopConfirm"));

			pd.AddStone(1000);
			pd.OpenAutoPotion();
			p.Do("tap PopShop/contents/ETC_AUTO_POTION");
			Assert.Equal("Already owned.", Text(p, "cLineMsg"));
			// Each refusal here, for an owned item, a row that is not yet sold or full gear
			// storage, leaves all balances unchanged.
			p.Do("tap PopShop/contents/ETC_RICH");
			Assert.Equal("Coming soon.", Text(p, "cLineMsg"));
			pd.openEquipInvenNum = pd.equipItemList.Count;
			p.Do("tap PopShop/contents/BOX_2");
			Assert.Equal("Gear storage is full.", Text(p, "cLineMsg"));
			Assert.False(Shown("cPopConfirm"));
			Assert.Equal(1000, pd.stone);
			Assert.Equal(0, pd.gold);
			Assert.Equal(0, pd.magicKey);
		}
	}

	[Fact]
	public void BoxRunStopsWithoutChargeWhenTheGearStorageFillsAndTheFirstRunBoxIsTheTutorialOne()
	{
		using (Play p = Main())
		{
			// Without tutor_play_game, the first box gives the fixed item A_0_21. There is room
			// for exactly one item, so after Ok the run stops: stones drop only from 500 to 470,
			// and storage ends exactly full.
			pd.speechClearList.Remove("tutor_play_game");
			pd.openEquipInvenNum = pd.equipItemList.Count + 1;
			p.Do("tap MainScene OnClickManageShop", "tap PopShop/contents/BOX_2", "tap cPopConfirm/box/Btn_1 OnClickAdd", "tap cPopConfirm OnClickYes");
			Assert.Equal("A_0_21", pd.equipItemList.Last().EquipId);
			p.Do("tap cPopEquipObtain OnClickOk");
			Assert.Equal("Gear storage is full.", Text(p, "cLineMsg"));
			Assert.False(Shown("cPopEquipObtain"));
			Assert.Equal(470, pd.stone);
			Assert.Equal(pd.openEquipInvenNum, pd.equipItemList.Count);
		}
	}

	[Fact]
	public void TimeAmplifierOfTheSameLevelAddsTimeAnotherLevelReplacesItAndTheAdOneWaitsForTheStoneOne()
	{
		using (Play p = Main())
		{
			p.Do("tap MainScene OnClickKey");
			p.Do("tap PopShop/contents/ETC_TIME_AMPLI_2", "tap cPopConfirm OnClickYes");
			p.Do("tap PopShop/contents/ETC_TIME_AMPLI_2", "tap cPopConfirm OnClickYes");
			// Two buys of the same level add up, 1800+1800 = 3600 s.
			Assert.Equal(3600, pd.timeAmpliRemain);
			Assert.Equal(400, pd.stone);

			// While level 3 runs, the level-2 ad row is refused. Once the remaining time is 0, it
			// grants level 2 for 600 s and costs no stones.
			p.Do("tap PopShop/contents/ETC_TIME_AMPLI_1");
			Assert.Equal("3x speed is running.", Text(p, "cLineMsg"));
			Assert.False(Shown("cPopConfirm"));

			pd.SetTimeAmpliRemain(0);
			p.Do("tap PopShop/contents/ETC_TIME_AMPLI_1", "tap cPopConfirm OnClickYes", "wait 0.1");
			Assert.Equal(2, pd.timeAmpliLevel);
			Assert.Equal(600, pd.timeAmpliRemain);
			Assert.Equal(400, pd.stone);
		}
	}

	// Each NewShopData row sits at its E_ShopSlot: the code reads rows by slot (and rows 3, 10, 11 by number).
	[Fact]
	public void NewShopDataRowsFollowTheShopSlotsAndEveryCashRowIsABillingProduct()
	{
		using (Play p = Main())
		{
			// There are as many rows as E_ShopSlot values, and each row is read at its slot's int
			// value.
			Assert.Equal(Enum.GetValues(typeof(GameType.E_ShopSlot)).Length, gd.newShopDBList.Count);
			foreach (GameType.E_ShopSlot s in Enum.GetValues(typeof(GameType.E_ShopSlot)))
			{
				NewShopDB row = gd.newShopDBList[(int)s];
				string kind = s.ToString();
				if (kind.StartsWith("BOX_")) Assert.StartsWith("Box_", row.Rewardid1);
				else if (kind.StartsWith("ETC_TIME_AMPLI_")) Assert.Equal("level=" + (kind.EndsWith("1") ? 2 : 3), row.Ref);
				else if (kind == "ETC_POTION") Assert.Equal("potion", row.Itemid[0]);
				else if (kind.StartsWith("ETC_")) Assert.Equal("~", row.Itemid[0]);
				else if (kind.StartsWith("GOLD_")) Assert.Equal("gold", row.Itemid[0]);
				else Assert.Equal(kind.StartsWith("STONE") ? "stone" : "awstone", row.Itemid[0]);
				// Cash is the cost type for exactly the STONE and AWSTONE rows, and among them
				// only the MONTHLY ones have SKUs ending in "_month".
				Assert.Equal(kind.StartsWith("STONE") || kind.StartsWith("AWSTONE"), row.CostType == "cash");
				if (row.CostType == "cash") Assert.Equal(kind.EndsWith("MONTHLY"), row.ProductSKU.EndsWith("_month"));
			}
			Assert.Equal("ad", gd.newShopDBList[(int)GameType.E_ShopSlot.ETC_TIME_AMPLI_1].CostType);
			Assert.Equal("stone", gd.newShopDBList[3].CostType);

			foreach (GameType.E_ShopSlot s in new[] { GameType.E_ShopSlot.STONE_0, GameType.E_ShopSlot.STONE_1, GameType.E_ShopSlot.STONE_2, GameType.E_ShopSlot.STONE_3, GameType.E_ShopSlot.AWSTONE_0, GameType.E_ShopSlot.AWSTONE_1, GameType.E_ShopSlot.AWSTONE_2 })
				AndroidBilling.Instance.Show(gd.newShopDBList[(int)s].ProductSKU);
		}
	}

	[Fact]
	public void AdPricedTimeAmplifierIsGrantedWhenTheAdFinishes()
	{
		using (Play p = Main())
		{
			p.Do("tap MainScene OnClickKey", "tap PopShop/contents/ETC_TIME_AMPLI_1");
			Assert.Equal("2", Text(p, "cPopConfirm/ampli/Desc/Speed/txt_num"));
			p.Do("tap cPopConfirm OnClickYes", "wait 0.1");
			Assert.False(Shown("cPopConfirm"));
			Assert.Equal(2, pd.timeAmpliLevel);
			Assert.Equal(600, pd.timeAmpliRemain);
			Assert.Equal("시간 증폭 x2 bought", Text(p, "cLineMsg"));
			Assert.Equal(500, pd.stone);
		}
	}

	[Fact]
	public void CancelledOrUnreadyAdGrantsNothing()
	{
		using (Play p = Main())
		{
			// A failed ad grants nothing and writes no save key; with StandInReady false, the row
			// is refused before any confirm popup.
			TGSDK.StandInFailed = true;
			p.Do("tap MainScene OnClickKey", "tap PopShop/contents/ETC_TIME_AMPLI_1", "tap cPopConfirm OnClickYes", "wait 0.5");
			Assert.Equal(0, pd.timeAmpliLevel);
			Assert.Equal(0, pd.timeAmpliRemain);
			Assert.False(ES2.Exists(pd.GameSaveKey("timeAmpliLevel")));

			TGSDK.StandInFailed = false;
			TGSDK.StandInReady = false;
			p.Do("tap PopShop/contents/ETC_TIME_AMPLI_1");
			Assert.Equal("Not ready yet.", Text(p, "cLineMsg"));
			Assert.False(Shown("cPopConfirm"));
		}
	}

	[Fact]
	public void BattleTimeAmplifierAdSpeedsThePlayUpWhenTheAdFinishesAndNotWhenItIsCancelled()
	{
		using (Play p = Main())
		{
			// The amplifier popup in GameScene pauses play by setting timeScale to 0. A failed ad
			// keeps the popup open; a finished one sets level 2 and timeScale 2.
			p.Do("tap MainScene OnClickPlay", "wait 3", "tap um OnClickAmpli");
			Assert.Equal("GameScene", p.Scene);
			Assert.Equal(0f, Time.timeScale);
			TGSDK.StandInFailed = true;
			p.Do("tap cPopTimeAmpli OnClickSlot1", "tap cPopTimeAmpli OnClickSlot1Yes", "wait 0.2");
			Assert.True(Shown("cPopTimeAmpli"));
			Assert.Equal(0, pd.timeAmpliLevel);

			TGSDK.StandInFailed = false;
			p.Do("tap cPopTimeAmpli OnClickSlot1Yes", "wait 0.2");
			Assert.False(Shown("cPopTimeAmpli"));
			Assert.Equal("2x speed on", Text(p, "um/cLineMsg"));
			Assert.Equal(2, pd.timeAmpliLevel);
			Assert.Equal(600, pd.timeAmpliRemain);
			Assert.Equal(2f, Time.timeScale);
		}
	}

	[Fact]
	public void CashRowOpensThePaymentWidgetPollsForAMinuteAndGrantsNothing()
	{
		using (Play p = Main())
		{
			string log = p.Do("tap MainScene OnClickStone", "tap PopShop/contents/STONE_1", "wait 1");
			Assert.Contains("Paymentwall stand-in: widget pw_1 for user", log);
			Assert.Contains("(item_stone_2) opens nothing", log);
			// The cash row starts invoking CheckPurchase; after 60 simulated seconds the polling
			// stops, and stones stay at 500 in memory and in PlayerPrefs.
			Assert.True(AndroidBilling.Instance.IsInvoking("CheckPurchase"));
			Engine.Run(60f);
			Assert.False(AndroidBilling.Instance.IsInvoking("CheckPurchase"));
			Assert.Equal(500, pd.stone);
			Assert.Equal(500, PlayerPrefs.GetInt("stone"));
		}
	}

	[Fact]
	public void EscapeClosesThePaymentWidgetAndPollingGoesOnWhileMonthlyRowsOpenTheirOwnPopup()
	{
		using (Play p = Main())
		{
			Assert.False(Shown("New Game Object"));
			// The widget is the object named "New Game Object". Escape removes it while
			// CheckPurchase keeps polling, and awakening stones stay at 200.
			p.Do("tap MainScene OnClickAwStone", "tap PopShop/contents/AWSTONE_0");
			Assert.True(Shown("New Game Object"));
			p.Do("key escape", "wait 0.1");
			Assert.False(Shown("New Game Object"));
			Assert.True(AndroidBilling.Instance.IsInvoking("CheckPurchase"));
			Assert.Equal(200, pd.awStone);

			// After 61 s the polling has ended; the monthly row then opens cPopShopMonth instead
			// of the widget and starts no polling.
			Engine.Run(61f);
			p.Do("tap MainScene OnClickStone", "tap PopShop/contents/STONE_MONTHLY");
			Assert.True(Shown("cPopShopMonth"));
			Assert.False(Shown("New Game Object"));
			Assert.False(AndroidBilling.Instance.IsInvoking("CheckPurchase"));
		}
	}
}
