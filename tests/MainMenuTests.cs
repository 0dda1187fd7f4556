// MainScene jobs: open stored boxes, change the magic, jump stages.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each helper and test below reads the game's singletons through pd and gd, and drives MainScene
/// with typed lines passed to Play.Do.
/// </summary>
public class MainMenuTests : GameTests
{
	/// <summary>
	/// Returns the whole dump that "show cLineMsg" prints, so callers check it with Contains rather
	/// than Equal.
	/// </summary>
	static string Msg(Play p) { return p.Do("show cLineMsg"); }

	// The stage and cost the jump popup shows.
	static string Jump(Play p)
	{
		// The popup dump has one line per label; for each label the text after ": " is taken,
		// giving for example "11 for 10". First throws if either label is missing.
		string[] l = p.Do("show popStageChange").Split('\n');
		return l.First(x => x.Contains("txt_stage: ")).Split(": ")[1].Trim() + " for " + l.First(x => x.Contains("txt_cost: ")).Split(": ")[1].Trim();
	}

	/// <summary>
	/// For stages below 1000 the cost equals the stage number; from 1000 up it is stage*stage/1000,
	/// truncated. For example, 1010 gives about 1010*1.01 = 1020.1, which becomes 1020. A jump
	/// costs StageCost(target) minus StageCost(current), so 1000 to 1010 costs 20.
	/// </summary>
	static int StageCost(int stage) { return stage < 1000 ? stage : (int)(stage * (stage * 0.001f)); }

	// Boxes the player got earlier (as a mail gift hands them over), rolled on a seeded Random.
	static BoxData[] Boxes(int seed, params string[] rewardIds)
	{
		// The seed is set first so that the contents ReceivedItem rolls for each box are the same
		// on every run.
		Random.InitState(seed);
		// FindObjectOfType needs MainScene to be loaded, so this helper is only called after
		// Play.Main.
		foreach (string id in rewardIds) Object.FindObjectOfType<MainScene>().ReceivedItem("box:" + id, 1);
		// The whole stored list is returned, so the indexes match rewardIds only when the list was
		// empty beforehand.
		return pd.obtainedBoxList.ToArray();
	}

	/// <summary>
	/// Any type other than stone, ether or gold maps to -1.
	/// </summary>
	static int Money(string type) { return type == "stone" ? pd.stone : type == "ether" ? pd.ether : type == "gold" ? pd.gold : -1; }

	[Fact]
	public void OpenAStoredBox()
	{
		using (Play p = Play.Main())
		{
			BoxData box = Boxes(1, "Box_Stone")[0];
			int before = Money(box.Detail.moneyType);
			p.Do("tap MainScene OnClickManageBox");
			// The popup shows the number of stored boxes over the storage size, openBoxInvenNum.
			Assert.Contains("txt_total: 1/" + pd.openBoxInvenNum, p.Do("show PopBox"));
			p.Do("tap Slot_0");
			Assert.True(box.isOpened);
			Assert.Equal(before + box.Detail.moneyCount, Money(box.Detail.moneyType));
			Assert.Empty(pd.obtainedBoxList);
			// Reloading from the save shows that the removal was written to disk, not only made in
			// memory.
			pd.LoadBoxItem();
			Assert.Empty(pd.obtainedBoxList);
		}
	}

	[Fact]
	public void OpenAllAtOnceGrantsMoneyAndEquipment()
	{
		using (Play p = Play.Main())
		{
			// In this test, index 1 is the box that pays money and indexes 0 and 2 are the boxes
			// that give equipment; the asserts below rely on that order.
			BoxData[] boxes = Boxes(2, "Box_N", "Box_Stone", "Box_R");
			int equips = pd.equipItemList.Count, before = Money(boxes[1].Detail.moneyType);
			// OnClickOnce opens every box in a single step, unlike the timed OnClickOpenAll.
			p.Do("tap MainScene OnClickManageBox", "tap PopBox OnClickOnce");
			Assert.All(boxes, b => Assert.True(b.isOpened));
			Assert.Equal(before + boxes[1].Detail.moneyCount, Money(boxes[1].Detail.moneyType));
			Assert.Equal(equips + 2, pd.equipItemList.Count);
			Assert.Contains(boxes[0].Data, pd.equipItemList);
			Assert.Equal(boxes[0].Detail.EquipIndex, boxes[0].Data.EquipId);
			Assert.Equal(boxes[2].Detail.EquipIndex, boxes[2].Data.EquipId);
			Assert.Contains(gd.GetTxt("TXT_OPEN_BOX_ALL"), Msg(p));
			pd.LoadBoxItem();
			Assert.Empty(pd.obtainedBoxList);
			// After the reload, entries are matched by EquipId, because the list is rebuilt from
			// the save.
			pd.LoadEquipItem();
			Assert.Contains(pd.equipItemList, e => e.EquipId == boxes[2].Detail.EquipIndex);
		}
	}

	[Fact]
	public void OpenAllOneByOneTakesItsTimeAndIgnoresTapsMeanwhile()
	{
		using (Play p = Play.Main())
		{
			BoxData[] boxes = Boxes(3, "Box_Stone", "Box_Stone", "Box_Stone");
			p.Do("tap MainScene OnClickManageBox", "tap PopBox OnClickOpenAll");
			// OpenAll opens the first box at once and the rest later; a slot tap while
			// isAllOpening is set is ignored.
			Assert.Equal(new[] { true, false, false }, boxes.Select(b => b.isOpened).ToArray());
			p.Do("tap Slot_2");
			Assert.False(boxes[2].isOpened);
			p.Do("wait 1");
			Assert.All(boxes, b => Assert.True(b.isOpened));
			Assert.Empty(pd.obtainedBoxList);
			Assert.False(Object.FindObjectOfType<PopBox>().isAllOpening);
		}
	}

	[Fact]
	public void OpeningStopsWhileEquipmentStorageIsFull()
	{
		using (Play p = Play.Main())
		{
			BoxData[] boxes = Boxes(4, "Box_Stone", "Box_N");
			// Setting the storage size to the current count makes the equipment storage full.
			pd.openEquipInvenNum = pd.equipItemList.Count;
			int stone = pd.stone, ether = pd.ether;
			// Even the box that only pays stones is refused while the equipment storage is full.
			p.Do("tap MainScene OnClickManageBox", "tap Slot_0");
			Assert.False(boxes[0].isOpened);
			Assert.Contains(gd.GetTxt("TXT_LACK_EQUIP_INVEN"), Msg(p));
			// Open-all stops as well: the flag is cleared, both boxes stay stored and no balance
			// changes.
			p.Do("tap PopBox OnClickOpenAll", "wait 0.5");
			Assert.False(Object.FindObjectOfType<PopBox>().isAllOpening);
			Assert.Equal(2, pd.obtainedBoxList.Count);
			Assert.Equal(stone, pd.stone);
			Assert.Equal(ether, pd.ether);
		}
	}

	[Fact]
	public void ChangeTheMagic()
	{
		using (Play p = Play.Main())
		{
			int was = pd.curMagicType, aw = pd.awStone;
			p.Do("tap MainScene OnClickManageMagic", "tap PopMagic OnClickChange");
			// The seed is set right before the yes, so the roll that OnClickYes makes uses the
			// seeded sequence.
			Random.InitState(5);
			p.Do("tap popChangeMagic OnClickYes");
			Assert.NotEqual(was, pd.curMagicType);
			// The price is the value of globalDBList entry 23, paid in awakening stones.
			Assert.Equal(aw - (int)gd.globalDBList[23], pd.awStone);
			Assert.Contains("txt_name/txt_name: " + gd.magicDBList[pd.curMagicType].Name, p.Do("show PopMagic"));
			Assert.Equal(pd.curMagicType, ES2.Load<int>(pd.GameSaveKey("curMagicType")));
		}
	}

	// The magic a roll picks: each magic's Rarity is its share of the total.
	static int Pick(int seed)
	{
		// This mirrors a cumulative roll. For example, with rarities 5, 3 and 2 the total is 10; a
		// roll of 6 passes sum 5 and stops at sum 8, giving index 1. The loop ends because the
		// roll is always below the total.
		int total = gd.magicDBList.Sum(m => m.Rarity), sum = 0;
		Random.InitState(seed);
		int roll = Random.Range(0, total);
		for (int i = 0; ; i++) if (roll < (sum += gd.magicDBList[i].Rarity)) return i;
	}

	[Fact]
	public void MagicIsRolledByRarityNeverTheSameAndNeedsAwakeningStones()
	{
		using (Play p = Play.Main())
		{
			p.Do("tap MainScene OnClickManageMagic");
			int[] picks = { Pick(11), Pick(12) };
			// The current magic is set to a different one, so the seeded roll of picks[0] is kept
			// as it is.
			pd.curMagicType = (picks[0] + 1) % gd.magicDBList.Count;
			p.Do("tap PopMagic OnClickChange");
			Random.InitState(11);
			p.Do("tap popChangeMagic OnClickYes");
			Assert.Equal(picks[0], pd.curMagicType);

			// When the roll lands on the current magic, the game takes the next index, wrapping
			// around; with 4 magics and a pick of 3 the result is 0.
			pd.curMagicType = picks[1];
			p.Do("tap PopMagic OnClickChange");
			Random.InitState(12);
			p.Do("tap popChangeMagic OnClickYes");
			Assert.Equal((picks[1] + 1) % gd.magicDBList.Count, pd.curMagicType);

			int type = pd.curMagicType;
			// With one stone short, the change popup never opens, the magic stays the same and
			// nothing is spent.
			pd.awStone = (int)gd.globalDBList[23] - 1;
			p.Do("tap PopMagic OnClickChange");
			Assert.Contains("no active object", p.Do("show popChangeMagic"));
			Assert.Contains(gd.GetTxt("TXT_LACK_AWSTONE"), Msg(p));
			Assert.Equal(type, pd.curMagicType);
			Assert.Equal((int)gd.globalDBList[23] - 1, pd.awStone);
		}
	}

	// The player has been as far as maxStage and stands on stage cur.
	static void Reached(int cur, int max, int stone)
	{
		pd.curStageNo = cur;
		pd.maxStage = max;
		pd.stone = stone;
	}

	[Fact]
	public void JumpTenStagesForStones()
	{
		using (Play p = Play.Main())
		{
			Reached(1, 50, 500);
			// Below 1000 a +10 step from stage 1 targets stage 11, costs 11-1 = 10, and leaves
			// 500-10 = 490 stones.
			p.Do("tap MainScene OnClickStageChange", "tap popStageChange OnClick10");
			Assert.Equal("11 for 10", Jump(p));
			p.Do("tap popStageChange OnClickYes", "wait 1");
			Assert.Equal(11, pd.curStageNo);
			Assert.Equal(490, pd.stone);
			Assert.Contains("no active object", p.Do("show popStageChange"));
			Assert.Equal(11, ES2.Load<int>(pd.GameSaveKey("curStageNo")));
		}
	}

	[Fact]
	public void StageJumpStopsAtTheBestStageAndCostsMorePastAThousand()
	{
		using (Play p = Play.Main())
		{
			Reached(1000, 1150, 1000);
			// 1000+100+1 gives 1101, which costs about 1212-1000 = 212.
			p.Do("tap MainScene OnClickStageChange", "tap popStageChange OnClick100", "tap popStageChange OnClick1");
			Assert.Equal("1101 for " + (StageCost(1101) - 1000), Jump(p));
			// Another +100 would reach 1201, but the target is capped at maxStage 1150.
			p.Do("tap popStageChange OnClick100");
			Assert.Equal("1150 for " + (StageCost(1150) - 1000), Jump(p));
			p.Do("tap popStageChange OnClickReset");
			Assert.Equal("1000 for 0", Jump(p));
			// Reset goes back to the current stage at cost 0; +10 then reaches 1010 for 20,
			// leaving 980.
			p.Do("tap popStageChange OnClick10", "tap popStageChange OnClickYes");
			Assert.Equal(1010, pd.curStageNo);
			Assert.Equal(1000 - (StageCost(1010) - 1000), pd.stone);
		}
	}

	[Fact]
	public void StageJumpIsRefusedWithoutStonesAndAboveTheLimit()
	{
		using (Play p = Play.Main())
		{
			Reached(1, 50, 9);
			p.Do("tap MainScene OnClickStageChange", "tap popStageChange OnClick10");
			// With 9 stones the +10 step costing 10 is refused, so the target and cost stay "1 for
			// 0".
			Assert.Equal("1 for 0", Jump(p));
			Assert.Contains(gd.GetTxt("TXT_LACK_STONE"), Msg(p));

			// Chosen while the stones were there, spent before the yes.
			pd.stone = 10;
			p.Do("tap popStageChange OnClick10");
			pd.stone = 9;
			// OnClickYes checks the balance again, so a target chosen earlier is not paid for.
			p.Do("tap popStageChange OnClickYes");
			Assert.Equal(1, pd.curStageNo);
			Assert.Equal(9, pd.stone);

			Reached(4950, 6000, 100000);
			// OnClickNo closes the popup so that it reads the new Reached values when it reopens;
			// from 4950, +100 is capped at 5000.
			p.Do("tap popStageChange OnClickNo", "tap MainScene OnClickStageChange", "tap popStageChange OnClick100");
			Assert.Equal("5000 for " + (StageCost(5000) - StageCost(4950)), Jump(p));
			Assert.Contains(gd.GetTxt("TXT_CANT_JUMP_STAGE"), Msg(p));

			Reached(5001, 6000, 100000);
			// From 5001 the popup does not open at all, and only the message appears.
			p.Do("tap popStageChange OnClickNo", "tap MainScene OnClickStageChange");
			Assert.Contains("no active object", p.Do("show popStageChange"));
			Assert.Contains(gd.GetTxt("TXT_CANT_JUMP_STAGE"), Msg(p));
		}
	}
}
