using System.Linq;
using UnityEngine;
using Xunit;

// The story dialogs and tutorial steps the battle triggers: the first-run chain (MainScene's "게임시작" -> the tutorial
// battle and its steps), the stage speeches and the gifts MainScene hands out after them.
public class StoryTests
{
	static PersistData pd { get { return PersistData.GetInstance(); } }
	static GameData gd { get { return GameData.GetInstance(); } }
	static GameManager gm { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }

	// Taps the open dialog through (a tap finishes a line's typing, the next goes on) until it closes.
	static void TapThrough(Play p, string dialog)
	{
		p.Until(() => GameObject.Find(dialog) != null);
		p.Until(() => { p.Do("tap " + dialog + " OnClickOk"); return GameObject.Find(dialog) == null; });
	}

	// A start after the intro, with the hero named, before the first battle (PlayerPrefs "intro" 0).
	static Play FirstRun()
	{
		Play p = new Play("--offline");
		PlayerPrefs.SetInt("intro", 0);
		PlayerPrefs.SetString("heroname", "Tester");
		p.Until("TitleScene");
		p.Do("wait 1.5", "tap TitleScene OnClickTapTo");
		p.Until("MainScene");
		return p;
	}

	// MainScene's Play at a stage, for a hero past the first-run battle and MainScene's tutorials.
	static Play Battle(int stage)
	{
		Play p = Play.Main();
		pd.curStageNo = pd.maxStage = stage;
		pd.SetSpeechClear("tutor_play_game");
		pd.heroData.Level = 20;
		pd.SetEquipedSlotStat(pd.heroData);
		p.Do("tap MainScene OnClickPlay");
		p.Until("GameScene");
		return p;
	}

	[Fact]
	public void TheFirstRunsDialogStartsTheTutorialBattleWhoseFirstSpeechQueuesTheDescStep()
	{
		using (Play p = FirstRun())
		{
			TapThrough(p, "MainScene/dialogSystem");
			Assert.Equal("게임시작", GameObject.Find("MainScene").GetComponent<MainScene>().dialogSystem.speechId);
			p.Until("GameScene");
			Assert.Equal(1, pd.curStageNo);
			TapThrough(p, "GameManager/um/dialogSystem");
			Assert.True(pd.speechClearList.ContainsKey("1"));
			// Speech 1 queues the tutorial description (UIManager.Tutor_Desc) a second after it closes.
			Assert.True(gm.um.IsInvoking("Tutor_Desc"));
		}
	}

	[Fact]
	public void Speech4EndsTheTutorialBattleAndMainSceneGivesTheFirstSwordAndShield()
	{
		using (Play p = FirstRun())
		{
			pd.curStageNo = 4;
			pd.SetSpeechClear("게임시작");
			TapThrough(p, "MainScene/dialogSystem");
			p.Until("GameScene");
			TapThrough(p, "GameManager/um/dialogSystem");
			Assert.Equal(1, pd.intro);
			Assert.Equal(1, PlayerPrefs.GetInt("intro"));
			Assert.Equal("장비획득4", PlayerPrefs.GetString("speech"));
			p.Until("MainScene");
			TapThrough(p, "MainScene/dialogSystem");
			Assert.False(PlayerPrefs.HasKey("speech"));
			Assert.Equal(new[] { "W_2_0", "WS_2_0" }, pd.equipItemList.Select(e => e.EquipId).ToArray());
			// The equipment tutorial follows the gift.
			Assert.True(GameObject.Find("tutor_equip_btn") != null);
		}
	}

	[Theory]
	[InlineData(31, new[] { "W_1_0", "WS_1_0" })]
	[InlineData(201, new[] { "W_0_21" })]
	public void TheStageSpeechesOf31And201SendTheHeroToMainSceneForTheirGift(int stage, string[] gift)
	{
		using (Play p = Battle(stage))
		{
			int items = pd.equipItemList.Count;
			TapThrough(p, "GameManager/um/dialogSystem");
			Assert.Equal("장비획득" + stage, PlayerPrefs.GetString("speech"));
			p.Until("MainScene");
			TapThrough(p, "MainScene/dialogSystem");
			Assert.Equal(gift, pd.equipItemList.Select(e => e.EquipId).Skip(items).ToArray());
		}
	}

	[Fact]
	public void AStageSpeechPlaysOnceAndSpeech3BringsTheArcherIntoTheBattle()
	{
		using (Play p = Battle(3))
		{
			int friends = gm.unitLayer.GetComponentsInChildren<FriendUnit>().Length;
			TapThrough(p, "GameManager/um/dialogSystem");
			Assert.True(pd.speechClearList.ContainsKey("3"));
			Assert.Equal(friends + 1, gm.unitLayer.GetComponentsInChildren<FriendUnit>().Length);
			Assert.Contains(gm.unitLayer.GetComponentsInChildren<FriendUnit>(), f => f.unitData.UnitId == "F_1_Archer");
			Assert.Equal("GameScene", p.Scene);
			p.Do("wait 3");
			Assert.Null(GameObject.Find("GameManager/um/dialogSystem"));
		}
	}
}
