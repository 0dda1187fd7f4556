/*
 * Drives the running game through the Play harness, whose typed commands tap a handler, wait, or
 * show a label's text, and checks the game state between steps. Main and Played both return a Play
 * already in MainScene. Main unlocks the dungeon and sets level, attack and both currencies by
 * hand, while Played reaches its hero only through the first run's taps and waiting. The dungeon
 * tests cover a tier-1 clear, the entry costs and refusals, and the time limit. The rebirth tests
 * cover the plain and stone-paid rebirths and the minimum stage, and every test disposes its Play
 * through using.
 */
using UnityEngine;
using Xunit;

// The dungeon (PopDungeon -> GameScene rooms and boss -> MainScene's result) and the rebirth, from MainScene as a
// player past the first-run tutorials.
public class DungeonTests : GameTests
{
	// MainScene with the dungeon unlocked (stage 10 reached, the dungeon cartoon seen) for a level-30 hero with strong gear.
	static Play Main(int tickets, int stones)
	{
		// The assignments below run after Play.Main() returns, so they replace whatever the
		// started game loaded.
		Play p = Play.Main();
		pd.maxStage = pd.curStageNo = 10;
		pd.SetSpeechClear("tutor_play_game");
		PlayerPrefs.SetInt("cartoon_dungeon", 1);
		pd.heroData.Level = 30;
		// Level is set before SetEquipedSlotStat and AttackPoint after it, so whatever that call
		// works out for attack, the hero enters the dungeon with 3000.
		pd.SetEquipedSlotStat(pd.heroData);
		pd.heroData.AttackPoint = 3000;
		pd.ticket = tickets;
		pd.stone = stones;
		return p;
	}

	// MainScene for a hero as the first run leaves him: the first run's gear (speech 4's sword and shield, the tutorial
	// box's armor) worn by taps, and stages 1-3 played by waiting, so his level is what they gave (none is set by hand).
	static Play Played()
	{
		Play p = Play.PastTutorials("1", "3", "4");
		PlayerPrefs.SetInt("cartoon_dungeon", 1);
		MainScene main = GameObject.Find("MainScene").GetComponent<MainScene>();
		EquipData[] gear = { main.cPopEquip.ObtainEquipItem("W_2_0", 0, false), main.cPopEquip.ObtainEquipItem("WS_2_0", 0, false), main.cPopEquip.ObtainEquipItem("A_0_21", 0, false) };
		p.Do("tap MainScene OnClickManageEquip");
		// Each slot name is built from the item's index in the item list at the moment of its tap,
		// so each tap follows its item wherever the list holds it.
		foreach (EquipData item in gear) p.Do("tap PopEquip/contents/Slot_" + pd.equipItemList.IndexOf(item), "tap cPopEquipInfo OnClickEquip");
		p.Do("tap PopEquip OnClickClose", "tap MainScene OnClickPlay");
		// The hero fights on his own; a stage takes about a minute.
		for (int stage = 2; stage <= 4; stage++)
		{
			p.Do("wait 40");
			// The loop ends with the hero at stage 4, so stages 1 to 3 have each been cleared.
			p.Until(() => pd.curStageNo == stage);
		}
		p.Do("tap um OnClickGoMain");
		p.Until("MainScene");
		p.Do("wait 2");
		return p;
	}

	[Fact]
	public void Tier1IsWonByAHeroOfStages1To3InTheFirstRunsGearItsRoomsRunUntilTheBossGaugeThenTheBossAndMainSceneShowsTheRewards()
	{
		using (Play p = Played())
		{
			Assert.InRange(pd.heroData.Level, 2, 4);
			pd.ticket = 1;
			// Clearing the list makes boxes 0 below, so the later count only has to grow to show
			// the boss's drop.
			pd.obtainedBoxList.Clear(); // the stages' boxes opened: room for the boss's
			int awStone = pd.awStone, boxes = pd.obtainedBoxList.Count;
			p.Do("tap MainScene OnClickManageDungeon", "tap PopDungeon OnClickChallenge", "tap cPopEnterDungeon OnClickYes");
			p.Until("GameScene");
			Assert.Equal(0, pd.ticket);
			Assert.Contains(gd.curDungeonNo, gd.challengeTierDBList[0].StageNo);
			p.Until(() => gd.isDungeonBoss);
			Assert.Equal(gd.challengeTierDBList[0].BossStageNo[0], gd.curDungeonNo);
			p.Until("MainScene");
			p.Do("wait 2");
			Assert.True(GameObject.Find("cPopChallengeResult") != null, "result popup");
			// show prints the label as a path, then ': ', then the text; the split keeps the part
			// after that separator.
			Assert.Equal(gd.dungeonRwdAwStone.ToString(), p.Do("show cPopChallengeResult/txt_awStone").Split(": ")[1].Trim());
			Assert.True(gd.dungeonRwdAwStone > 0);
			Assert.Equal(awStone + gd.dungeonRwdAwStone, pd.awStone);
			Assert.True(pd.obtainedBoxList.Count > boxes, "boss boxes");
			Assert.Equal(GameType.E_StageMode.NORMAL, gd.stageMode);
			// Stage 4 is where Played left the hero, so the dungeon run neither advanced nor reset
			// the normal stages.
			Assert.Equal(4, pd.curStageNo);
		}
	}

	[Fact]
	public void EntryTakesATicketElseTheTiersStonesAndIsRefusedWithoutEitherOrBeforeItUnlocks()
	{
		using (Play p = Main(0, 45))
		{
			// Slot_1 chooses the second tier, so its own Stone price is charged when no ticket is
			// held.
			p.Do("tap MainScene OnClickManageDungeon", "tap Slot_1", "tap PopDungeon OnClickChallenge", "tap cPopEnterDungeon OnClickYes");
			p.Until("GameScene");
			Assert.Equal(1, gd.dungeonTierIdx);
			Assert.Equal(45 - gd.challengeTierDBList[1].Stone, pd.stone);
		}
		using (Play p = Main(0, 10))
		{
			p.Do("tap MainScene OnClickManageDungeon", "tap PopDungeon OnClickChallenge", "tap cPopEnterDungeon OnClickYes");
			Assert.Contains(gd.GetTxt("TXT_LACK_STONE"), p.Do("show cLineMsg"));
			p.Do("wait 2");
			Assert.Equal("MainScene", p.Scene);
			Assert.Equal(10, pd.stone);
			Assert.Equal(GameType.E_StageMode.NORMAL, gd.stageMode);
			// With maxStage exactly at tier 0's UnlockStage, the dungeon button opens no
			// PopDungeon, so the unlock needs more than that stage.
			pd.maxStage = gd.challengeTierDBList[0].UnlockStage;
			p.Do("tap PopDungeon OnClickClose", "tap MainScene OnClickManageDungeon");
			Assert.Null(GameObject.Find("PopDungeon"));
		}
	}

	[Fact]
	public void TheTimeLimitDefeatsTheHeroWithoutADeathPenaltyAndGivingUpGoesBackToMain()
	{
		using (Play p = Main(1, 0))
		{
			// Shrinking tier 0's Time to 2 makes the limit run out long before the boss.
			gd.challengeTierDBList[0].Time = 2;
			int deaths = pd.deathCount;
			p.Do("tap MainScene OnClickManageDungeon", "tap PopDungeon OnClickChallenge", "tap cPopEnterDungeon OnClickYes");
			p.Until("GameScene");
			p.Until(() => gd.isDefeat);
			Assert.True(gm.cHero.isDead);
			// A timeout counts as a defeat, yet the death count stays where it was.
			Assert.Equal(deaths, pd.deathCount);
			Assert.True(gm.um.popContinue.activeSelf);
			p.Do("tap popContinue OnClickNo");
			p.Until("MainScene");
			p.Do("wait 2");
			Assert.True(GameObject.Find("cPopChallengeResult") != null, "result popup");
		}
	}
}

// The rebirth (the battle's rebirth button from stage Rebirth_Min_Stage on) and its result in MainScene.
public class RebirthTests : GameTests
{
	[Fact]
	public void RebirthGrantsTheStagesSoulRestartsAtStageOneAndMainSceneShowsTheResult()
	{
		using (Play p = Play.Battle(7, "tutor_gspeed_buy_ok"))
		{
			// The soul gain is stage 7's SOUL ability cut to an int, read before any tap changes
			// the state.
			int soul = pd.soul, stone = pd.stone, gain = (int)gd.GetStageAbility(7, GameType.E_StageAbility.SOUL);
			p.Do("wait 1");
			Assert.True(GameObject.Find("btn_rebirth") != null, "rebirth button");
			p.Do("tap btn_rebirth OnClickRebirth");
			Assert.Equal(gain.ToString(), p.Do("show popRebirth/txt_soul").Split(": ")[1].Trim());
			p.Do("tap popRebirth OnClickYes");
			Assert.Equal(soul + gain, pd.soul);
			Assert.Equal(stone, pd.stone);
			Assert.Equal(1, pd.curStageNo);
			Assert.Equal(0, pd.heroData.Exp);
			Assert.Equal(1, pd.rebirthNum);
			p.Until("MainScene");
			p.Until(() => GameObject.Find("cPopRebirthResult") != null);
			Assert.Equal(gain.ToString(), p.Do("show cPopRebirthResult/txt_token").Split(": ")[1].Trim());
			p.Do("tap cPopRebirthResult OnClickOk");
			Assert.Equal("1", p.Do("show txt_rebirth_num").Split(": ")[1].Trim());
			// A new start reads the count, the stage and the soul back.
			p.Start("--offline");
			p.Until("TitleScene");
			Assert.Equal(1, pd.rebirthNum);
			Assert.Equal(1, pd.curStageNo);
			Assert.Equal(soul + gain, pd.soul);
		}
	}

	[Fact]
	public void TheBetterRebirthCostsStonesForMoreSoulAndIsRefusedWithoutThem()
	{
		using (Play p = Play.Battle(7, "tutor_gspeed_buy_ok"))
		{
			// Global entry 43 is read as the better rebirth's stone price and entry 42 as its soul
			// bonus in percent.
			int gain = (int)gd.GetStageAbility(7, GameType.E_StageAbility.SOUL), cost = (int)gd.globalDBList[43], soul = pd.soul;
			pd.stone = cost - 1;
			// With one stone short the tap is refused, and stage 7 and the soul stay as they were.
			p.Do("wait 1", "tap btn_rebirth OnClickRebirth", "tap popRebirth OnClickYesBetter");
			Assert.Equal(soul, pd.soul);
			Assert.Equal(7, pd.curStageNo);
			Assert.Contains(gd.GetTxt("TXT_LACK_STONE"), p.Do("show cLineMsg"));
			pd.stone = cost;
			p.Do("tap popRebirth OnClickYesBetter");
			Assert.Equal(0, pd.stone);
			// The bonus is truncated on its own: with a gain of 7 and an entry 42 of 30, 7 × 30 /
			// 100 = 2.1 adds 2, so the soul rises by 9.
			Assert.Equal(soul + gain + (int)(gain * gd.globalDBList[42] / 100f), pd.soul);
			Assert.Equal(1, pd.curStageNo);
			p.Until("MainScene");
			p.Until(() => GameObject.Find("cPopRebirthResult") != null);
			Assert.Contains("+" + (int)(gain * gd.globalDBList[42] / 100f), p.Do("show cPopRebirthResult/txt_token"));
		}
	}

	[Fact]
	public void TheRebirthButtonWaitsForTheMinimumStage()
	{
		using (Play p = Play.Battle(4, "tutor_gspeed_buy_ok"))
		{
			// Stage 4 is below this minimum of 5, so the battle shows no rebirth button.
			Assert.Equal(5, pd.minRebirthStage);
			p.Do("wait 1");
			Assert.Null(GameObject.Find("btn_rebirth"));
		}
	}
}
