// The equipment jobs, each from the start with typed taps: equip/unequip, loadouts, sort and tabs, lock;
// enhance; disassemble; storage (equipment pages, companion storage, box slots); the collection and its set reward.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// These tests reach the scene and game state through the static accessors below, and each lookup
/// runs again on every read, so none of them keeps an object from before a Restart.
/// </summary>
public class EquipmentTests
{
	// The same player's next start (tables from the cache the first start wrote).
	static void Restart(Play p)
	{
		// This starts the same Play a second time; the waits carry it past the title to MainScene,
		// which the assertion requires before a test reads the reloaded state.
		p.Start("--offline", "--local");
		p.Do("wait 5.5", "tap TitleScene OnClickTapTo", "wait 3");
		Assert.Equal("MainScene", p.Scene);
	}

	static MainScene Scene { get { return GameObject.Find("MainScene").GetComponent<MainScene>(); } }
	static PopEquip Equip { get { return Scene.cPopEquip; } }
	static PersistData Pd { get { return PersistData.GetInstance(); } }
	static GameData Gd { get { return GameData.GetInstance(); } }
	/// <summary>
	/// Used as the second index of equipedSlot, whose first index is the loadout.
	/// </summary>
	const int WEAPON = (int)GameType.E_EquipType.WEAPON;

	// An item as a box hands it over (PopEquip.ObtainEquipItem with the box's option index; none here, so its stats
	// are its own).
	static EquipData Give(string id, int level = 0) { return Equip.ObtainEquipItem(id, level, "", false); }

	// The text of the first label under a path, as `show` prints it.
	static string Label(Play p, string path)
	{
		// show may print several lines. Only the first line under MainScene/ counts, and its text
		// is whatever follows ': ', so 'MainScene/PopEquip/attr/Att: 120' gives '120'. Null means
		// no such line was printed.
		string line = p.Do("show " + path).Split('\n').FirstOrDefault(l => l.StartsWith("MainScene/"));
		return line == null ? null : line.Substring(line.IndexOf(": ") + 2);
	}

	// The line message after these taps.
	static string Msg(Play p, params string[] lines) { p.Do(lines); return Label(p, "cLineMsg"); }

	/// <summary>
	/// The popup is found by using its state enum as an index into popupList.
	/// </summary>
	static T Pop<T>(GameType.E_PopupState s) where T : Component { return Scene.cPopMan.popupList[(int)s].GetComponent<T>(); }

	/// <summary>
	/// Reads the item shown in the i-th cell of the open PopEquip list; an empty cell gives null,
	/// which several tests compare against.
	/// </summary>
	static EquipData Cell(int i) { return Equip.contents.GetChild(i).GetComponent<EquipItem>().equipData; }

	/// <summary>
	/// Sets a currency to an exact amount by adding the difference from its current value: gold at
	/// 350 with a target of 600 adds 250, and a lower target adds a negative amount. Any type other
	/// than gold, ether or stone is measured against awStone.
	/// </summary>
	static void SetMoney(string type, int value) { Pd.AddMoney(type, value - (type == "gold" ? Pd.gold : type == "ether" ? Pd.ether : type == "stone" ? Pd.stone : Pd.awStone)); }

	// ---- equip and unequip, loadouts, sort and tabs, lock

	[Fact]
	public void EquippingAnItemRaisesTheHeroStatsAndTheGearIsKeptAfterClosing()
	{
		using (Play p = Play.PastTutorials())
		{
			// Given before the popup opens, the sword is the only item and so sits in Slot_0.
			EquipData sword = Give("W_2_0");
			int attack = Pd.heroData.AttackPoint;
			string power = Label(p, "MainScene/txt_fightPower");
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickEquip");
			Assert.Same(sword, Pd.equipedSlot[0, WEAPON]);
			Assert.Equal(attack + sword.AttackPoint, Pd.heroData.AttackPoint);
			Assert.Equal(attack + sword.AttackPoint, int.Parse(Label(p, "PopEquip/attr/Att")));
			p.Do("tap PopEquip OnClickClose");
			Assert.NotEqual(power, Label(p, "MainScene/txt_fightPower"));

			Restart(p);
			EquipData kept = Pd.equipedSlot[0, WEAPON];
			// After the restart the same weapon sits in loadout 0 with its id and its starting
			// value.
			Assert.Equal(("W_2_0", sword.InitValue, 0), (kept.EquipId, kept.InitValue, kept.EquipedIdx));
			Assert.Equal(attack + sword.AttackPoint, Pd.heroData.AttackPoint);

			// A faster weapon adds its attack speed once to the level's.
			float speed = Pd.heroData.AttackSpeed;
			EquipData fast = Give("W_0_21");
			// The new weapon is the list's second item, Slot_1. Equipping it replaces the sword,
			// and the shown speed is the base plus its own, formatted to one decimal.
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_1", "tap cPopEquipInfo OnClickEquip");
			Assert.Same(fast, Pd.equipedSlot[0, WEAPON]);
			Assert.Equal((speed + fast.AttackSpeed).ToString("F1"), Label(p, "PopEquip/attr/ASpd/txt_num"));
		}
	}

	[Fact]
	public void AClashingPairIsTakenOffAndUnequippingRestoresTheBaseStats()
	{
		using (Play p = Play.PastTutorials())
		{
			int attack = Pd.heroData.AttackPoint;
			EquipData sword = Give("W_2_0"), helm = Give("H_2_0"), sub = Give("WS_1_0");
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickEquip", "tap Slot_1", "tap cPopEquipInfo OnClickEquip");
			// The sub piece clashes with the worn sword, so the sword comes off with a message
			// while the helmet stays on.
			p.Do("tap Slot_2", "tap cPopEquipInfo OnClickEquip");
			Assert.Equal(Gd.GetTxt("TXT_UNEQUIP_OTHER"), Msg(p));
			Assert.Equal((-1, 0, 0), (sword.EquipedIdx, helm.EquipedIdx, sub.EquipedIdx));
			Assert.Null(Pd.equipedSlot[0, WEAPON]);
			// Only the sub's attack is added, so the helmet worn beside it contributes none here.
			Assert.Equal(attack + sub.AttackPoint, Pd.heroData.AttackPoint);

			// The sub slot opens the worn item's info, and the item is taken off from there.
			p.Do("tap PopEquip OnClickSubSlot", "tap cPopEquipInfo OnClickUnEquip");
			Assert.Equal(-1, sub.EquipedIdx);
			Assert.Null(Pd.equipedSlot[0, (int)GameType.E_EquipType.SUB]);
			Assert.Equal(attack, Pd.heroData.AttackPoint);
		}
	}

	[Fact]
	public void EachOfTheThreeLoadoutsKeepsItsOwnGearAndTheChoiceIsSaved()
	{
		using (Play p = Play.PastTutorials())
		{
			int attack = Pd.heroData.AttackPoint;
			EquipData first = Give("W_2_0"), second = Give("W_1_0");
			// Moving to loadout 1 drops the attack to base, since that loadout is still empty.
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickEquip", "tap PopEquip OnClickEquipSetNext");
			Assert.Equal((1, attack), (Pd.curEquipSlotIdx, Pd.heroData.AttackPoint));
			p.Do("tap Slot_1", "tap cPopEquipInfo OnClickEquip");
			Assert.Equal((0, 1), (first.EquipedIdx, second.EquipedIdx));
			Assert.Equal(attack + second.AttackPoint, Pd.heroData.AttackPoint);
			p.Do("tap PopEquip OnClickEquipSetPrev");
			Assert.Equal((0, attack + first.AttackPoint), (Pd.curEquipSlotIdx, Pd.heroData.AttackPoint));
			p.Do("tap PopEquip OnClickEquipSetPrev");
			// From loadout 0, Prev wraps around to 2, the last of the three, and the label shows
			// it one-based as 3.
			Assert.Equal((2, attack), (Pd.curEquipSlotIdx, Pd.heroData.AttackPoint));
			Assert.Equal("3", Label(p, "PopEquip/txt_slotNum"));
			p.Do("tap PopEquip OnClickClose");

			Restart(p);
			Assert.Equal(2, Pd.curEquipSlotIdx);
			Assert.Equal(("W_2_0", "W_1_0"), (Pd.equipedSlot[0, WEAPON].EquipId, Pd.equipedSlot[1, WEAPON].EquipId));
			// Next from loadout 2 wraps back to 0.
			p.Do("tap MainScene OnClickEquipSetNext");
			Assert.Equal(0, Pd.curEquipSlotIdx);
			Assert.Equal(attack + first.AttackPoint, int.Parse(Label(p, "MainScene/attr/Att")));
		}
	}

	[Fact]
	public void SortingCyclesThroughItsCriteriaAndATabShowsOnlyItsKind()
	{
		using (Play p = Play.PastTutorials())
		{
			EquipData weak = Give("W_2_0"), helm = Give("H_2_0"), strong = Give("W_0_21"), mid = Give("W_1_0");
			// Each sort press moves to the next criterion. The first press sorts by attack,
			// strongest first, which leaves the helmet last.
			p.Do("tap MainScene OnClickManageEquip", "tap PopEquip OnClickSort");
			Assert.Equal(Gd.GetTxt("TXT_SORTED_ATT"), Msg(p));
			Assert.Equal(new[] { strong, mid, weak, helm }, Pd.equipItemList);
			Assert.Same(strong, Cell(0));
			p.Do("tap PopEquip OnClickSort");
			Assert.Same(helm, Pd.equipItemList[0]);
			// The third press sorts by grade. The fourth press, in the weapon tab below, is back
			// at attack, so the cycle has three steps.
			p.Do("tap PopEquip OnClickSort");
			Assert.Equal(Gd.GetTxt("TXT_SORTED_GRADE"), Msg(p));
			Assert.Equal(new[] { strong, mid }, Pd.equipItemList.Take(2));

			// The helmet tab lists only the helmet, and the count shows the tab's items over the
			// page's 100 cells.
			p.Do("tap PopEquip OnClickHelmTap");
			Assert.Same(helm, Cell(0));
			Assert.Null(Cell(1));
			Assert.Equal("1/100", Label(p, "PopEquip/txt_total"));
			p.Do("tap PopEquip OnClickWeaponTap", "tap PopEquip OnClickSort");
			Assert.Equal(Gd.GetTxt("TXT_SORTED_ATT"), Msg(p));
			// The weapon tab holds the three swords in attack order and leaves the fourth cell
			// empty.
			Assert.Equal(new[] { strong, mid, weak, null }, Enumerable.Range(0, 4).Select(Cell));
		}
	}

	[Fact]
	public void ALockIsToggledFromTheInfoHidesDisassemblyAndIsSaved()
	{
		using (Play p = Play.PastTutorials())
		{
			EquipData sword = Give("W_2_0");
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickLock");
			Assert.True(sword.IsLock);
			// Locking hides the disassemble button, and unlocking brings it back.
			Assert.False(Equip.cPopEquipInfo.btnDisassemble.activeSelf);
			p.Do("tap cPopEquipInfo OnClickLock");
			Assert.False(sword.IsLock);
			Assert.True(Equip.cPopEquipInfo.btnDisassemble.activeSelf);
			// The third tap locks the item again, so the state checked after the restart is the
			// locked one.
			p.Do("tap cPopEquipInfo OnClickLock", "tap cPopEquipInfo OnClickClose", "tap PopEquip OnClickClose");

			Restart(p);
			// Single also proves that the restart reloaded exactly one item.
			Assert.True(Pd.equipItemList.Single().IsLock);
		}
	}

	// ---- enhance

	[Fact]
	public void TheTutorialsFirstEnhanceRaisesTheLevelChargesGoldAndEtherAndIsSaved()
	{
		using (Play p = Play.Main())
		{
			int gold = Pd.gold, ether = Pd.ether;
			p.Do("tap MainScene OnClickManageEquip");
			while (Scene.dialogSystem.gameObject.activeSelf) p.Do("tap dialogSystem OnClickOk");
			EquipData sword = Pd.equipItemList.Single(e => e.EquipId == "W_2_0");
			p.Do("tap Slot_0", "tap cPopEquipInfo OnClickEquip");
			// Here the sword cannot be worn yet: the message asks for an enhance, and the sword
			// stays unequipped.
			Assert.Equal(Gd.GetTxt("TXT_ENHANCE_PLZ"), Msg(p));
			Assert.Equal(-1, sword.EquipedIdx);
			// The level changes between the 1.9 and the 2.1 mark of waiting, which the two checks
			// bracket.
			p.Do("tap cPopEquipInfo OnClickEnhance", "tap cPopEnhance OnClickEnhance", "wait 1.9");
			Assert.Equal(0, sword.Level);
			p.Do("wait 0.2");
			Assert.Equal(1, sword.Level);
			// The attack is the starting value times the first enhance row's weapon rate, divided
			// by 100.
			Assert.Equal(sword.InitValue * Gd.equipEnhanceDBList[0].StatRate[0, WEAPON] / 100, sword.AttackPoint);
			// Going from level 0 to 1 costs 100 gold and 5 ether. Across these tests the costs fit
			// (level + 1) × 100 gold and (level + 1) × 5 ether.
			Assert.Equal((gold - 100, ether - 5), (Pd.gold, Pd.ether));
			Assert.Equal(string.Format(Gd.ChangeLanguage("@levelsuccess"), 1), Label(p, "cPopEnhanceResult/txt_success_up"));
			// The enhanced level is read back from the saved item list, not only from memory.
			Assert.Equal(1, ES2.LoadList<EquipData>("SFVOCoTOfvA7+oaxLUZumg==").Single(e => e.EquipId == "W_2_0").Level);
		}
	}

	[Fact]
	public void AFailedEnhanceKeepsTheLevelAndAWorseOneDropsALevelUnlessProtected()
	{
		using (Play p = Play.PastTutorials())
		{
			EquipData sword = Give("W_2_0", 5);
			SetMoney("gold", 5000);
			EquipEnhanceDB five = Gd.equipEnhanceDBList[5], four = Gd.equipEnhanceDBList[4];
			// Both success rates are zeroed and row 5's fail rate is set to 100, so the first
			// attempt from level 5 fails and keeps the level.
			five.SuccessRate[0] = four.SuccessRate[0] = 0;
			five.FailRate[0] = 100;
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickEnhance", "tap cPopEnhance OnClickEnhance", "wait 2.1");
			Assert.Equal(5, sword.Level);
			Assert.True(Equip.cPopEnhance.cPopEnhanceResult.msg_fail.activeInHierarchy);
			Assert.Equal(5000 - 600, Pd.gold);

			// With row 5's fail rate at 0 the result is a drop to level 4, and the attack follows
			// row 3, one below the new level.
			five.FailRate[0] = 0;
			p.Do("tap cPopEnhanceResult OnClickOk", "tap cPopEnhance OnClickEnhance", "wait 2.1");
			Assert.Equal(4, sword.Level);
			Assert.Equal(sword.InitValue * Gd.equipEnhanceDBList[3].StatRate[0, WEAPON] / 100, sword.AttackPoint);
			Assert.Equal("[00ff00]5[-] > [ff0000]4[-]", Label(p, "cPopEnhanceResult/txt_down_num"));
			// Two attempts from level 5 cost 600 gold each.
			Assert.Equal(5000 - 1200, Pd.gold);

			int stone = Pd.stone;
			// The protected attempt from level 4 costs 500 gold and 5 stones, and the level stays.
			p.Do("tap cPopEnhanceResult OnClickOk", "tap cPopEnhance OnClickCompensation", "tap cPopEnhance OnClickEnhance", "wait 2.1");
			Assert.Equal(4, sword.Level);
			Assert.Equal((stone - 5, 5000 - 1700), (Pd.stone, Pd.gold));
		}
	}

	[Fact]
	public void EnhanceIsRefusedWithoutGoldEtherOrProtectionStonesAndAtTheTopLevel()
	{
		using (Play p = Play.PastTutorials())
		{
			EquipData sword = Give("W_2_0", 5);
			// A second sword at the top level, read from global entry 39, sits in Slot_1 for the
			// last check.
			Give("W_2_0", (int)Gd.globalDBList[39]);
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickEnhance");
			SetMoney("gold", 599);
			Assert.Equal(Gd.GetTxt("TXT_LACK_GOLD"), Msg(p, "tap cPopEnhance OnClickEnhance", "wait 0.5"));
			SetMoney("gold", 600);
			SetMoney("ether", 29);
			Assert.Equal(Gd.GetTxt("TXT_LACK_ETHER"), Msg(p, "tap cPopEnhance OnClickEnhance", "wait 0.5"));
			SetMoney("ether", 30);
			SetMoney("stone", 5);
			Assert.Equal(Gd.GetTxt("TXT_LACK_STONE"), Msg(p, "tap cPopEnhance OnClickCompensation", "tap cPopEnhance OnClickEnhance", "wait 0.5"));
			// None of the three refusals spent anything or showed a result.
			Assert.Equal((5, 600, 30, 5), (sword.Level, Pd.gold, Pd.ether, Pd.stone));
			Assert.False(Equip.cPopEnhance.cPopEnhanceResult.gameObject.activeSelf);

			p.Do("tap cPopEnhance OnClickClose", "tap Slot_1", "tap cPopEquipInfo OnClickEnhance");
			// The top-level sword is refused with a message, and the enhance popup never opens.
			Assert.Equal(Gd.GetTxt("TXT_MAX_LEVEL"), Msg(p));
			Assert.False(Equip.cPopEnhance.gameObject.activeSelf);
		}
	}

	[Fact]
	public void AutoRepeatEnhancesAgainUntilTheGoldRunsOut()
	{
		using (Play p = Play.PastTutorials())
		{
			EquipData sword = Give("W_2_0");
			Gd.equipEnhanceDBList[1].SuccessRate[0] = 100;
			// The gold covers 0→1 (100) and 1→2 (200) and leaves 299, one short of the 300 for the
			// third enhance.
			SetMoney("gold", 100 + 200 + 299);
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickEnhance", "tap cPopEnhance OnClickAuto", "tap cPopEnhance OnClickEnhance", "wait 2.1");
			Assert.Equal(1, sword.Level);
			p.Do("wait 2.6");
			Assert.Equal((2, 299), (sword.Level, Pd.gold));
			p.Do("wait 0.5");
			Assert.Equal(Gd.GetTxt("TXT_LACK_GOLD"), Msg(p));
			p.Do("wait 3");
			// Waiting longer changes nothing, because auto repeat stopped when the gold ran short.
			Assert.Equal((2, 299), (sword.Level, Pd.gold));
		}
	}

	// ---- disassemble

	[Fact]
	public void DisassemblingAnItemGrantsMaterialsAndRemovesIt()
	{
		using (Play p = Play.PastTutorials())
		{
			// A fixed seed makes the material roll come out the same on every run.
			Random.InitState(9);
			EquipData sword = Give("W_2_0");
			int ether = Pd.ether, awStone = Pd.awStone, ticket = Pd.ticket, stone = Pd.stone;
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickDisassemble", "tap cPopDisassemble OnClickDisassemble");
			Assert.DoesNotContain(sword, Pd.equipItemList);
			Assert.Empty(ES2.LoadList<EquipData>("SFVOCoTOfvA7+oaxLUZumg=="));
			Assert.True(Equip.cPopDisassemble.cPopDisassembleResult.gameObject.activeSelf);
			// The roll adds between 1 and 4 across the four currencies, and a label is checked
			// only for a currency that rose.
			Assert.InRange(Pd.ether - ether + Pd.awStone - awStone + Pd.ticket - ticket + Pd.stone - stone, 1, 4);
			if (Pd.ether > ether) Assert.Equal((Pd.ether - ether).ToString(), Label(p, "cPopDisassembleResult/txt_ether_num"));
			if (Pd.stone > stone) Assert.Equal((Pd.stone - stone).ToString(), Label(p, "cPopDisassembleResult/txt_stone_num"));
		}
	}

	[Fact]
	public void EachItemRollsOneMaterialOfItsGradeAndRefundsPartOfItsEnhanceCost()
	{
		using (Play p = Play.PastTutorials())
		{
			MaterialDB normal = Gd.materialDBList[0];
			(normal.EtherRate, normal.AwStoneRate, normal.TicketRate, normal.TicketNum, normal.BonusEther, normal.BonusStone) = (0, 0, 100, "1~1", "2~2", "0~0");
			Give("W_2_0", 3);
			Give("H_2_0");
			int gold = Pd.gold, ether = Pd.ether, ticket = Pd.ticket, stone = Pd.stone;
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickDisassemble", "tap cPopDisassemble OnClickNormalAll", "tap cPopDisassemble OnClickDisassemble");
			Assert.Empty(Pd.equipItemList);
			// The two items give 2 tickets and 4 bonus ether, and the level-3 sword refunds 30% of
			// its enhance ether: (5 + 10 + 15) × 30 / 100 = 9.
			Assert.Equal((ticket + 2, stone, ether + 2 * 2 + (5 + 10 + 15) * 30 / 100), (Pd.ticket, Pd.stone, Pd.ether));
			// The gold refund is the enhance gold, 100 + 200 + 300, scaled by global entry 34 as a
			// percent.
			Assert.Equal(gold + (100 + 200 + 300) * (int)Gd.globalDBList[34] / 100, Pd.gold);
		}
	}

	[Fact]
	public void DisassemblingAllOfAGradeLeavesWornLockedAndOtherGradesAlone()
	{
		using (Play p = Play.PastTutorials())
		{
			EquipData worn = Give("W_2_0"), locked = Give("H_2_0"), free = Give("A_2_0"), other = Give("WS_2_0"), rare = Give("W_1_0");
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickEquip", "tap Slot_1", "tap cPopEquipInfo OnClickLock", "tap cPopEquipInfo OnClickClose");
			p.Do("tap Slot_2", "tap cPopEquipInfo OnClickDisassemble");
			// The disassembly list leaves out the worn sword and the locked helmet.
			Assert.Equal(new[] { free, other, rare, null }, Enumerable.Range(0, 4).Select(Cell));
			p.Do("tap cPopDisassemble OnClickNormalAll", "tap cPopDisassemble OnClickDisassemble");
			// NormalAll took only the two free items of the normal grade, so the rare sword stays.
			Assert.Equal(new[] { worn, locked, rare }, Pd.equipItemList);
		}
	}

	[Fact]
	public void HighGradeItemsAskBeforeTheyAreDisassembled()
	{
		using (Play p = Play.PastTutorials())
		{
			EquipData legend = Give("W_0_21");
			p.Do("tap MainScene OnClickManageEquip", "tap Slot_0", "tap cPopEquipInfo OnClickDisassemble", "tap cPopDisassemble OnClickDisassemble");
			// A high-grade item opens a confirmation instead of being removed at once.
			Assert.True(Equip.cPopDisassemble.cPopHighGrade.gameObject.activeSelf);
			p.Do("tap cPopHighGrade OnClickNo");
			Assert.Contains(legend, Pd.equipItemList);
			p.Do("tap cPopDisassemble OnClickDisassemble", "tap cPopHighGrade OnClickYes");
			Assert.Empty(Pd.equipItemList);
		}
	}

	// ---- storage: equipment pages, companion storage, box slots

	[Fact]
	public void ALockedEquipmentPageIsBoughtWithAwakeningStones()
	{
		using (Play p = Play.PastTutorials())
		{
			int awStone = Pd.awStone, cost = (int)Gd.globalDBList[26];
			p.Do("tap MainScene OnClickManageEquip", "tap PopEquip OnClickInven2Tap");
			Assert.Equal(cost.ToString(), Label(p, "cPopExtentInven/txt_cost"));
			p.Do("tap cPopExtentInven OnClickYes");
			// Buying page 2 raises the open count from 100 to 200, and the new count is saved.
			Assert.Equal((200, awStone - cost), (Pd.openEquipInvenNum, Pd.awStone));
			Assert.Equal(200, ES2.Load<int>(Pd.GameSaveKey("openEquipInvenNum")));
			Assert.Equal(Gd.GetTxt("TXT_OPEN_INVEN"), Msg(p));
			p.Do("tap PopEquip OnClickInven2Tap");
			Assert.False(Equip.cPopExtentInven.gameObject.activeSelf);
			// The newly opened page starts empty, because the count is per page.
			Assert.Equal("0/100", Label(p, "PopEquip/txt_total"));

			// A tab's second page starts at its 101st item.
			EquipData[] swords = Enumerable.Range(0, 101).Select(i => Give("W_2_0")).ToArray();
			// Items 0 to 99 fill the first page, so the 101st sword is the second page's first
			// cell.
			p.Do("tap PopEquip OnClickWeaponTap", "tap PopEquip OnClickInven2Tap");
			Assert.Same(swords[100], Cell(0));
			Assert.Equal("1/100", Label(p, "PopEquip/txt_total"));
		}
	}

	[Fact]
	public void ALockedCompanionPageIsBoughtWithAwakeningStones()
	{
		using (Play p = Play.PastTutorials())
		{
			int awStone = Pd.awStone, cost = (int)Gd.globalDBList[26];
			p.Do("tap MainScene OnClickManageFriend", "tap PopFriend OnClickInven3Tap", "tap cPopExtentInven OnClickYes");
			Assert.Equal((200, awStone - cost), (Pd.openFriendInvenNum, Pd.awStone));
			Assert.Equal(200, ES2.Load<int>(Pd.GameSaveKey("openFriendInvenNum")));
			p.Do("tap PopFriend OnClickInven2Tap");
			Assert.False(Scene.cPopFriend.cPopExtentInven.gameObject.activeSelf);
		}
	}

	[Fact]
	public void PagesAreRefusedWithoutAwakeningStonesAndThreeIsTheLast()
	{
		using (Play p = Play.PastTutorials())
		{
			int cost = (int)Gd.globalDBList[26];
			SetMoney("awStone", cost - 1);
			p.Do("tap MainScene OnClickManageEquip", "tap PopEquip OnClickInven2Tap", "tap cPopExtentInven OnClickYes");
			Assert.Equal(Gd.GetTxt("TXT_LACK_AWSTONE"), Msg(p));
			p.Do("tap PopEquip OnClickClose", "tap MainScene OnClickManageFriend", "tap PopFriend OnClickInven2Tap", "tap cPopExtentInven OnClickYes");
			Assert.Equal(Gd.GetTxt("TXT_LACK_AWSTONE"), Msg(p));
			Assert.Equal((100, 100, cost - 1), (Pd.openEquipInvenNum, Pd.openFriendInvenNum, Pd.awStone));

			SetMoney("awStone", 2 * cost);
			// Tapping page 3 with only page 1 open buys page 2 first, so two taps at two prices
			// reach 300 and spend every stone.
			p.Do("tap PopFriend OnClickClose", "tap MainScene OnClickManageEquip", "tap PopEquip OnClickInven3Tap", "tap cPopExtentInven OnClickYes", "tap PopEquip OnClickInven3Tap", "tap cPopExtentInven OnClickYes");
			Assert.Equal((300, 0), (Pd.openEquipInvenNum, Pd.awStone));
			p.Do("tap PopEquip OnClickInven3Tap");
			// Page 3 is the last, so tapping it again opens no purchase.
			Assert.False(Equip.cPopExtentInven.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ALockedBoxSlotBuysSixMoreSlots()
	{
		using (Play p = Play.PastTutorials())
		{
			int stone = Pd.stone;
			p.Do("tap MainScene OnClickManageBox");
			Assert.Equal("0/6", Label(p, "PopBox/txt_total"));
			// Slot_6 is the first locked slot after the six open ones.
			p.Do("tap PopBox/contents/Slot_6");
			Assert.Equal(Gd.boxLockDBList[0].Cost.ToString(), Label(p, "cPopExtendSlot/txt_cost"));
			p.Do("tap cPopExtendSlot OnClickYes");
			// Buying that row opens six more slots.
			Assert.Equal((12, stone - Gd.boxLockDBList[0].Cost), (Pd.openBoxInvenNum, Pd.stone));
			Assert.Equal(12, ES2.Load<int>(Pd.GameSaveKey("openBoxInvenNum")));
			Assert.Equal("0/12", Label(p, "PopBox/txt_total"));
			p.Do("tap PopBox/contents/Slot_6");
			Assert.False(Pop<PopBox>(GameType.E_PopupState.POP_BOX).cPopExtendSlot.gameObject.activeSelf);
		}
	}

	[Fact]
	public void BoxSlotsAreRefusedWithoutTheirCurrencyAndEndAt180()
	{
		using (Play p = Play.PastTutorials())
		{
			SetMoney("stone", Gd.boxLockDBList[0].Cost - 1);
			p.Do("tap MainScene OnClickManageBox", "tap PopBox/contents/Slot_6", "tap cPopExtendSlot OnClickYes");
			Assert.Equal(Gd.GetTxt("TXT_LACK_STONE"), Msg(p));
			Assert.Equal(6, Pd.openBoxInvenNum);

			Pd.AddBoxInven(168);
			SetMoney("awStone", 100);
			// Six open slots plus 168 make 174 = 6 + 28 × 6, so Slot_179 sits in the 29th lock
			// row, boxLockDBList[28]. That row is priced in awakening stones, and opening it
			// reaches 180.
			p.Do("tap PopBox OnClickClose", "tap MainScene OnClickManageBox", "tap PopBox/contents/Slot_179", "tap cPopExtendSlot OnClickYes");
			Assert.Equal(("awstone", 180, 100 - Gd.boxLockDBList[28].Cost), (Gd.boxLockDBList[28].Type, Pd.openBoxInvenNum, Pd.awStone));
			p.Do("tap PopBox/contents/Slot_179");
			Assert.False(Pop<PopBox>(GameType.E_PopupState.POP_BOX).cPopExtendSlot.gameObject.activeSelf);
			Assert.Equal("0/180", Label(p, "PopBox/txt_total"));
		}
	}

	// ---- collection

	[Fact]
	public void ACompletedSetsRewardIsGrantedOnce()
	{
		using (Play p = Play.PastTutorials())
		{
			foreach (string id in new[] { "W_2_0", "WS_2_0", "H_2_0", "A_2_0" }) Give(id);
			// Four pieces of set 2_0 complete it at once: the notice shows and the reward waits
			// with state 1.
			Assert.True(Scene.collectNoti.activeSelf);
			Assert.Equal(1, Pd.collectEquipDataList["2_0"].reward);
			int stone = Pd.stone;
			p.Do("tap MainScene OnClickManageCollection");
			Assert.Equal("4/4", Label(p, "PopCollection/contents/Slot_0/txt_num"));
			Assert.True(Pop<PopCollection>(GameType.E_PopupState.POP_COLLECTION).contents.GetChild(0).GetComponent<EquipSetItem>().reward.activeSelf);
			p.Do("tap PopCollection/contents/Slot_0");
			// Claiming pays 10 stones and marks the reward as -1, claimed.
			Assert.Equal((stone + 10, -1), (Pd.stone, Pd.collectEquipDataList["2_0"].reward));
			Assert.True(Scene.cPopUnlock.gameObject.activeSelf);
			// A second tap pays nothing, and neither does a tap after the restart.
			p.Do("tap PopCollection/contents/Slot_0");
			Assert.Equal(stone + 10, Pd.stone);

			Restart(p);
			Assert.Equal(-1, Pd.collectEquipDataList["2_0"].reward);
			p.Do("tap MainScene OnClickManageCollection", "tap PopCollection/contents/Slot_0");
			Assert.Equal(stone + 10, Pd.stone);
		}
	}

	[Fact]
	public void TheCollectionCountsPiecesBySetAndListsTheCompanionsMet()
	{
		using (Play p = Play.PastTutorials())
		{
			foreach (string id in new[] { "W_2_0", "W_2_0", "H_1_0" }) Give(id);
			Pd.SetCollectedFriend("F_1_Archer");
			int stone = Pd.stone;
			p.Do("tap MainScene OnClickManageCollection");
			// Two copies of W_2_0 count as one piece, so each set shows 1/4 and the total is 2/20.
			Assert.Equal(("1/4", "1/4", "2/20"), (Label(p, "PopCollection/contents/Slot_0/txt_num"), Label(p, "PopCollection/contents/Slot_1/txt_num"), Label(p, "PopCollection/txt_total_num")));
			p.Do("tap PopCollection/contents/Slot_1");
			// A tap on an incomplete set pays nothing and shows that set's details.
			Assert.Equal((0, stone), (Pd.collectEquipDataList["1_0"].reward, Pd.stone));
			Assert.Equal(Gd.GetEquipSetDB("1_0").Name, Pop<PopCollection>(GameType.E_PopupState.POP_COLLECTION).equipSetDB.Name);

			p.Do("tap PopCollection OnClickFriendTap");
			Assert.Equal("1/" + Gd.unitFriendDBList.Count, Label(p, "PopCollection/txt_total_num"));
			string first = Label(p, "PopCollection/txt_friend_name");
			// Tapping another companion slot changes the shown name.
			p.Do("tap PopCollection/contentsFriend/Slot_1");
			Assert.NotEqual(first, Label(p, "PopCollection/txt_friend_name"));
		}
	}
}
