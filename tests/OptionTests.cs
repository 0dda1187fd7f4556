/*
 * Drives MainScene's option popup, the data reset, escape handling and LogoScene's update prompt,
 * checking sprite names, label text, PlayerPrefs, save files and Engine.QuitRequested. Restart
 * swaps in a fresh PersistData and restarts the host on the same save folder, so the checks after
 * it show what the game kept on disk. Every test except the logo one starts from ShopTests.Main.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

// MainScene's options (music, sound, burn-in mode, language, credits), resetting all data and quitting.
public class OptionTests : GameTests
{
	/// <summary>
	/// The object is looked up by name on every use, so after a Restart it is the newly loaded
	/// scene's.
	/// </summary>
	static MainScene Main { get { return GameObject.Find("MainScene").GetComponent<MainScene>(); } }
	/// <summary>
	/// The popup is taken from cPopMan.popupList at the POP_OPTION index rather than being found by
	/// name.
	/// </summary>
	static PopOption Option { get { return Main.cPopMan.popupList[(int)GameType.E_PopupState.POP_OPTION].GetComponent<PopOption>(); } }

	static string Text(Play p, string name)
	{
		// Takes the first dumped line that contains ": ", keeps the text after it and drops a
		// trailing carriage return.
		string line = p.Do("show " + name).Split('\n').First(l => l.Contains(": "));
		return line.Substring(line.IndexOf(": ") + 2).TrimEnd('\r');
	}

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	// The next start of the same phone (a new process, the tables from its cache): Logo -> Title -> (Intro on a fresh save, else MainScene).
	static void Restart(Play p)
	{
		// Start reuses p.Save, so PlayerPrefs and the save files from before carry over into the
		// new start.
		Play.NewProcess();
		p.Start("--offline", "--local");
		p.Until("TitleScene");
		p.Do("wait 1.5", "tap TitleScene OnClickTapTo", "wait 3");
	}

	[Fact]
	public void MusicAndSoundTurnedOffStayOffAfterARestart()
	{
		using (Play p = ShopTests.Main())
		{
			p.Do("tap MainScene OnClickManageOption");
			Assert.True(Main.GetComponent<AudioSource>().isPlaying);
			Assert.Equal("icon_sound_on", Option.spr_bgm.spriteName);
			// BGM stops the AudioSource; both the BGM and SFX icons switch to their off sprites.
			p.Do("tap PopOption OnClickBGM", "tap PopOption OnClickSFX");
			Assert.False(Main.GetComponent<AudioSource>().isPlaying);
			Assert.Equal("icon_sound_off", Option.spr_bgm.spriteName);
			Assert.Equal("icon_bgm_off", Option.spr_sfx.spriteName);

			Restart(p);
			Assert.Equal("MainScene", p.Scene);
			// A default of 1 is passed, so a missing key would fail these checks.
			Assert.Equal(0f, PlayerPrefs.GetFloat("BGM", 1f));
			Assert.Equal(0f, PlayerPrefs.GetFloat("Sound", 1f));
			Assert.False(Main.GetComponent<AudioSource>().isPlaying);
			p.Do("tap MainScene OnClickManageOption");
			Assert.Equal("icon_sound_off", Option.spr_bgm.spriteName);
			Assert.Equal("icon_bgm_off", Option.spr_sfx.spriteName);

			// Tapping again restores playback, stores BGM as 1 and sets NGUITools.soundVolume to
			// 1.
			p.Do("tap PopOption OnClickBGM", "tap PopOption OnClickSFX");
			Assert.True(Main.GetComponent<AudioSource>().isPlaying);
			Assert.Equal(1f, PlayerPrefs.GetFloat("BGM"));
			Assert.Equal(1f, NGUITools.soundVolume);
		}
	}

	[Fact]
	public void BurnInModeTogglesWithItsMarkAndMessage()
	{
		using (Play p = ShopTests.Main())
		{
			p.Do("tap MainScene OnClickManageOption", "tap PopOption OnClickBurnInMode");
			Assert.True(pd.isAloneMode);
			Assert.True(Option.spr_burnin_on.gameObject.activeSelf);
			Assert.Equal("Power saving on.", Text(p, "cLineMsg"));
			// The mark is still set after the popup is closed and reopened, because it follows
			// pd.isAloneMode.
			p.Do("tap PopOption OnClickClose", "tap MainScene OnClickManageOption");
			Assert.True(Option.spr_burnin_on.gameObject.activeSelf);
			p.Do("tap PopOption OnClickBurnInMode");
			Assert.False(pd.isAloneMode);
			Assert.False(Option.spr_burnin_on.gameObject.activeSelf);
			Assert.Equal("Power saving off.", Text(p, "cLineMsg"));
		}
	}

	[Fact]
	public void LanguageChangeRelabelsTheKeyedLabelsAndIsKeptAfterARestart()
	{
		using (Play p = ShopTests.Main())
		{
			p.Do("tap MainScene OnClickManageOption");
			Assert.Equal("中國語", Text(p, "PopOption/lb_lang"));
			Assert.Equal("Save", Text(p, "PopOption/txt_save"));
			// One tap switches the language: both labels are reworded and the choice is stored as
			// PLang 0.
			p.Do("tap PopOption OnClickLang");
			Assert.Equal("한국어", Text(p, "PopOption/lb_lang"));
			Assert.Equal("저장하기", Text(p, "PopOption/txt_save"));

			Restart(p);
			Assert.Equal(0, PlayerPrefs.GetInt("PLang"));
			p.Do("tap MainScene OnClickManageOption");
			Assert.Equal("한국어", Text(p, "PopOption/lb_lang"));
			Assert.Equal("저장하기", Text(p, "PopOption/txt_save"));
			p.Do("tap PopOption OnClickBurnInMode");
			// After the restart, line messages come in the kept language too; switching back
			// stores PLang 1.
			Assert.StartsWith("절전 모드를", Text(p, "cLineMsg"));
			p.Do("tap PopOption OnClickLang");
			Assert.Equal("Save", Text(p, "PopOption/txt_save"));
			Assert.Equal(1, PlayerPrefs.GetInt("PLang"));
		}
	}

	[Fact]
	public void CreditsRollUpAndCloseAtTheEnd()
	{
		using (Play p = ShopTests.Main())
		{
			p.Do("tap MainScene OnClickManageOption", "tap PopOption OnClickCredit");
			Assert.False(Shown("PopOption"));
			Transform contents = GameObject.Find("popCredit").GetComponent<StaffRoll>().contents;
			// The credits start near y -1090 and move up by roughly 10 to 20 units in a second.
			Assert.InRange(contents.localPosition.y, -1090f, -1089f);
			p.Do("wait 1");
			Assert.InRange(contents.localPosition.y, -1080f, -1070f);
			// Escape closes the credits without raising the exit prompt.
			p.Do("key escape", "wait 0.1");
			Assert.Equal("MainScene", p.Scene);
			Assert.False(Shown("popExit"));

			// OnPressedFast speeds up the roll; it is still shown at 6 s and gone by 7 s, and the
			// popup state returns to MAIN.
			p.Do("tap MainScene OnClickManageOption", "tap PopOption OnClickCredit", "tap popCredit OnPressedFast", "wait 6");
			Assert.True(Shown("popCredit"));
			p.Do("wait 1");
			Assert.False(Shown("popCredit"));
			Assert.Equal(GameType.E_PopupState.MAIN, Main.cPopMan.popState);
			Assert.False(gd.isSinglePop);
		}
	}

	[Fact]
	public void ResetDataWipesThePhonesSaveSoTheNextStartIsAFirstRun()
	{
		using (Play p = ShopTests.Main())
		{
			p.Do("tap MainScene OnClickResetData");
			Assert.Equal("데이터가 초기화 되었습니다.", Text(p, "cLineMsg"));
			Assert.False(PlayerPrefs.HasKey("heroname"));
			Assert.False(PlayerPrefs.HasKey("gold"));
			Assert.False(ES2.Exists("MtCElXD/9jLS0mpGVv5/jA=="));
			// Apart from PlayerPrefs.txt, no file remains anywhere in the save folder.
			Assert.DoesNotContain(Directory.GetFiles(p.Save, "*", SearchOption.AllDirectories), f => !f.EndsWith("PlayerPrefs.txt"));

			Restart(p);
			// With the intro flag gone, the next start opens IntroScene.
			Assert.Equal("IntroScene", p.Scene);
		}
	}

	[Fact]
	public void EscapeOnTheLobbyAsksToQuitAndYesQuits()
	{
		using (Play p = ShopTests.Main())
		{
			p.Do("key escape", "wait 0.1");
			Assert.True(Shown("popExit"));
			p.Do("tap popExit OnClickYes", "wait 0.1");
			Assert.True(Engine.QuitRequested);
		}
	}

	// (Each refusal comes before the exit prompt's first showing: a shown prompt would take the same key itself.)
	[Fact]
	public void EscapeClosesAnOpenPopupFirstAndIsIgnoredDuringADialogAndTheIntro()
	{
		using (Play p = ShopTests.Main())
		{
			// With PopOption open, escape closes it and does not show the exit prompt.
			p.Do("tap MainScene OnClickManageOption", "key escape", "wait 0.1");
			Assert.False(Shown("PopOption"));
			Assert.False(Shown("popExit"));

			Main.dialogSystem.Show(gd.mainSpeechEntryDBList["도감"]);
			p.Do("key escape", "wait 0.1");
			Assert.False(Shown("popExit"));
			// Taps OK at most 5 times, until the dialog has closed.
			for (int i = 0; i < 5 && Shown("dialogSystem"); i++) p.Do("tap dialogSystem OnClickOk", "wait 1");
			Assert.False(Shown("dialogSystem"));

			// When pd.intro is 0, escape is ignored; setting it back to 1 brings the prompt back,
			// and No closes it without quitting.
			pd.intro = 0;
			p.Do("key escape", "wait 0.1");
			Assert.False(Shown("popExit"));
			pd.intro = 1;
			p.Do("key escape", "wait 0.1");
			Assert.True(Shown("popExit"));
			p.Do("tap popExit OnClickNo", "wait 0.1");
			Assert.False(Shown("popExit"));
			Assert.False(Engine.QuitRequested);
		}
	}

	[Fact]
	public void LogoScenesUpdatePromptOpensTheStorePageAndQuitsOrJustQuits()
	{
		// This start runs without --offline; a server version of 1600 makes LogoScene show the
		// update prompt.
		using (Play p = new Play())
		{
			p.Do("server version 1600");
			p.Until(() => Shown("LogoScene/obj_update"));
			string log;
			log = p.Do("tap LogoScene OnClickGoMarket");
			Assert.Contains("OpenURL: https://www.taptap.com/app/63974", log);
			Assert.True(Engine.QuitRequested);

			// Start restarts the host in the same Play, and the quit button quits while staying on
			// LogoScene.
			p.Start();
			p.Do("server version 1600");
			p.Until(() => Shown("LogoScene/obj_update"));
			p.Do("tap LogoScene OnClickQuit");
			Assert.True(Engine.QuitRequested);
			Assert.Equal("LogoScene", p.Scene);
		}
	}
}
