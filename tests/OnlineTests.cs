// The online jobs from the start, with the network flag on and the game server stand-in: start-up, hero
// name, server save and load, mail, monthly pass, cash purchase; and the branches their chains rest on.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTests
{
	/// <summary>
	/// Both properties are read again on every use, so after a restart they give whatever
	/// GameServer.Current and GameData hold at that moment.
	/// </summary>
	static GameServer server { get { return GameServer.Current; } }
	static MainScene main { get { return GameData.GetInstance().GetMainSceneComponent(); } }

	static string Txt(string key) { return GameData.GetInstance().GetTxt(key); }
	/// <summary>
	/// Refusals from the client are checked through this line-message text.
	/// </summary>
	static string Msg() { return main.cLineMsg.txt_msg.text; }

	// The app starts as a new process (its memory, PersistData, starts empty): the README's start without --offline.
	static Play Start()
	{
		Play.NewProcess();
		return new Play();
	}

	// The app ends and starts again; on a new device the files go too (the server's accounts stay).
	static void Restart(Play p, bool newDevice)
	{
		if (newDevice)
		{
			// Only top-level files other than accounts.json are deleted, and every subfolder is
			// removed recursively whatever it holds.
			foreach (string f in Directory.GetFiles(p.Save)) if (Path.GetFileName(f) != "accounts.json") File.Delete(f);
			foreach (string d in Directory.GetDirectories(p.Save)) Directory.Delete(d, true);
		}
		// NewProcess runs before p.Start, so the restarted app begins with empty memory, just as
		// Start does.
		Play.NewProcess();
		p.Start();
	}

	// Logo -> Title -> MainScene past the first run, as Play.Main (intro seen; the hero named unless name is null).
	static Play Main(string name = "Tester")
	{
		Play p = Start();
		ToMain(p, name);
		return p;
	}

	static void ToMain(Play p, string name)
	{
		// These keys are set before the title is reached. When name is null, any heroname already
		// stored is left as it is.
		PlayerPrefs.SetInt("intro", 1);
		if (name != null) PlayerPrefs.SetString("heroname", name);
		p.Until("TitleScene");
		p.Do("wait 1.5", "tap TitleScene OnClickTapTo");
		p.Until("MainScene");
		p.Do("wait 1.6");
	}

	/// <summary>
	/// Only lines of the server's account listing that begin with "g" are counted, which matches
	/// ids of the form g20000001.
	/// </summary>
	static int Accounts() { return server.Command("accounts").Split('\n').Count(l => l.StartsWith("g")); }

	[Fact]
	public void FirstStartGetsANewIdThatIsKeptAndTheNextStartLogsInWithIt()
	{
		using (Play p = Start())
		{
			p.Until("TitleScene");
			// The session key is captured now so the restart can be shown to issue a new one.
			string id = PlayerPrefs.GetString("GoogleId"), session = server.GetAccount(id).SessionKey;
			Assert.Equal(id, server.GetAccount(id).Profile.google);
			Restart(p, false);
			p.Until("TitleScene");
			Assert.Equal(id, pd.googleId);
			// The same id with a new key and still only one account shows that the second start
			// logs in rather than registering.
			Assert.NotEqual(session, server.GetAccount(id).SessionKey);
			Assert.Equal(1, Accounts());
		}
	}

	[Fact]
	public void AnOlderClientShowsTheUpdatePromptAndGoesNoFurther()
	{
		using (Play p = Start())
		{
			// Once the server reports version 1591, the update object must appear. After the
			// two-second wait the app must still be on LogoScene, with no id stored and no account
			// created.
			Assert.Contains("version 1591", p.Do("server version 1591"));
			p.Until(() => GameObject.Find("LogoScene").GetComponent<LogoScene>().obj_update.activeSelf);
			p.Do("wait 2");
			Assert.Equal("LogoScene", p.Scene);
			Assert.False(PlayerPrefs.HasKey("GoogleId"));
			Assert.Equal(0, Accounts());
		}
	}

	[Fact]
	public void TheServerRefusesATakenHeroNameAndSavesAFreeOne()
	{
		using (Play p = Main(null))
		{
			p.Do("type popInput Arthur", "tap popInput OnClickConfirm");
			p.Until(() => PlayerPrefs.GetString("heroname") == "Arthur");
			// The new device gets a new id, so the name Arthur is now held by a different account.
			Restart(p, true);
			ToMain(p, null);
			p.Do("type popInput Arthur", "tap popInput OnClickConfirm");
			p.Until(() => !main.obj_connecting.activeSelf);
			Assert.Equal(Txt("TXT_NICK_RENAME"), Msg());
			// The refusal leaves heroname unset and the popup open, so a second name can be tried
			// straight away.
			Assert.False(PlayerPrefs.HasKey("heroname"));
			Assert.NotNull(GameObject.Find("popInput"));
			p.Do("type popInput Merlin", "tap popInput OnClickConfirm");
			p.Until(() => !main.obj_connecting.activeSelf);
			Assert.Contains("txt_name: Merlin", p.Do("show MainScene/txt_name"));
			Assert.Equal("Merlin", PlayerPrefs.GetString("heroname"));
			Assert.Equal("Merlin", server.GetAccount(pd.googleId).Profile.heroName);
			Assert.Null(GameObject.Find("popInput"));
		}
	}

	// Option -> Save (the upload chain); the spinner goes when it ends, whichever way.
	static void Save(Play p)
	{
		p.Do("tap MainScene OnClickManageOption", "tap PopOption OnClickSave", "tap cPopSave OnClickSave");
		// On success callers check the key field, and on refusal they check Msg.
		p.Until(() => !ClientManager.Instance._isConnecting);
	}

	// Option -> Load with the key (the download chain).
	static void Load(Play p, string key)
	{
		p.Do("tap MainScene OnClickManageOption", "tap PopOption OnClickLoad", "type cPopSave " + key, "tap cPopSave OnClickLoad");
		p.Until(() => !ClientManager.Instance._isConnecting);
	}

	[Fact]
	public void SavedProgressComesBackOnANewDevice()
	{
		using (Play p = Main())
		{
			// Device A's progress, as a player would have earned it.
			string key = pd.googleId;
			// This progress is written directly into PersistData, not earned through play.
			pd.heroData.Level = 5;
			pd.gold = 12345;
			main.cPopEquip.ObtainEquipItem("W_0_21", 3, false);
			pd.AddFriendItem(GameData.GetInstance().MakeFriendData("F_1_Guard"));
			pd.SetCollectedFriend("F_1_Guard");
			pd.SetSpeechClear("1");
			pd.AddBoxItem(RewardMgr.Instance.CreateBox("Box_R", 1), false);
			pd.openEquipInvenNum = 40;
			int equips = pd.equipItemList.Count;
			Save(p);
			Assert.Equal(key, main.cPopSave.in_key.value);
			// The count arrives asynchronously, hence Until. One save leaves "save" at 4, and the
			// two loads below leave "load" at 3.
			p.Until(() => server.GetAccount(key).Dungeon["save"] == 4);
			Assert.Equal(12345, server.GetAccount(key).Profile.gold);

			Restart(p, true);
			ToMain(p, "Other");
			// The second device has its own id, so whatever comes back can only come from the
			// load.
			Assert.NotEqual(key, pd.googleId);
			Load(p, key);
			Assert.True(main.cPopSave.obj_completed.activeSelf);
			// A second load in the same session keeps the collections it brings.
			p.Do("tap cPopSave OnClickClose");
			Load(p, key);
			Assert.True(pd.speechClearList.ContainsKey("1"));
			Assert.True(pd.collectFriendDataList.ContainsKey("F_1_Guard"));
			// The full process restart after OnClickRestart checks that the loaded data was stored
			// on the device and not only held in memory.
			p.Do("tap cPopSave OnClickRestart");
			p.Until("TitleScene");
			Restart(p, false);
			p.Until("TitleScene");
			Assert.Equal(key, pd.googleId);
			// The loaded save brings back Tester even though ToMain named this device Other.
			Assert.Equal("Tester", PlayerPrefs.GetString("heroname"));
			Assert.Equal(12345, pd.gold);
			Assert.Equal(5, pd.heroData.Level);
			Assert.Equal(equips, pd.equipItemList.Count);
			Assert.Equal(3, pd.equipItemList.Single(e => e.EquipId == "W_0_21").Level);
			Assert.Equal("F_1_Guard", pd.friendItemList.Single().UnitId);
			Assert.Equal("Box_R", pd.obtainedBoxList.Single().Detail.rewardID);
			// Obtaining W_0_21 is expected to mark key 0_21 as collected in its weapon slot.
			Assert.True(pd.collectEquipDataList["0_21"].collected[(int)GameType.E_EquipType.WEAPON]);
			Assert.True(pd.collectFriendDataList.ContainsKey("F_1_Guard"));
			Assert.Equal(40, pd.openEquipInvenNum);
			Assert.True(pd.speechClearList.ContainsKey("1"));
			Assert.Equal(3, server.GetAccount(key).Dungeon["load"]);
		}
	}

	[Fact]
	public void SaveNeedsTheHeroLevelOfGlobalRow55()
	{
		using (Play p = Main())
		{
			// The level is set to one below the value read from global row 55.
			pd.heroData.Level = (int)GameData.GetInstance().globalDBList[55] - 1;
			Save(p);
			p.Do("wait 0.5");
			Assert.Equal(string.Format(Txt("TXT_NOT_ENOUGH_LEVEL"), GameData.GetInstance().globalDBList[55]), Msg());
			// The refusal leaves no trace on the server: Option is still null and no Dungeon
			// counter exists.
			Assert.Null(server.GetAccount(pd.googleId).Option);
			Assert.Empty(server.GetAccount(pd.googleId).Dungeon);
		}
	}

	// UpdateCollectionFriend decides by the companion collections it uploads (it tested the equipment collections).
	[Fact]
	public void SaveCompletesWithoutCompanionCollectionsAndUploadsThemWithoutEquipmentCollections()
	{
		using (Play p = Main())
		{
			string key = pd.googleId;
			pd.heroData.Level = 5;
			// The first save has equipment collections and no companion collections; the second
			// save reverses this.
			Assert.NotEmpty(pd.collectEquipDataList);
			Assert.Empty(pd.collectFriendDataList);
			Save(p);
			Assert.Equal(key, main.cPopSave.in_key.value);

			p.Do("tap cPopSave OnClickClose");
			pd.collectEquipDataList.Clear();
			pd.SetCollectedFriend("F_1_Guard");
			Save(p);
			Assert.Equal(key, main.cPopSave.in_key.value);
			// Exactly the one companion collection set here must reach the account's Party.
			Assert.Equal("F_1_Guard", server.GetAccount(key).Party.Single());
		}
	}

	[Fact]
	public void SaveAndLoadStopWhenTheServerCountsNoUsesLeft()
	{
		using (Play p = Main())
		{
			string key = pd.googleId;
			pd.heroData.Level = 5;
			// The account's save count is set to 0 before saving, and later to 1, which lets the
			// save through.
			p.Do("server dungeon " + key + " save 0");
			Save(p);
			Assert.Equal(Txt("TXT_CANT_USE"), Msg());
			Assert.Null(server.GetAccount(key).Option);

			p.Do("tap cPopSave OnClickClose", "server dungeon " + key + " save 1");
			Save(p);
			Assert.Equal(key, main.cPopSave.in_key.value);
			p.Do("tap cPopSave OnClickClose", "server dungeon " + key + " load 0");
			// Gold of 1 is a local marker that the refused load must leave unchanged.
			pd.gold = 1;
			Load(p, key);
			Assert.Equal(Txt("TXT_CANT_USE"), Msg());
			Assert.False(main.cPopSave.obj_completed.activeSelf);
			Assert.False(main.obj_connecting.activeSelf);
			Assert.Equal(1, pd.gold);
		}
	}

	[Fact]
	public void LoadingAnUnknownKeyTellsThereIsNoSuchAccount()
	{
		using (Play p = Main())
		{
			string key = pd.googleId;
			// No account has this key; the failed load must not create one or change the device's
			// own id.
			Load(p, "g99999999");
			Assert.Equal(Txt("TXT_NOT_EXIST_ACCOUNT"), Msg());
			Assert.False(main.obj_connecting.activeSelf);
			Assert.Equal(key, pd.googleId);
			Assert.Null(server.GetAccount("g99999999"));
		}
	}

	[Fact]
	public void MailPutInByTheServerIsGrantedOnceWhenClaimed()
	{
		using (Play p = Main())
		{
			string id = pd.googleId;
			int gold = pd.gold;
			// The server echoes the new mail as m1, addressed to this id, with its gold amount.
			Assert.Contains("mail m1 -> " + id + ": gold x500", p.Do("server mail " + id + " gold 500 Gift"));
			p.Do("tap MainScene OnClickManageMail");
			p.Until(() => !main.obj_connecting.activeSelf);
			Assert.Contains("txt_title: Gift", p.Do("show PopMail/contents/Slot_0/txt_title"));
			// The number is kept so the same mail can be claimed again after the UI has dropped
			// it.
			string number = pd.mailBoxList.Single().number;
			p.Do("tap PopMail/contents/Slot_0 OnClickGet");
			p.Until(() => !main.obj_connecting.activeSelf);
			Assert.Equal(gold + 500, pd.gold);
			Assert.Equal(gold + 500, PlayerPrefs.GetInt("gold"));
			Assert.Empty(server.GetAccount(id).Mail);
			Assert.Empty(pd.mailBoxList);

			// The same mail claimed again (a second tap before the answer): refused, nothing granted.
			ClientManager.Instance.SendOpenMailBox(id, pd.heroName, number);
			p.Until(() => Msg() == Txt("TXT_NOT_EXIST_MAIL"));
			Assert.Equal(gold + 500, pd.gold);
		}
	}

	[Fact]
	public void MailedEquipmentAndBoxesAreGrantedAndAFullBoxStorageKeepsThemInTheMail()
	{
		using (Play p = Main())
		{
			string id = pd.googleId;
			int equips = pd.equipItemList.Count;
			// A single box slot cannot take a mail of two boxes. The refusal never shows the
			// spinner, so it is checked without waiting.
			pd.openBoxInvenNum = 1;
			p.Do("server mail " + id + " equip:W_0_21 1 Sword", "server mail " + id + " box:Box_R 2 Boxes", "tap MainScene OnClickManageMail");
			p.Until(() => !main.obj_connecting.activeSelf);
			// The box mail's slot is found by item type rather than assumed from the order of the
			// mail.
			string box = "tap PopMail/contents/Slot_" + pd.mailBoxList.FindIndex(m => m.itemType == "box:Box_R") + " OnClickGet";
			p.Do(box);
			Assert.Equal(Txt("TXT_LACK_BOX_INVEN"), Msg());
			Assert.False(main.obj_connecting.activeSelf);

			pd.openBoxInvenNum = 10;
			p.Do(box);
			p.Until(() => !main.obj_connecting.activeSelf);
			// With the box mail claimed, the sword mail is the only one left, so it sits in
			// Slot_0.
			p.Do("tap PopMail/contents/Slot_0 OnClickGet");
			p.Until(() => !main.obj_connecting.activeSelf);
			// A count of 2 in one mail becomes two separate Box_R entries.
			Assert.Equal(new[] { "Box_R", "Box_R" }, pd.obtainedBoxList.Select(b => b.Detail.rewardID));
			Assert.Equal(equips + 1, pd.equipItemList.Count);
			Assert.Equal("W_0_21", pd.equipItemList.Last().EquipId);
			Assert.Empty(server.GetAccount(id).Mail);
		}
	}

	[Fact]
	public void AMonthlyPassNotBoughtOpensThePopupWhoseButtonLeadsToTheShop()
	{
		using (Play p = Main())
		{
			int stone = pd.stone;
			p.Do("tap MainScene OnClickManageMonth");
			p.Until(() => main.cPopMonth.gameObject.activeSelf);
			// No pass has been bought, so no days remain and the claim button opens the shop
			// without granting stones.
			Assert.Equal(0, pd.remainDaysOfMonth);
			p.Do("tap PopMonth OnClickGet");
			Assert.False(main.cPopMonth.gameObject.activeSelf);
			Assert.True(main.cPopShop.gameObject.activeSelf);
			Assert.Equal(stone, pd.stone);
		}
	}

	[Fact]
	public void ABoughtMonthlyPassGrantsTheDaysStonesOnceADay()
	{
		using (Play p = Main())
		{
			string id = pd.googleId;
			// The daily amount is read from shop row 10 so the expectation follows the game data.
			int stone = pd.stone, daily = GameData.GetInstance().newShopDBList[10].Count[0];
			// The payment for the monthly item is recorded for this id before the buy button is
			// tapped.
			Assert.True(GameServer.MarkPaid(id, "item_stone_month"));
			p.Do("tap MainScene OnClickManageShop", "tap PopShop/contents/STONE_MONTHLY", "tap cPopShopMonth OnClickBuy");
			// The purchase counts as done once the server's account holds month1.
			p.Until(() => server.GetAccount(id).Months.ContainsKey("month1"));
			p.Do("tap MainScene OnClickManageMonth");
			p.Until(() => main.cPopMonth.gameObject.activeSelf);
			// A fresh pass shows 30 days, and one claim makes it 29 and adds one day's stones.
			Assert.Equal(30, pd.remainDaysOfMonth);
			p.Do("tap PopMonth OnClickGet");
			p.Until(() => pd.isReceivedToday);
			Assert.Equal(stone + daily, pd.stone);
			Assert.Equal(29, pd.remainDaysOfMonth);
			p.Do("tap PopMonth OnClickGet");
			Assert.Equal(Txt("TXT_CANT_BUY_TODAY"), Msg());

			// The server keeps the count too: the same day's check answers that today's stones are taken.
			pd.isReceivedToday = false;
			p.Do("tap MainScene OnClickManageMonth");
			p.Until(() => pd.isReceivedToday);
			Assert.Equal(stone + daily, pd.stone);
		}
	}

	[Fact]
	public void ACashPurchaseIsGrantedOnceWhenTheServerHasThePayment()
	{
		using (Play p = Main())
		{
			string id = pd.googleId;
			int stone = pd.stone;
			Assert.True(GameServer.MarkPaid(id, "item_stone_1"));
			p.Do("tap MainScene OnClickManageShop", "tap PopShop/contents/STONE_0");
			// After the first change, six more seconds pass so that any second grant would show;
			// the total must still be exactly 60 stones.
			p.Until(() => pd.stone != stone);
			p.Do("wait 6");
			Assert.Equal(stone + 60, pd.stone);
			// Polling for the purchase has stopped once it is granted.
			Assert.False(AndroidBilling.Instance.IsInvoking("CheckPurchase"));
			Assert.StartsWith("item_stone_1 google", server.GetAccount(id).Purchases.Single());
		}
	}

	[Fact]
	public void AnUnpaidPurchasePollsForAMinuteAndGrantsNothing()
	{
		int polls = 0;
		Action<string> log = StandInServers.Log;
		// Every logged PURCHASE request is counted, and Interlocked keeps the increments whole if
		// the log runs on more than one thread.
		StandInServers.Log = line => { if (line.Contains("'PURCHASE'")) Interlocked.Increment(ref polls); };
		try
		{
			using (Play p = Main())
			{
				int stone = pd.stone;
				p.Do("tap MainScene OnClickManageShop", "tap PopShop/contents/STONE_0");
				Time.timeScale = 12f; // a minute of the game's clock in five seconds of frames
				// At a time scale of 12, 4.8 seconds is 57.6 seconds of game time, so polling is
				// still running. The extra 0.4 seconds brings it to 62.4, past the minute, by
				// which point polling must have stopped.
				p.Do("wait 4.8");
				Assert.True(AndroidBilling.Instance.IsInvoking("CheckPurchase"));
				p.Do("wait 0.4");
				Assert.False(AndroidBilling.Instance.IsInvoking("CheckPurchase"));
				p.Until(() => polls >= 12);
				// The minute yields exactly twelve polls, and no stones or purchase are recorded.
				Assert.Equal(12, polls);
				Assert.Equal(stone, pd.stone);
				Assert.Empty(server.GetAccount(pd.googleId).Purchases);
			}
		}
		finally { StandInServers.Log = log; }
	}
}
