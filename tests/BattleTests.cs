using UnityEngine;
using Xunit;

public class BattleTests
{
	static PersistData pd { get { return PersistData.GetInstance(); } }
	static GameManager gm { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }

	// MainScene's Play for a hero of level 20 past the first-run tutorials, with the x3 game speed ad buff running.
	static Play Battle(int stage = 2)
	{
		Play p = Play.Main();
		pd.curStageNo = stage;
		pd.SetSpeechClear("tutor_play_game");
		pd.SetSpeechClear("tutor_gspeed_buy_ok");
		pd.CleanDeathPenalty();
		pd.heroData.Level = 20;
		pd.SetEquipedSlotStat(pd.heroData);
		pd.buffTime[(int)GameType.E_ArtifactType.GSPEED_3X_ADS] = 300f;
		p.Do("tap MainScene OnClickPlay", "wait 3");
		Assert.Equal("GameScene", p.Scene);
		return p;
	}

	[Fact]
	public void AStageRunsItsWavesAndBossThenCreditsTheRewardsAndStartsTheNext()
	{
		using (Play p = Battle())
		{
			int gold = pd.gold, boxes = pd.obtainedBoxList.Count;
			Assert.Equal(3f, Time.timeScale);
			for (int i = 0; i < 30 && pd.curStageNo == 2; i++) p.Do("wait 1");
			Assert.Equal(3, pd.curStageNo);
			Assert.True(pd.killNum >= 10, "kills " + pd.killNum);
			Assert.True(pd.heroData.Level > 20 || pd.heroData.Exp > 0, "exp " + pd.heroData.Level + " " + pd.heroData.Exp + " " + gm.cHero.unitData.Exp + " " + pd.heroData.MaxExp);
			Assert.True(pd.gold > gold, "gold");
			Assert.True(pd.obtainedBoxList.Count > boxes, "box");
			Assert.True(pd.playTime > 0);
			Assert.Equal(1, gm.monCamp.curWave);
		}
	}

	[Fact]
	public void KillExpLevelsTheHeroUpWithTheNextLevelsStats()
	{
		using (Play p = Battle())
		{
			HeroUnit hero = gm.cHero;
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
			p.Do("tap um OnPressBackStep", "wait 0.2");
			Assert.True(hero.transform.position.x < x - 0.5f, "back step");
			p.Do("tap um OnPressDash");
			Assert.False(hero.Dash());
			hero.unitData.HealthPoint = 10;
			pd.potion = 5;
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
			gm.cHero.SetHealthPoint(-100000);
			p.Do("wait 0.1");
			Assert.True(GameData.GetInstance().isDefeat);
			Assert.True(gm.um.popContinue.activeSelf);
			Assert.Equal(deaths + 1, pd.deathCount);
			Assert.Equal(2, pd.deathStageNo);
		}
	}
}
