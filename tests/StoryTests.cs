using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The story dialogs and tutorial steps the battle triggers: the first-run chain (MainScene's "게임시작" -> the tutorial
// battle and its steps), the stage speeches and the gifts MainScene hands out after them.
public class StoryTests : GameTests
{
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

	[Theory]
	[InlineData(31, new[] { "W_1_0", "WS_1_0" })]
	[InlineData(201, new[] { "W_0_21" })]
	public void TheStageSpeechesOf31And201SendTheHeroToMainSceneForTheirGift(int stage, string[] gift)
	{
		using (Play p = Play.Battle(stage))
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
		using (Play p = Play.Battle(3))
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

	// The first-run tutorial battle from the start to its end, every step by the tap it asks for: speech 1, the
	// description, the gold goblin and the counter (stage 1), the time amplifier and the artifact box (stage 2), the
	// archer (speech 3) and speech 4, which ends the first run; the hero fights on with the attack and skill buttons.
	[Fact]
	public void TheFirstRunsTutorialBattleRunsByTapsThroughStages1To3ToSpeech4AndMainScenesGift()
	{
		using (Play p = FirstRun())
		{
			Random.InitState(5);
			TapThrough(p, "MainScene/dialogSystem");
			p.Until("GameScene");
			List<string> steps = new List<string>();
			for (int i = 0; i < 3000 && pd.intro == 0; i++)
			{
				string step = new[] { "tutor_desc", "tutor_goblin", "tutor_counter", "tutor_box", "tutor_gspeed", "tutor_gspeed_buy", "tutor_gspeed_buy_ok" }.FirstOrDefault(t => GameObject.Find(t) != null);
				if (step != null) steps.Add(step);
				if (GameObject.Find("GameManager/um/dialogSystem") != null)
				{
					steps.Add(gm.um.dialogSystem.speechId);
					TapThrough(p, "GameManager/um/dialogSystem");
					if (steps.Last() == "3") Assert.Contains(gm.unitLayer.GetComponentsInChildren<FriendUnit>(), f => f.unitData.UnitId == "F_1_Archer");
				}
				else if (step == "tutor_desc") p.Do("tap tutor_desc ClickEvent");
				else if (step == "tutor_goblin") Tap(p, gm.GetComponentsInChildren<NpcUnit>()[0], "OnClick");
				else if (step == "tutor_counter") p.Do("tap um OnPressHeroGuard");
				else if (step == "tutor_box") Tap(p, gm.GetComponentsInChildren<DropArtifactBox>()[0], "OnClick");
				else if (step == "tutor_gspeed") p.Do("tap tutor_gspeed OnClickAmpli");
				else if (step == "tutor_gspeed_buy") p.Do("tap cPopTimeAmpli OnClickSlot2");
				else if (step == "tutor_gspeed_buy_ok") p.Do("tap cPopTimeAmpli OnClickSlot2Yes");
				else
				{
					p.Do("tap um OnPressHeroAttack", "tap um OnClickHeroSkill", "wait 0.1");
					Assert.False(gm.cHero.isDead, "the hero fell in stage " + pd.curStageNo + " wave " + gm.monCamp.curWave);
				}
			}
			Assert.Equal(new[] { "1", "tutor_desc", "tutor_goblin", "tutor_counter", "tutor_gspeed", "tutor_gspeed_buy", "tutor_gspeed_buy_ok", "tutor_box", "3", "4" }, steps);
			Assert.All(steps, s => Assert.True(pd.speechClearList.ContainsKey(s)));
			Assert.Equal(1, PlayerPrefs.GetInt("intro"));
			p.Until("MainScene");
			TapThrough(p, "MainScene/dialogSystem");
			Assert.Equal(new[] { "W_2_0", "WS_2_0" }, pd.equipItemList.Select(e => e.EquipId).ToArray());
		}
	}
}
