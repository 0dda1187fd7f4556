// The start-up jobs from the start: boot and the table cache, the title tap, the intro, the name prompt, and
// local progress after a restart of the host.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BootTests
{
	// Every table's row count and a few values, to compare the tables of two starts.
	static Dictionary<string, string> Tables()
	{
		GameData gd = GameData.GetInstance();
		Dictionary<string, string> t = new Dictionary<string, string>();
		// Reflection takes every GameData field, public or not, whose name holds DBList and whose
		// value is an ICollection, and records its count under the field name.
		foreach (FieldInfo f in typeof(GameData).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			if (f.GetValue(gd) is ICollection c && f.Name.Contains("DBList")) t[f.Name] = c.Count.ToString();
		// The sampled values from the global, pub, speech, monster and text tables catch data that
		// differs even when the counts match.
		t["global"] = string.Join(",", gd.globalDBList);
		t["pub"] = gd.pubDBList["0_10"].UnitId + gd.pubDBList["0_10"].Cost[2];
		t["intro9"] = gd.mainSpeechEntryDBList["인트로9"].StartIdx + "-" + gd.mainSpeechEntryDBList["인트로9"].EndIdx;
		t["mon"] = string.Join(",", new List<MonDB>(gd.unitMonDBList.Values).ConvertAll(m => m.UnitId + m.HealthPoint));
		t["text"] = gd.GetTxt("TXT_INPUT_2CHAR_ABOVE");
		return t;
	}

	// LogoScene's 4 s and the sheets, which come over HTTP in real time: frames until the title.
	static string ToTitle(Play p)
	{
		string log = "";
		// At most 80 steps of 0.25 s, 20 s in all. It stops as soon as the title shows and returns
		// the log for the asserts.
		for (int i = 0; i < 80 && p.Scene != "TitleScene"; i++) log += p.Do("wait 0.25");
		return log;
	}

	[Fact]
	public void BootLoadsEverySheetCachesThemAndALocalStartReadsTheSameTables()
	{
		using (Play p = new Play("--offline"))
		{
			// 3.9 s is just under LogoScene's 4 s, so the logo is still up.
			string log = p.Do("wait 3.9");
			Assert.Equal("LogoScene", p.Scene);
			log += ToTitle(p);
			Assert.Equal("TitleScene", p.Scene);
			Assert.True(GameData.GetInstance().isLoaded);
			Assert.Contains("SaveDBToFile Complete.", log);
			Assert.Contains("InitData", log);
			Assert.Contains("LoadData", log);
			Assert.Equal("Knight", PersistData.GetInstance().heroData.UnitId);
			Assert.Equal((int)GameData.GetInstance().globalDBList[(int)GameType.E_GlobalData.StartGold], PlayerPrefs.GetInt("gold", -1));
			Assert.True(File.Exists(Path.Combine(p.Save + ".data", "Resources", "Data", "GlobalDB.bytes")));
			// With Multiline, ^ matches at each line start, so this counts every line that begins
			// with the marker, not just the first line of the log.
			Assert.Equal(58, Regex.Matches(log, "^완료:", RegexOptions.Multiline).Count);
			Dictionary<string, string> first = Tables();
			// Every table a sheet fills has rows (the connectors request no avatar or other-world sheet).
			Assert.All(first.Where(t => t.Value == "0"), t => Assert.Matches("^(avatar|anotherWorld)", t.Key));

			// Only the log written after this point is checked for the second start.
			int at = p.Log.Length;
			p.Start("--offline", "--local");
			// 4.1 s is just past the logo's 4 s. Reading from the local cache, the title is
			// already up.
			p.Do("wait 4.1");
			log = p.Log.Substring(at);
			Assert.Contains("LoadDBFromFile Complete.", log);
			Assert.DoesNotContain("SaveDBToFile", log);
			Assert.Equal("TitleScene", p.Scene);
			// Dictionary equality compares entries, so every count and sampled value must match
			// the first start.
			Assert.Equal(first, Tables());
		}
	}

	[Fact]
	public void TitleTapWaitsForReadyAndDataThenTheFirstRunGoesToTheIntro()
	{
		using (Play p = new Play("--offline", "--scene", "TitleScene"))
		{
			// Opened straight at TitleScene without loaded data, the tap is not acted on.
			p.Do("wait 1.5", "tap TitleScene OnClickTapTo", "wait 1.5");
			Assert.Equal("TitleScene", p.Scene);

			p.Start("--offline");
			ToTitle(p);
			// A tap right as the title appears is not acted on. One after a further 0.4 s goes to
			// the intro on a first run.
			p.Do("tap TitleScene OnClickTapTo", "wait 0.9");
			Assert.Equal("TitleScene", p.Scene);
			p.Do("wait 0.4", "tap TitleScene OnClickTapTo", "wait 1");
			Assert.Equal("IntroScene", p.Scene);
		}
	}

	[Fact]
	public void IntroSkipsToTheDialogsAndTheLastOneSetsIntroAndGoesToMain()
	{
		using (Play p = new Play("--offline"))
		{
			ToTitle(p);
			p.Do("wait 1.3", "tap TitleScene OnClickTapTo", "wait 1");
			Assert.Equal("IntroScene", p.Scene);
			// Six skip taps bring the intro to its dialogs.
			for (int i = 0; i < 6; i++) p.Do("tap IntroScene OnClickSkip");
			Assert.Contains("The village is in danger.", p.Do("tap dialogSystem OnClickOk", "show dialogSystem"));
			Assert.Contains("The dark lord woke up.", p.Do("tap IntroScene OnClickSkip", "tap dialogSystem OnClickOk", "show dialogSystem"));
			Assert.Contains("Are you ready?", p.Do("key escape", "tap dialogSystem OnClickOk", "show dialogSystem"));
			Assert.Contains("Then let us go.", p.Do("tap IntroScene OnClickSkip", "tap dialogSystem OnClickOk", "key escape", "show dialogSystem"));
			// The intro key is not written before the last dialog.
			Assert.False(PlayerPrefs.HasKey("intro"));
			Assert.Contains("Good!", p.Do("tap dialogSystem OnClickOk", "tap dialogSystem OnClickOk", "show dialogSystem"));
			p.Do("tap dialogSystem OnClickOk", "wait 1");
			// The last Ok writes intro as 0 and moves to MainScene.
			Assert.Equal(0, PlayerPrefs.GetInt("intro", -1));
			Assert.Equal("MainScene", p.Scene);
		}
	}

	[Fact]
	public void FirstMainSceneAsksTheNameAndRefusesShortOrSpacedOnes()
	{
		using (Play p = new Play("--offline"))
		{
			// With intro already set, the title tap goes to MainScene, where the name prompt
			// appears.
			PlayerPrefs.SetInt("intro", 0);
			ToTitle(p);
			p.Do("wait 1.3", "tap TitleScene OnClickTapTo", "wait 3");
			Assert.Equal("MainScene", p.Scene);
			// A one-letter name and a name with a space are both refused, and no heroname is
			// saved.
			Assert.Contains("Enter two or more characters.", p.Do("type popInput A", "tap popInput OnClickConfirm", "show cLineMsg"));
			Assert.Contains("Enter without spaces.", p.Do("type popInput A B", "tap popInput OnClickConfirm", "show cLineMsg"));
			Assert.False(PlayerPrefs.HasKey("heroname"));
			Assert.Contains("MainScene/txt_name/txt_name: Arthur", p.Do("type popInput Arthur", "tap popInput OnClickConfirm", "wait 1", "show MainScene/txt_name"));
			Assert.Equal("Arthur", PlayerPrefs.GetString("heroname"));
			Assert.Null(GameObject.Find("popInput"));
		}
	}

	[Fact]
	public void ProgressSavedInPlayerPrefsAndES2IsThereAfterARestart()
	{
		using (Play p = new Play("--offline"))
		{
			PlayerPrefs.SetInt("intro", 0);
			ToTitle(p);
			p.Do("wait 1.3", "tap TitleScene OnClickTapTo", "wait 3", "type popInput Arthur", "tap popInput OnClickConfirm");
			Assert.Equal("Arthur", PlayerPrefs.GetString("heroname"));
			PersistData pd = PersistData.GetInstance();
			// The gold, stage and pub values are captured here and must come back unchanged after
			// the local restart. maxStage follows the saved stage up to 7.
			pd.AddGold(250);
			pd.curStageNo = 7;
			pd.SaveStage();
			int gold = pd.gold;
			string pub = pd.pub_f;

			p.Start("--offline", "--local");
			p.Do("wait 5.5", "tap TitleScene OnClickTapTo", "wait 3");
			Assert.Equal("MainScene", p.Scene);
			Assert.Contains("MainScene/txt_name/txt_name: Arthur", p.Do("show MainScene/txt_name"));
			Assert.Null(GameObject.Find("popInput"));
			pd = PersistData.GetInstance();
			Assert.Equal(gold, pd.gold);
			Assert.Equal(7, pd.curStageNo);
			Assert.Equal(7, pd.maxStage);
			Assert.Equal(pub, pd.pub_f);
		}
	}
}
