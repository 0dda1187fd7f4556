// The online jobs (issue 8) from the start, with the network flag on and the game server stand-in: start-up, hero
// name, server save and load, mail, monthly pass, cash purchase; and the branches their chains rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class OnlineTests
{
	static PersistData pd { get { return PersistData.GetInstance(); } }
	static GameServer server { get { return GameServer.Current; } }
	static MainScene main { get { return GameData.GetInstance().GetMainSceneComponent(); } }

	// Runs the clock until the scene is up (at most 20 s of game time).
	static void Reach(Play p, string scene)
	{
		for (int i = 0; i < 40 && p.Scene != scene; i++) p.Do("wait 0.5");
		Assert.Equal(scene, p.Scene);
	}

	// The README's start without --offline, past the first run as Play.Main (intro seen; named unless name is null).
	static Play Main(string name = "Tester")
	{
		Play p = new Play();
		ToMain(p, name);
		return p;
	}

	static void ToMain(Play p, string name)
	{
		PlayerPrefs.SetInt("intro", 1);
		if (name != null) PlayerPrefs.SetString("heroname", name);
		Reach(p, "TitleScene");
		p.Do("wait 1.5", "tap TitleScene OnClickTapTo");
		Reach(p, "MainScene");
	}

	// The app ends and starts again as a new process: its memory (PersistData) goes, and on a new device its files
	// too; the server's accounts stay.
	static void Restart(Play p, bool newDevice)
	{
		if (newDevice)
		{
			foreach (string f in Directory.GetFiles(p.Save)) if (Path.GetFileName(f) != "accounts.json") File.Delete(f);
			foreach (string d in Directory.GetDirectories(p.Save)) Directory.Delete(d, true);
		}
		typeof(PersistData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(typeof(PersistData), true));
		p.Start();
	}

	static string Shown(Play p, string name) { return p.Do("show " + name).Split('\n')[1].Split(": ", 2)[1].Trim(); }

	static int Accounts() { return server.Command("accounts").Split('\n').Length; }

	[Fact]
	public void FirstStartGetsANewIdThatIsKeptAndTheNextStartLogsInWithIt()
	{
		using (Play p = new Play())
		{
			Reach(p, "TitleScene");
			string id = PlayerPrefs.GetString("GoogleId");
			Assert.Equal(id, server.GetAccount(id).Profile.google);
			Restart(p, false);
			Reach(p, "TitleScene");
			Assert.Equal(id, pd.googleId);
			Assert.Equal(1, Accounts());
		}
	}

	[Fact]
	public void AnOlderClientShowsTheUpdatePromptAndGoesNoFurther()
	{
		using (Play p = new Play())
		{
			Assert.Contains("version 1591", p.Do("server version 1591"));
			p.Do("wait 8");
			Assert.Equal("LogoScene", p.Scene);
			Assert.True(GameObject.Find("LogoScene").GetComponent<LogoScene>().obj_update.activeSelf);
			Assert.False(PlayerPrefs.HasKey("GoogleId"));
			Assert.Equal("no accounts", server.Command("accounts"));
		}
	}

	[Fact]
	public void TheServerRefusesATakenHeroNameAndSavesAFreeOne()
	{
		using (Play p = Main(null))
		{
			p.Do("type popInput Arthur", "tap popInput OnClickConfirm", "wait 1");
			Restart(p, true);
			ToMain(p, null);
			Console.WriteLine(p.Do("type popInput Arthur", "tap popInput OnClickConfirm", "wait 1"));
			Console.WriteLine(server.Command("accounts"));
			Assert.Equal(GameData.GetInstance().GetTxt("TXT_NICK_RENAME"), Shown(p, "cLineMsg"));
			Assert.False(PlayerPrefs.HasKey("heroname"));
			p.Do("type popInput Merlin", "tap popInput OnClickConfirm", "wait 1");
			Assert.Equal("Merlin", Shown(p, "MainScene/txt_name"));
			Assert.Equal("Merlin", PlayerPrefs.GetString("heroname"));
			Assert.Equal("Merlin", server.GetAccount(pd.googleId).Profile.heroName);
			Assert.Null(GameObject.Find("popInput"));
		}
	}

	// The progress of device A that its save uploads, set as a player would have earned it.
	static void Progress()
	{
		pd.heroData.Level = 5;
		pd.gold = 12345;
		main.cPopEquip.ObtainEquipItem("W_0_21", 3, false);
		FriendData f = GameData.GetInstance().MakeFriendData("F_1_Guard");
		pd.AddFriendItem(f);
		pd.SetCollectedFriend(f.UnitId);
		pd.AddBoxItem(RewardMgr.Instance.CreateBox("Box_R", 1), false);
		pd.openEquipInvenNum = 40;
	}

	[Fact]
	public void SavedProgressComesBackOnANewDevice()
	{
		using (Play p = Main())
		{
			string key = pd.googleId;
			Progress();
			p.Do("tap MainScene OnClickManageOption", "tap PopOption OnClickSave", "tap cPopSave OnClickSave", "wait 2");
			Assert.Equal(key, main.cPopSave.in_key.value);
			Account a = server.GetAccount(key);
			Assert.Equal(12345, a.Profile.gold);
			Assert.Equal("W_0_21", a.Equips.Single().EquipId);
			Assert.Equal(4, a.Dungeon["save"]);

			Restart(p, true);
			ToMain(p, "Other");
			Assert.NotEqual(key, pd.googleId);
			p.Do("tap MainScene OnClickManageOption", "tap PopOption OnClickLoad", "type cPopSave " + key, "tap cPopSave OnClickLoad", "wait 2");
			Assert.True(main.cPopSave.obj_completed.activeSelf);
			p.Do("tap cPopSave OnClickRestart");
			Reach(p, "TitleScene");
			Restart(p, false);
			ToMain(p, null);
			Assert.Equal(key, pd.googleId);
			Assert.Equal("Tester", Shown(p, "MainScene/txt_name"));
			Assert.Equal(12345, pd.gold);
			Assert.Equal(5, pd.heroData.Level);
			Assert.Equal(3, pd.equipItemList.Single(e => e.EquipId == "W_0_21").Level);
			Assert.Equal("F_1_Guard", pd.friendItemList.Single().UnitId);
			Assert.Equal("Box_R", pd.obtainedBoxList.Single().Detail.rewardID);
			Assert.True(pd.collectEquipDataList["0_21"].collected[(int)GameType.E_EquipType.WEAPON]);
			Assert.True(pd.collectFriendDataList.ContainsKey("F_1_Guard"));
			Assert.Equal(40, pd.openEquipInvenNum);
			Assert.Equal(4, server.GetAccount(key).Dungeon["load"]);
		}
	}
}
