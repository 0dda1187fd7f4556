// Companion jobs from MainScene: hire and refresh in the pub; party, level up, lock and sell in the companion popup.
using System;
using UnityEngine;
using Xunit;

public class CompanionTests : GameTests
{
	// Companions the player already has, saved; the companion tutorials already done.
	static FriendData[] Own(params string[] unitIds)
	{
		pd.SetSpeechClear("tutor_friend_party_ok");
		pd.SetSpeechClear("tutor_btn_desc_1");
		// Each companion is built from its unit id, added and saved, so a later LoadFriendItem
		// reads them back in this order.
		FriendData[] list = Array.ConvertAll(unitIds, id => gd.MakeFriendData(id));
		foreach (FriendData f in list) pd.AddFriendItem(f);
		pd.SaveFriendItem();
		return list;
	}

	/// <summary>
	/// Returns the whole cLineMsg dump, so asserts match with Contains.
	/// </summary>
	static string Msg(Play p) { return p.Do("show cLineMsg"); }

	[Fact]
	public void HireTheFirstRunPubsTutorialCompanion()
	{
		using (Play p = Play.Main())
		{
			p.Do("tap MainScene OnClickManagePub");
			// On a first run, pub slot 1 holds a rank 3 companion from pub row 0_10.
			FriendData hired = pd.pubFriends[1];
			Assert.Equal("0_10", hired.PubId);
			Assert.Equal(3, hired.Rank);
			int soul = pd.soul, owned = pd.friendItemList.Count;
			p.Do("tap Slot_1 OnClickEmploy", "tap cPopEmploy OnClickYes");
			// The price is Cost at the rank index, here Cost[3], paid in soul.
			Assert.Equal(soul - gd.pubDBList["0_10"].Cost[3], pd.soul);
			Assert.Equal(owned + 1, pd.friendItemList.Count);
			Assert.Contains(hired, pd.friendItemList);
			Assert.Null(pd.pubFriends[1]);
			Assert.Contains("사제", Msg(p));
			// Reloading the pub, the companion list and the collection from the save shows that
			// the hire, the emptied slot and the collection entry were all stored.
			pd.LoadPubFriends();
			pd.LoadFriendItem();
			pd.LoadFriendCollection();
			Assert.Null(pd.pubFriends[1]);
			Assert.Contains(pd.friendItemList, f => f.UnitId == "F_2_Cleric" && f.Rank == 3);
			Assert.True(pd.collectFriendDataList.ContainsKey("F_2_Cleric"));
		}
	}

	[Fact]
	public void HireChargesTheCurrencyTheRankNames()
	{
		using (Play p = Play.Main())
		{
			PubDB db = gd.pubDBList["0_10"];
			// With the rank's CostType set to stone, the same hire takes stones and leaves soul
			// alone.
			db.CostType[3] = "stone";
			p.Do("tap MainScene OnClickManagePub");
			int soul = pd.soul, stone = pd.stone;
			p.Do("tap Slot_1 OnClickEmploy", "tap cPopEmploy OnClickYes");
			Assert.Equal(stone - db.Cost[3], pd.stone);
			Assert.Equal(soul, pd.soul);

			FriendData next = pd.pubFriends[0];
			PubDB db0 = gd.pubDBList[next.PubId];
			// Slot 0's companion's rank picks which CostType entry is set to awstone.
			db0.CostType[next.Rank] = "awstone";
			pd.awStone = 1000;
			p.Do("tap Slot_0 OnClickEmploy", "tap cPopEmploy OnClickYes");
			Assert.Equal(1000 - db0.Cost[next.Rank], pd.awStone);
			Assert.Contains(next, pd.friendItemList);
		}
	}

	[Fact]
	public void HireIsRefusedWithoutCurrency()
	{
		using (Play p = Play.Main())
		{
			p.Do("tap MainScene OnClickManagePub");
			FriendData want = pd.pubFriends[1];
			// One soul short of the price, so the confirm popup does not open.
			pd.soul = gd.pubDBList["0_10"].Cost[3] - 1;
			p.Do("tap Slot_1 OnClickEmploy");
			Assert.Contains("no active object cPopEmploy", p.Do("show cPopEmploy"));
			Assert.Contains(gd.GetTxt("TXT_LACK_SOUL"), Msg(p));

			// Paid for at the tap, spent before the confirm: the confirm checks again.
			pd.soul += 1;
			p.Do("tap Slot_1 OnClickEmploy");
			pd.soul -= 1;
			p.Do("tap cPopEmploy OnClickYes");
			// The second hire did not happen: the pub slot still holds the same companion.
			Assert.Same(want, pd.pubFriends[1]);
			Assert.DoesNotContain(want, pd.friendItemList);
		}
	}

	[Fact]
	public void RefreshingThePubCostsStonesAndRollsEachSlotFromItsOwnRows()
	{
		using (Play p = Play.Main())
		{
			p.Do("tap MainScene OnClickManagePub", "tap Slot_1 OnClickEmploy", "tap cPopEmploy OnClickYes");
			// The refresh costs stones equal to global entry 25. A fixed seed makes the roll
			// repeatable.
			int stone = pd.stone, cost = (int)gd.globalDBList[25];
			UnityEngine.Random.InitState(7);
			p.Do("tap PopPub OnClickChange", "tap popChange OnClickYes");
			Assert.Equal(stone - cost, pd.stone);
			string[] ids = new string[4];
			for (int i = 0; i < 4; i++)
			{
				// Each slot's companion comes from a pub row whose SlotIdx is that slot's index.
				Assert.Equal(i, gd.pubDBList[pd.pubFriends[i].PubId].SlotIdx);
				ids[i] = pd.pubFriends[i].PubId + "," + pd.pubFriends[i].Rank;
			}
			// Reloading gives back the same id and rank per slot, so the rolled pub was saved.
			pd.LoadPubFriends();
			for (int i = 0; i < 4; i++) Assert.Equal(ids[i], pd.pubFriends[i].PubId + "," + pd.pubFriends[i].Rank);

			// One stone short, so the confirm popup does not open and no stones are spent.
			pd.stone = cost - 1;
			p.Do("tap PopPub OnClickChange");
			Assert.Contains("no active object", p.Do("show popChange"));
			Assert.Equal(cost - 1, pd.stone);
		}
	}

	[Fact]
	public void PutACompanionInAPartySlotAndTakeItOut()
	{
		using (Play p = Play.Main())
		{
			pd.AddFriendItem(gd.MakeFriendData("F_1_Guard"));
			pd.SaveFriendItem();
			FriendData guard = pd.friendItemList[0];
			// The companion tutorial leads through the same taps.
			p.Do("tap MainScene OnClickManageFriend", "tap Slot_0", "tap cPopFriendInfo OnClickParty", "tap partySlot2", "tap PopFriend OnClickSetParty");
			// Party set 0, slot 2: the companion records set 0 in EquipedIdx and 2 in SlotIdx.
			Assert.Same(guard, pd.friendPartySlot[0, 2]);
			Assert.Equal(0, guard.EquipedIdx);
			Assert.Equal(2, guard.SlotIdx);
			Assert.False(gd.isTutor);
			Assert.Contains("partySlot2/txt_level/txt_level: +1", p.Do("show PopFriend/partySlot2"));

			// Emptying the slot and reloading the list refills the slot from the companion's saved
			// indexes.
			pd.friendPartySlot[0, 2] = null;
			pd.LoadFriendItem();
			Assert.Equal(2, pd.friendPartySlot[0, 2].SlotIdx);

			// The other party sets hold their own slots; a set's slots are redrawn as it is shown.
			p.Do("tap PopFriend OnClickSetNext");
			Assert.Equal(1, pd.curFriendSlotIdx);
			// The shown set index is also saved under its ES2 key.
			Assert.Equal(1, ES2.Load<int>(pd.GameSaveKey("curFriendSlotIdx")));
			Assert.DoesNotContain("txt_level: +1", p.Do("show PopFriend/partySlot2"));
			p.Do("tap PopFriend OnClickSetPrev", "tap partySlot2", "tap cPopFriendInfo OnClickUnParty");
			Assert.Null(pd.friendPartySlot[0, 2]);
			// Out of the party, EquipedIdx is -1 both in memory and after a reload.
			Assert.Equal(-1, pd.friendItemList[0].EquipedIdx);
			pd.LoadFriendItem();
			Assert.Equal(-1, pd.friendItemList[0].EquipedIdx);
		}
	}

	[Fact]
	public void PartySlotsOpenWithHeroLevelAndTakeACompanionOnce()
	{
		using (Play p = Play.Main())
		{
			FriendData[] f = Own("F_1_Guard", "F_1_Archer");
			p.Do("tap MainScene OnClickManageFriend", "tap PopFriend OnClickSetParty", "tap Slot_0", "tap partySlot1");
			// Party slot 1 shows the hero level it opens at, global entry 40, and stays empty
			// while the hero is below that level.
			Assert.Contains("LV " + (int)gd.globalDBList[40], p.Do("show PopFriend/partySlot1"));
			Assert.Null(pd.friendPartySlot[0, 1]);
			Assert.Equal(-1, f[0].EquipedIdx);

			// At that level the same taps seat the first companion in slot 1, while slot 0 stays
			// empty.
			pd.heroData.Level = (int)gd.globalDBList[40];
			p.Do("tap PopFriend OnClickClose", "tap MainScene OnClickManageFriend", "tap PopFriend OnClickSetParty", "tap Slot_0", "tap partySlot1");
			Assert.Same(f[0], pd.friendPartySlot[0, 1]);
			Assert.Null(pd.friendPartySlot[0, 0]);

			// The same companion in a second slot, or in another party set, is refused.
			p.Do("tap Slot_0", "tap partySlot2");
			Assert.Null(pd.friendPartySlot[0, 2]);
			p.Do("tap PopFriend OnClickSetParty", "tap PopFriend OnClickSetNext", "tap PopFriend OnClickSetParty", "tap Slot_0", "tap partySlot3");
			Assert.Null(pd.friendPartySlot[1, 3]);
			p.Do("tap Slot_1", "tap partySlot3");
			// A companion not seated anywhere can take the slot that the repeated one was refused.
			Assert.Same(f[1], pd.friendPartySlot[1, 3]);
		}
	}

	[Fact]
	public void LevelUpByOneAndByTenPaysSoul()
	{
		using (Play p = Play.Main())
		{
			FriendData f = Own("F_2_Cleric")[0];
			pd.heroData.Level = 20;
			pd.soul = 5000;
			int attack = f.AttackPoint;
			p.Do("tap MainScene OnClickManageFriend", "tap Slot_0", "tap cPopFriendInfo OnClickLevelup");
			// Going from level 1 to 2 costs Cost[1] of friendEnhanceDBList row 1 in soul.
			int one = gd.friendEnhanceDBList[1].Cost[1];
			Assert.Equal(2, f.Level);
			Assert.Equal(5000 - one, pd.soul);
			Assert.True(f.AttackPoint > attack);

			int ten = 0;
			// Ten levels from 2 to 12 add up rows 2 to 11, one row for each level gained.
			for (int l = 2; l < 12; l++) ten += gd.friendEnhanceDBList[l].Cost[1];
			p.Do("tap cPopFriendInfo OnClickLevelup10");
			Assert.Equal(12, f.Level);
			Assert.Equal(5000 - one - ten, pd.soul);
			Assert.Contains("txt_level/txt_level: 12", p.Do("show cPopFriendInfo"));
			pd.LoadFriendItem();
			Assert.Equal(12, pd.friendItemList[0].Level);
		}
	}

	[Fact]
	public void LevelUpStopsAtHeroLevelMaxLevelAndEmptySoul()
	{
		using (Play p = Play.Main())
		{
			FriendData f = Own("F_1_Guard")[0];
			pd.heroData.Level = 5;
			pd.soul = 100000;
			p.Do("tap MainScene OnClickManageFriend", "tap Slot_0", "tap cPopFriendInfo OnClickLevelup10");
			// With the hero at 5, a ten-level step from 1 would pass the hero's level and is
			// refused as a whole.
			Assert.Equal(1, f.Level);
			Assert.Contains(gd.GetTxt("TXT_EXCEED_HERO_LEVEL"), Msg(p));
			p.Do("tap cPopFriendInfo OnClickLevelup", "tap cPopFriendInfo OnClickLevelup", "tap cPopFriendInfo OnClickLevelup", "tap cPopFriendInfo OnClickLevelup", "tap cPopFriendInfo OnClickLevelup");
			// Of the five single taps, four raise the level to 5 and the fifth is refused.
			Assert.Equal(5, f.Level);
			Assert.Contains(gd.GetTxt("TXT_EXCEED_HERO_LEVEL"), Msg(p));

			int max = (int)gd.globalDBList[(int)GameType.E_GlobalData.MAX_FRIEND_LEVEL];
			pd.heroData.Level = 100;
			f.Level = max - 5;
			p.Do("tap PopFriend OnClickClose", "tap MainScene OnClickManageFriend", "tap Slot_0", "tap cPopFriendInfo OnClickLevelup10");
			// Five levels below the max, the ten-level step is refused as a whole.
			Assert.Equal(max - 5, f.Level);
			Assert.Contains(gd.GetTxt("TXT_MAX_LEVEL"), Msg(p));
			f.Level = max;
			p.Do("tap PopFriend OnClickClose", "tap MainScene OnClickManageFriend", "tap Slot_0", "tap cPopFriendInfo OnClickLevelup");
			Assert.Equal(max, f.Level);
			Assert.Contains(gd.GetTxt("TXT_MAX_LEVEL"), Msg(p));

			f.Level = 3;
			pd.soul = 0;
			p.Do("tap PopFriend OnClickClose", "tap MainScene OnClickManageFriend", "tap Slot_0", "tap cPopFriendInfo OnClickLevelup", "tap cPopFriendInfo OnClickLevelup10");
			// With no soul, both the single and the ten-level step are refused and the level stays
			// 3.
			Assert.Equal(3, f.Level);
			Assert.Contains(gd.GetTxt("TXT_LACK_SOUL"), Msg(p));
		}
	}

	[Fact]
	public void SellOneCompanionForMaterialsAndSoul()
	{
		using (Play p = Play.Main())
		{
			FriendData f = Own("F_1_Guard", "F_1_Archer")[1];
			f.Level = 3;
			int soul = pd.soul, ether = pd.ether, stone = pd.stone, aw = pd.awStone, ticket = pd.ticket;
			// A level 3 companion returns the sum of Cost[0] from rows 0 to 2, taken as a percent
			// by global entry 33. For example, a sum of 300 at 50 gives 150 soul.
			int sell = (gd.friendEnhanceDBList[0].Cost[0] + gd.friendEnhanceDBList[1].Cost[0] + gd.friendEnhanceDBList[2].Cost[0]) * (int)gd.globalDBList[33] / 100;
			UnityEngine.Random.InitState(3);
			p.Do("tap MainScene OnClickManageFriend", "tap Slot_1", "tap cPopFriendInfo OnClickSell", "tap cPopFriendSell OnClickDisassemble");
			Assert.DoesNotContain(f, pd.friendItemList);
			Assert.Single(pd.friendItemList);
			Assert.Equal(soul + sell, pd.soul);
			// Exactly one of ether, stone, awStone or ticket rises, and the seed fixes which one.
			Assert.Equal(1, (pd.ether - ether > 0 ? 1 : 0) + (pd.stone - stone > 0 ? 1 : 0) + (pd.awStone - aw > 0 ? 1 : 0) + (pd.ticket - ticket > 0 ? 1 : 0));
			Assert.Contains("txt_soul_num: " + sell, p.Do("show cPopSellResult"));
			pd.LoadFriendItem();
			Assert.Equal("F_1_Guard", Assert.Single(pd.friendItemList).UnitId);
		}
	}

	[Fact]
	public void SellAllOfAGradeKeepsLockedAndPartiedCompanions()
	{
		using (Play p = Play.Main())
		{
			FriendData[] f = Own("F_1_Guard", "F_1_Archer", "F_1_Guard", "F_1_Archer", "F_2_Cleric", "F_4_Sage");
			// Slot_1 is locked and Slot_2 goes into party slot 3, so both are kept by the
			// sell-all.
			p.Do("tap MainScene OnClickManageFriend", "tap Slot_1", "tap cPopFriendInfo OnClickLock");
			Assert.True(f[1].IsLock);
			p.Do("tap Slot_2", "tap cPopFriendInfo OnClickParty", "tap partySlot3", "tap PopFriend OnClickSetParty");
			Assert.Same(f[2], pd.friendPartySlot[0, 3]);

			// A locked or partied companion offers no sell button; the grade's sell-all leaves it out.
			p.Do("tap Slot_0", "tap cPopFriendInfo OnClickSell", "tap cPopFriendSell OnClickGrade1All", "tap cPopFriendSell OnClickDisassemble");
			// Only the grade 1 companions that are neither locked nor in the party, f[0] and f[3],
			// are sold. The rest keep their order.
			Assert.Equal(new[] { f[1], f[2], f[4], f[5] }, pd.friendItemList.ToArray());

			// A grade above 3 asks first.
			p.Do("tap Slot_3", "tap cPopFriendInfo OnClickSell", "tap cPopFriendSell OnClickGrade4All", "tap cPopFriendSell OnClickDisassemble");
			// Before the confirm, the grade 4 companion is still owned. Yes sells it.
			Assert.Contains(f[5], pd.friendItemList);
			p.Do("tap cPopHighGrade OnClickYes");
			Assert.Equal(new[] { f[1], f[2], f[4] }, pd.friendItemList.ToArray());
			pd.LoadFriendItem();
			// Reloading shows the three remaining companions saved, with the locked one first and
			// still locked.
			Assert.Equal(3, pd.friendItemList.Count);
			Assert.True(pd.friendItemList[0].IsLock);
		}
	}
}
