/*
 * Runs battles in GameScene through Play. Each test starts from MainScene with a hero that Battle
 * prepares, taps battle buttons by name, waits, and checks PersistData, GameData and the
 * GameManager's units and UI. The shared pd, gd and gm come from GameTests. Battle sets pd before
 * tapping Play, so any extra setup has to run in its callback before the scene changes. With the
 * x3 speed buff on, game time runs three times faster than the waits, which the guard and charge
 * timings depend on.
 */
using UnityEngine;
using Xunit;

public class BattleTests : GameTests
{
	// MainScene's Play for a hero of level 20 past the first-run tutorials, with the x3 game speed ad buff running.
	static Play Battle(int stage = 2, System.Action setup = null)
	{
		Play p = Play.Main();
		// Set before the Play tap so the battle starts on this stage.
		pd.curStageNo = stage;
		pd.SetSpeechClear("tutor_play_game");
		pd.SetSpeechClear("tutor_gspeed_buy_ok");
		// Clears any earlier death penalty so it does not scale this battle's exp and gold.
		pd.CleanDeathPenalty();
		pd.heroData.Level = 20;
		// Recomputes the hero's stats from the equipped slots after the level change, so they
		// match level 20.
		pd.SetEquipedSlotStat(pd.heroData);
		// Gives 300 s of the x3 speed ad buff. The first battle test checks that Time.timeScale is
		// 3 with it.
		pd.buffTime[(int)GameType.E_ArtifactType.GSPEED_3X_ADS] = 300f;
		// Runs after the defaults so it can override them, as the time amplifier test does when it
		// zeroes the speed buff.
		if (setup != null) setup();
		// 3 s covers the scene load. If GameScene is not up by then, Battle fails before the test
		// body runs.
		p.Do("tap MainScene OnClickPlay", "wait 3");
		Assert.Equal("GameScene", p.Scene);
		return p;
	}

	[Fact]
	public void AStageRunsItsWavesAndBossThenCreditsTheRewardsAndStartsTheNext()
	{
		using (Play p = Battle(5))
		{
			int gold = pd.gold, boxes = pd.obtainedBoxList.Count;
			Assert.Equal(3f, Time.timeScale);
			p.Until(() => gm.monCamp.cBoss != null); // stage 5's last wave has a boss: a BossUnit, not the last boss (BossKingUnit)
			Assert.True(gm.monCamp.cBoss.GetComponent<BossKingUnit>() == null && !gm.monCamp.isLastBoss);
			// Polls one second at a time, for at most 30 s, until clearing stage 5 moves
			// curStageNo on.
			for (int i = 0; i < 30 && pd.curStageNo == 5; i++) p.Do("wait 1");
			Assert.Equal(6, pd.curStageNo);
			Assert.True(pd.killNum >= 10, "kills " + pd.killNum);
			Assert.True(pd.heroData.Level > 20 || pd.heroData.Exp > 0, "exp " + pd.heroData.Level + " " + pd.heroData.Exp + " " + gm.cHero.unitData.Exp + " " + pd.heroData.MaxExp);
			Assert.True(pd.gold > gold, "gold");
			Assert.True(pd.playTime > 0);
			// The next stage starts again from wave 1.
			Assert.Equal(1, gm.monCamp.curWave);
			p.Until(() => pd.obtainedBoxList.Count > boxes); // the clear's box, once its drop lands (it may fly after the next stage began)
		}
	}

	// Quitting mid-battle: as the app closes every live object gets OnDisable, and GameManager's saves the battle's kills and
	// play time, which the next start reads.
	[Fact]
	public void QuittingMidBattleSavesItsKillsAndPlayTimeForTheNextStart()
	{
		using (Play p = Battle())
		{
			p.Until(() => pd.killNum > 0 && pd.playTime > 0);
			long kills = pd.killNum;
			float time = pd.playTime;
			p.Do("quit");
			// The kill count is already in the ES2 save before the process is replaced.
			Assert.Equal(kills, ES2.Load<long>(pd.GameSaveKey("killNum")));
			// A fresh process before the local start, so the values asserted below are the ones
			// read back from the save.
			Play.NewProcess();
			p.Start("--offline", "--local");
			p.Until("TitleScene");
			Assert.Equal(kills, pd.killNum);
			Assert.Equal(time, pd.playTime);
		}
	}

	[Fact]
	public void KillExpLevelsTheHeroUpWithTheNextLevelsStats()
	{
		using (Play p = Battle())
		{
			HeroUnit hero = gm.cHero;
			// Resets the hero to level 1 with MaxExp from the level table's first row. Adding
			// MaxExp + 5 exp then overflows by 5: level 2 with 5 exp left, and MaxExp and attack
			// from the second row.
			hero.unitData.Level = 1;
			hero.unitData.Exp = 0;
			hero.unitData.MaxExp = GameData.GetInstance().heroLevelDBList[0].Exp;
			hero.SetExp(hero.unitData.MaxExp + 5);
			Assert.Equal(2, pd.heroData.Level);
			Assert.Equal(5, pd.heroData.Exp);
			Assert.Equal(GameData.GetInstance().heroLevelDBList[1].Exp, pd.heroData.MaxExp);
			Assert.Equal(GameData.GetInstance().heroLevelDBList[1].AttackPoint, pd.heroData.AttackPoint);
		}
	}

	[Fact]
	public void HeroButtonsAttackDashBackStepAndUseAPotionWithItsCoolTime()
	{
		using (Play p = Battle())
		{
			HeroUnit hero = gm.cHero;
			p.Do("wait 1");
			float x = hero.transform.position.x;
			// Within 0.2 s the back step moves the hero left by more than half a unit.
			p.Do("tap um OnPressBackStep", "wait 0.2");
			Assert.True(hero.transform.position.x < x - 0.5f, "back step");
			p.Do("tap um OnPressDash");
			// Right after the dash tap, a further Dash() call returns false.
			Assert.False(hero.Dash());
			hero.unitData.HealthPoint = 10;
			pd.potion = 5;
			// Two taps use only one potion, because the second falls inside the cool time.
			p.Do("tap um OnClickUseHp", "tap um OnClickUseHp");
			Assert.Equal(4, pd.potion);
			Assert.True(hero.unitData.HealthPoint > 10);
		}
	}

	[Fact]
	public void HeroDeathOpensContinueAndCountsThePenalty()
	{
		using (Play p = Battle())
		{
			int deaths = pd.deathCount;
			// A large negative health change kills the hero. After 0.1 s, defeat is set, the
			// continue popup shows and the death is counted with stage 2 as its stage.
			gm.cHero.SetHealthPoint(-100000);
			p.Do("wait 0.1");
			Assert.True(GameData.GetInstance().isDefeat);
			Assert.True(gm.um.popContinue.activeSelf);
			Assert.Equal(deaths + 1, pd.deathCount);
			Assert.Equal(2, pd.deathStageNo);
		}
	}

	/// <summary>
	/// Read on each use, so it follows gm.cHero of the running battle.
	/// </summary>
	static HeroUnit hero { get { return gm.cHero; } }

	[Fact]
	public void AttackButtonStrikesAndGreysTheButtonForTheClip()
	{
		using (Play p = Battle())
		{
			// A press during the hero's own attack clip is ignored.
			p.Until(() => p.Do("tap um OnPressHeroAttack") != null && gm.um.spr_attack.alpha == 0.5f);
			Assert.True(hero.curAttackClipTime > 0f);
			p.Until(() => gm.um.spr_attack.alpha == 1f);
		}
	}

	[Fact]
	public void GuardHoldsUntilReleaseWithItsCoolTimeAndCountersDuringTheMarkWindow()
	{
		using (Play p = Battle())
		{
			p.Do("wait 0.3", "tap um OnPressHeroGuard");
			Assert.True(hero.isGuard);
			// A press right after a release falls in the guard cool time and does not guard.
			p.Do("tap um OnReleaseHeroGuard", "tap um OnPressHeroGuard");
			Assert.False(hero.isGuard);
			p.Do("wait 0.3", "tap um OnPressHeroGuard");
			Assert.True(hero.isGuard);
			p.Do("tap um OnReleaseHeroGuard", "wait 0.3");
			// With a monster marked, a guard press counters instead: there is no guard stance and
			// the button dims to 0.5.
			gm.monCamp.SetMarked(true, gm.monsterLayer.GetComponentInChildren<BaseUnit>());
			p.Do("tap um OnPressHeroGuard");
			Assert.False(hero.isGuard);
			Assert.Equal(0.5f, gm.um.spr_guard.alpha);
		}
	}

	[Fact]
	public void SkillAndMagicRunTheirCoolTimes()
	{
		using (Play p = Battle())
		{
			p.Do("wait 0.3", "tap um OnClickHeroSkill");
			Assert.True(hero.isSkill);
			Assert.True(gm.um.txt_skill_time.gameObject.activeSelf);
			float at = Time.time;
			p.Until(() => !gm.um.txt_skill_time.gameObject.activeSelf);
			// Time.time is game time. The countdown label must vanish between one second before
			// and half a second after the skill cool time.
			Assert.InRange(Time.time - at, hero.skillCoolTime - 1f, hero.skillCoolTime + 0.5f);
			p.Do("tap um OnClickMagic");
			Assert.True(gm.um.txt_magic_time.gameObject.activeSelf);
			at = Time.time;
			// The magic cool time comes from the magic table row of the current magic type.
			int cool = GameData.GetInstance().magicDBList[pd.curMagicType].Cool;
			p.Until(() => !gm.um.txt_magic_time.gameObject.activeSelf);
			Assert.InRange(Time.time - at, cool - 1f, cool + 0.5f);
		}
	}

	[Fact]
	public void AutoPotionDrinksBelowHalfHealthFromABattleStockCappedByTheTable()
	{
		using (Play p = Battle(2, () => { pd.autoPotion = true; pd.potion = 20; }))
		{
			// The battle takes only global entry 53 of the 20 potions as its stock for auto use.
			Assert.Equal((int)GameData.GetInstance().globalDBList[53], gm.um.posionNum);
			Assert.True(gm.um.useAutoPosion);
			// Losing 60% of max health drops the hero below half, so one potion is drunk at once:
			// 20 becomes 19 and the battle stock drops by one.
			hero.SetHealthPoint(-(hero.unitData.MaxHealthPoint * 6 / 10));
			Assert.Equal(19, pd.potion);
			Assert.Equal((int)GameData.GetInstance().globalDBList[53] - 1, gm.um.posionNum);
			p.Do("tap um OnClickAutoPosion");
			Assert.False(gm.um.useAutoPosion);
		}
	}

	[Fact]
	public void TimeAmplifierSpeedsTheBattleUpUntilTurnedOffAndCountsItsTimeDown()
	{
		// The speed buff is zeroed so that only the amplifier at level 2 sets the speed, from row
		// 2 of gameSpeedDBList.
		using (Play p = Battle(2, () => { pd.buffTime[(int)GameType.E_ArtifactType.GSPEED_3X_ADS] = 0f; pd.timeAmpliLevel = 2; pd.timeAmpliRemain = 100; }))
		{
			Assert.Equal(GameData.GetInstance().gameSpeedDBList[2].Speed, Time.timeScale);
			// The first tap turns the amplifier off and the speed falls to 1. The second tap turns
			// it back on.
			p.Do("tap um OnClickAmpli");
			Assert.True(1f == Time.timeScale, Time.timeScale + " " + gm.um.isAmpliTime + " " + gm.artiTimeScale + " " + gm.isPause);
			p.Do("tap um OnClickAmpli");
			Assert.Equal(GameData.GetInstance().gameSpeedDBList[2].Speed, Time.timeScale);
			p.Do("wait 2");
			// The remaining count goes down while the amplifier runs: after 2 s of wait it must be
			// between 90 and 99.
			Assert.InRange(pd.timeAmpliRemain, 90, 99);
			// With 1 left it runs out and the speed falls to 1. A tap then opens the amplifier
			// popup instead.
			pd.timeAmpliRemain = 1;
			p.Until(() => Time.timeScale == 1f);
			p.Do("tap um OnClickAmpli");
			Assert.True(gm.um.cPopTimeAmpli.gameObject.activeSelf);
		}
	}

	// A box of this type, as MonCamp drops it (with ad types when ads can show).
	static void DropBox(Play p, GameType.E_ArtifactType type)
	{
		// Makes a box drop, then overwrites its type before the tap so the test chooses the
		// reward.
		gm.um.DropArtifactBox(true);
		gm.um.cDropArtifactBox.artiType = type;
		p.Do("tap rewardLayer/ARTIFACT_BOX OnClick");
	}

	[Fact]
	public void AnArtifactBoxGivesItsTimedBuff()
	{
		using (Play p = Battle())
		{
			DropBox(p, GameType.E_ArtifactType.STAT_UP);
			// The buff time must equal the table row's Sec to one decimal place.
			Assert.Equal(GameData.GetInstance().artifactDBList[1].Sec, pd.buffTime[1], 1);
			Assert.True(gm.unitCamp.isStatUp);
		}
	}

	[Fact]
	public void AnAdArtifactBoxPaysAfterAFinishedAdNotACancelledOneAndItsBuffOutlastsTheScene()
	{
		using (Play p = Battle())
		{
			int exp = (int)GameType.E_ArtifactType.EXP_2X_ADS;
			// The ad result is queued before the box: a cancelled ad pays nothing and the battle
			// resumes with the buff still at 0.
			p.Do("ads cancel");
			DropBox(p, GameType.E_ArtifactType.EXP_2X_ADS);
			Assert.True(gm.um.cPopArtifact.gameObject.activeSelf);
			p.Do("tap cPopArtifact OnClickYes");
			p.Until(() => !gm.isPause);
			Assert.Equal(0f, pd.buffTime[exp]);
			p.Do("ads finish");
			DropBox(p, GameType.E_ArtifactType.EXP_2X_ADS);
			p.Do("tap cPopArtifact OnClickYes");
			p.Until(() => pd.buffTime[exp] > 0f);
			// The trip to MainScene and back checks that the buff time survives both scene changes
			// and still sets the exp percent from the table's Param1.
			p.Do("tap um OnClickGoMain");
			p.Until("MainScene");
			p.Do("tap MainScene OnClickPlay");
			p.Until("GameScene");
			p.Do("wait 1");
			Assert.InRange(pd.buffTime[exp], 200f, 300f);
			Assert.Equal((int)GameData.GetInstance().artifactDBList[exp].Param1, gm.arti_exp_per);
		}
	}

	[Fact]
	public void TappingTheGoldGoblinPaysEachRewardOnceWhenItsDropLands()
	{
		using (Play p = Battle())
		{
			// A fixed seed keeps the goblin's rolls the same on each run.
			Random.InitState(5);
			gd.goldGoblinDBList[0].GoblinRoomRate = 0; // no portal: its rewards are this test's
			gm.monCamp.GenerateGoldGoblin();
			NpcUnit goblin = gm.monsterLayer.GetComponentInChildren<NpcUnit>();
			string tap = "tap monsterLayer/" + goblin.name + " OnClick";
			// Nine taps first, so the next tap is the touch count's hit.
			for (int i = 0; i < 9; i++) p.Do(tap);
			int gold = pd.gold, stone = pd.stone, ether = pd.ether;
			p.Do(tap); // the touch count's hit: its rewards fly out as drops, not straight into the purse
			Assert.Equal(gold, pd.gold);
			Assert.Equal(stone, pd.stone);
			// 6 s lets the drops land. At least one of gold, stone or ether must have risen.
			p.Do("wait 6");
			Assert.True(pd.gold > gold || pd.stone > stone || pd.ether > ether);
		}
	}

	// A goblin hit rolls GoblinRoomRate for the portal: yes plays the goblin stage, whose gold lands at its clear, then the
	// stage the hero was on goes on.
	[Fact]
	public void AGoblinHitOpensThePortalToTheGoblinStageWhichPaysItsGoldThenTheStageGoesOn()
	{
		using (Play p = Battle())
		{
			gd.goldGoblinDBList[0].GoblinRoomRate = 10000; // the first hit opens it
			gm.monCamp.GenerateGoldGoblin();
			string tap = "tap monsterLayer/" + gm.monsterLayer.GetComponentInChildren<NpcUnit>().name + " OnClick";
			// Ten taps reach the hit that rolls for the portal. The portal popup shows with the
			// battle paused.
			for (int i = 0; i < 10; i++) p.Do(tap);
			Assert.True(gm.um.popGoblinPotal.activeSelf && gm.isPause);
			p.Do("tap popGoblinPotal OnClickYes");
			Assert.Equal(GameType.E_StageMode.GOBLIN, gd.stageMode);
			Assert.False(gm.isPause);
			int gold = pd.gold, stageGold = gm.monCamp.stageGold;
			// The goblin stage's gold is stage 2's entry Gold times the goblin entry's Gold
			// factor.
			Assert.Equal(gd.GetStageEntry(2).Gold * gd.goblinStageEntryDBList[0].Gold, stageGold);
			// NORMAL mode returns after the goblin stage clears. Gold has then grown by at least
			// stageGold and the stage is still 2.
			p.Until(() => gd.stageMode == GameType.E_StageMode.NORMAL);
			Assert.True(pd.gold >= gold + stageGold, pd.gold + " " + gold + " " + stageGold);
			Assert.Equal(2, pd.curStageNo);
		}
	}

	[Fact]
	public void ContinueRevivesTheHeroForStonesAndIsRefusedWithoutThem()
	{
		using (Play p = Battle())
		{
			// 100 stones is below the revive price: the popup stays and nothing is spent. With 300
			// the revive costs 200, leaving 100.
			pd.stone = 100;
			hero.SetHealthPoint(-100000);
			p.Do("tap popContinue OnClickYes");
			Assert.True(gm.um.popContinue.activeSelf);
			Assert.Equal(100, pd.stone);
			pd.stone = 300;
			p.Do("tap popContinue OnClickYes");
			Assert.False(gm.um.popContinue.activeSelf);
			Assert.Equal(100, pd.stone);
			Assert.False(hero.isDead);
			Assert.False(GameData.GetInstance().isDefeat);
		}
	}

	[Fact]
	public void GivingUpGoesBackAStageWithTheDeathPenaltyOnExpAndGoldAndTheHeroFightsAgain()
	{
		using (Play p = Battle(3))
		{
			hero.SetHealthPoint(-100000);
			// Giving up on stage 3 goes back to stage 2 and records 3 as the death stage. The
			// penalty then pays less than 1000 of 1000 exp and less than full gold.
			p.Do("tap popContinue OnClickNo");
			p.Until(() => pd.curStageNo == 2);
			p.Do("wait 1");
			Assert.False(GameData.GetInstance().isDefeat);
			Assert.Equal(3, pd.deathStageNo);
			Assert.True(gm.GetExpAdjustingDeathPenalty(1000) < 1000);
			Assert.True(gm.GetGoldPenaltyRatioPercent() < 100);
			long kills = pd.killNum; // the hero fights again: kills count, and the pause button answers
			p.Until(() => pd.killNum > kills);
			p.Do("tap um OnClickPause");
			Assert.True(gm.um.popPause.activeSelf);
		}
	}

	[Fact]
	public void PauseHoldsTheBattleAndGoesToMain()
	{
		using (Play p = Battle())
		{
			// The 1 s wait checks that the pause holds. Continue clears it, and the second pause
			// leaves through GoMain.
			p.Do("tap um OnClickPause", "wait 1");
			Assert.True(gm.isPause);
			Assert.True(gm.um.popPause.activeSelf);
			p.Do("tap popPause OnClickContinue");
			Assert.False(gm.isPause);
			p.Do("tap um OnClickPause", "wait 1", "tap popPause OnClickGoMain");
			p.Until("MainScene");
		}
	}

	[Fact]
	public void AReservedGoMainLeavesAtTheNextStageChange()
	{
		using (Play p = Battle(3))
		{
			// The reserve shows a check mark. Leaving waits for the next stage change, here the
			// fall back from stage 3, so stage 2 is saved.
			p.Do("tap um OnClickReservMain");
			Assert.True(gm.um.checkGoMain.activeSelf);
			hero.SetHealthPoint(-100000);
			p.Do("tap popContinue OnClickNo");
			p.Until("MainScene");
			Assert.Equal(2, pd.curStageNo);
		}
	}
	// With the shield WS_2_0 worn (its charge 2 s is 0.67 s of wait at x3): a guard released early does not strike, one
	// held for the charge strikes with the shield on release; a hit on the shield guard loses blockDamageRate percent.
	[Fact]
	public void AShieldGuardHeldForItsChargeStrikesOnReleaseAndBlocksItsRateOfAHit()
	{
		// The shield goes into the current set's SUB slot in setup, before GameScene starts.
		using (Play p = Battle(2, () => pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.SUB] = GameObject.Find("MainScene").GetComponent<MainScene>().cPopEquip.ObtainEquipItem("WS_2_0", 0, "", false)))
		{
			// 0.3 s of hold is short of the 0.67 s charge, so the release makes no shield strike.
			p.Do("wait 0.3", "tap um OnPressHeroGuard", "wait 0.3");
			Assert.True(hero.isGuard);
			p.Do("tap um OnReleaseHeroGuard");
			Assert.NotEqual(GameType.E_AttackStyle.ATTACK_SHIELD, hero.attackStyle);
			// 1 s covers the charge. While the guard is held, a hit with 1000 attack and no
			// critical lands on a hero with 100000 health, and the health lost is the blocked
			// damage.
			p.Do("wait 0.3", "tap um OnPressHeroGuard", "wait 1");
			BaseUnit mon = gm.monsterLayer.GetComponentInChildren<BaseUnit>();
			mon.unitData.AttackPoint = 1000;
			mon.unitData.CriticalRate = 0f;
			hero.unitData.MaxHealthPoint = hero.unitData.HealthPoint = 100000;
			HitOptionDamage hit = Resources.Load<GameObject>("Prefabs/Shot/Attack").GetComponent<HitOptionDamage>();
			hit.Hited(hero, mon);
			long blocked = 100000 - hero.unitData.HealthPoint;
			Assert.DoesNotContain("Exception", p.Do("tap um OnReleaseHeroGuard"));
			Assert.Equal(GameType.E_AttackStyle.ATTACK_SHIELD, hero.attackStyle);
			long hp = hero.unitData.HealthPoint;
			hit.Hited(hero, mon);
			// The same hit lands again unguarded after the release. That damage, reduced by
			// blockDamageRate percent, must match the guarded loss within 1. For example, 1000
			// open damage at rate 30 gives 700.
			long open = (hp - hero.unitData.HealthPoint) * (100 - Resources.Load<GameObject>("Prefabs/Equip/Sub/WS_2_0").GetComponent<EquipShield>().blockDamageRate) / 100;
			Assert.InRange(blocked, open - 1, open + 1);
		}
	}
}
