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

	// A tap on a unit or box the battle spawned (its path in the scene).
	static void Tap(Play p, Component c, string handler)
	{
		string path = c.name;
		for (Transform t = c.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		p.Do("tap " + path + " " + handler);
	}

	// The player fights on (the attack button, the skill when it is ready) until done.
	static void Fight(Play p, System.Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++) p.Do("tap um OnPressHeroAttack", "tap um OnClickHeroSkill", "wait 0.1");
		Assert.True(done(), "hero hp " + gm.cHero.unitData.HealthPoint + " stage " + pd.curStageNo + " wave " + gm.monCamp.curWave);
	}

	// The first-run tutorial battle from the start: speech 1, the description, the gold goblin.
	[Fact]
	public void TheFirstRunsTutorialBattleClearsTheDescAndGoblinStepsByTaps()
	{
		using (Play p = FirstRun())
		{
			Random.InitState(5);
			TapThrough(p, "MainScene/dialogSystem");
			p.Until("GameScene");
			TapThrough(p, "GameManager/um/dialogSystem");
			// Speech 1 -> the description, which pauses the battle until its panel is tapped.
			p.Until(() => GameObject.Find("tutor_desc") != null);
			Assert.True(gm.isPause && gd.isTutor);
			p.Do("tap tutor_desc ClickEvent");
			Assert.True(pd.speechClearList.ContainsKey("tutor_desc"));
			Assert.False(gm.isPause || gd.isTutor || GameObject.Find("tutor_desc") != null);
			// Wave 2: the gold goblin walks up; its panel opens when the hero nears it, a tap on the goblin clears it.
			Fight(p, () => GameObject.Find("tutor_goblin") != null);
			Assert.True(gm.isPause);
			Tap(p, gm.GetComponentsInChildren<NpcUnit>()[0], "OnClick");
			Assert.True(pd.speechClearList.ContainsKey("tutor_goblin"));
			Assert.False(gm.isPause);
			// Left: the counter step (wave 3) onward; a level-1 hero falls in wave 3 before the elite's panel opens.
		}
	}
}
