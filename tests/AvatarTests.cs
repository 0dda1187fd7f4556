// The avatar job: buy in the avatar shop, wear and take off an avatar, set its magic, and the avatars kept
// after a restart; then the rules it rests on (gear under a worn avatar, the weapon's pair type, the shop's and the
// magic's prices, packs).
using System.Linq;
using UnityEngine;
using Xunit;

public class AvatarTests
{
	/// <summary>
	/// Reaches the equipment popup through the MainScene object, so it resolves only while
	/// MainScene is loaded. Each use looks it up again, so it still works after a restart.
	/// </summary>
	static PopEquip Equip { get { return GameObject.Find("MainScene").GetComponent<MainScene>().cPopEquip; } }
	static PersistData Pd { get { return PersistData.GetInstance(); } }
	static GameData Gd { get { return GameData.GetInstance(); } }
	const int WEAPON = (int)GameType.E_EquipType.WEAPON;

	static string Msg(Play p)
	{
		// Takes the first line of the cLineMsg dump whose path starts with MainScene/. The caller
		// gets the text after its first ": ". With no such line, FirstOrDefault gives null and the
		// Substring call throws, so a missing message shows up as an exception.
		string line = p.Do("show cLineMsg").Split('\n').FirstOrDefault(l => l.StartsWith("MainScene/"));
		return line.Substring(line.IndexOf(": ") + 2);
	}

	// A weapon as a box hands it over, worn from the equipment list as a player does.
	static EquipData Wear(Play p, string id)
	{
		EquipData item = Equip.ObtainEquipItem(id, 0, "", false);
		// The item's index in equipItemList picks the Slot_ name to tap. The last tap switches the
		// popup to its avatar view, which later taps of avatarScroll rely on.
		p.Do("tap MainScene OnClickManageEquip", "tap PopEquip/contents/Slot_" + Pd.equipItemList.IndexOf(item), "tap cPopEquipInfo OnClickEquip", "tap PopEquip OnClickAvatar");
		Assert.Same(item, Pd.equipedSlot[0, WEAPON]);
		return item;
	}

	/// <summary>
	/// Builds avatar data through GameData and adds it to the owned list without the shop, so no
	/// currency changes.
	/// </summary>
	static AvatarData Own(string id) { AvatarData a = Gd.MakeAvatarData(id, true); Pd.AddAvatarItem(a); return a; }

	[Fact]
	public void AvatarBoughtInTheShopIsWornWithNewMagicAndComesBackAfterARestart()
	{
		using (Play p = Play.PastTutorials())
		{
			Wear(p, "W_2_0");
			// Captured before the purchase so that the attack, stone and awStone asserts below can
			// compare against them.
			int attack = Pd.heroData.AttackPoint, stone = Pd.stone, awStone = Pd.awStone;
			p.Do("tap PopEquip OnClickAvatarShop");
			Assert.Contains("Slot_4/txt_name/txt_name: Flame Pack", p.Do("show cPopAvatarShop/contents"));
			// Slot_0 is W_AV_1 at 100 stones, as the next asserts check. The bought avatar is also
			// read straight from its ES2 save key.
			p.Do("tap cPopAvatarShop/contents/Slot_0 OnClickAvatarBuy", "tap cPopBuyAvatar OnClickYes");
			Assert.Equal(stone - 100, Pd.stone);
			Assert.Equal("W_AV_1", ES2.LoadList<AvatarData>("0cMuWejcZO9QxjAZwtL1Ug==").Single().AvatarId);

			// The magic a player's earlier rolls left queued for weapon avatars: attack 15%, critical damage 6%.
			Pd.randomOptionWeaponAvatarPool.Add(new RandomOption { OptionIdx = new[] { 0, 3, 0, 0 }, OptionValue = new[] { 15f, 6f, 0f, 0f } });
			// Setting the magic costs awStone equal to global table entry 19. It copies the queued
			// option indexes and values onto the avatar.
			p.Do("tap PopEquip OnClickAvatarShop", "tap avatarScroll/contents/Slot_0", "tap cPopAvatarInfo OnClickSetMagic", "tap cPopAvatarInfo OnClickSetMagicYes");
			AvatarData avatar = Pd.avatarItemList.Single();
			Assert.Equal(awStone - (int)Gd.globalDBList[19], Pd.awStone);
			Assert.Equal(new[] { 0, 3, 0, 0 }, avatar.OptionIdx);
			Assert.Equal(new[] { 15f, 6f, 0f, 0f }, avatar.OptionValue);
			Assert.Single(Pd.randomOptionWeaponAvatarPool);

			// Wearing the avatar swaps the weapon material's texture to the avatar's id and raises
			// the hero's attack.
			p.Do("tap cPopAvatarInfo OnClickEquip", "tap PopEquip OnClickClose");
			Assert.Same(avatar, Pd.equipedAvatarSlot[0, WEAPON]);
			Assert.Equal("W_AV_1", Equip.mat_weapon.mainTexture.name);
			Assert.True(Pd.heroData.AttackPoint > attack);

			// A local offline restart. The 5.5 s covers the logo and the load before the title
			// tap.
			p.Start("--offline", "--local");
			p.Do("wait 5.5", "tap TitleScene OnClickTapTo", "wait 3");
			AvatarData kept = Pd.equipedAvatarSlot[0, WEAPON];
			Assert.Equal(("W_AV_1", 0, 15f), (kept.AvatarId, kept.EquipedIdx, kept.OptionValue[0]));
			Assert.Same(kept, Pd.avatarItemList.Single());
			Assert.Equal(5, Gd.avatarShopDBList.Count);
			Assert.Single(Pd.randomOptionWeaponAvatarPool);
		}
	}

	[Fact]
	public void AnAvatarNeedsGearUnderItAndAWeaponAvatarTheWeaponsPairType()
	{
		using (Play p = Play.PastTutorials())
		{
			// Owned in this order, avatarItemList holds W_AV_2 at index 0 and W_AV_1 at index 1.
			// The Slot_ taps below address them in that order.
			Own("W_AV_2");
			Own("W_AV_1");
			// No weapon is worn yet, so equipping an avatar is refused with the empty-gear text.
			p.Do("tap MainScene OnClickManageEquip", "tap PopEquip OnClickAvatar", "tap avatarScroll/contents/Slot_1", "tap cPopAvatarInfo OnClickEquip");
			Assert.Equal(Gd.GetTxt("TXT_EMPTY_DONT_EQUIP_AVATAR"), Msg(p));
			Assert.Null(Pd.equipedAvatarSlot[0, WEAPON]);

			p.Do("tap PopEquip OnClickClose");
			Wear(p, "W_2_0");
			// Slot_0, W_AV_2, is refused over the weapon W_2_0 with the same-kind text and stays
			// off.
			p.Do("tap avatarScroll/contents/Slot_0", "tap cPopAvatarInfo OnClickEquip");
			Assert.Equal(Gd.GetTxt("TXT_SAME_KIND_EQUIP_AVATAR"), Msg(p));
			Assert.Null(Pd.equipedAvatarSlot[0, WEAPON]);

			// Slot_1 is equipped and then taken off. Afterwards its EquipedIdx is back to -1 and
			// the weapon's own texture returns.
			p.Do("tap avatarScroll/contents/Slot_1", "tap cPopAvatarInfo OnClickEquip", "tap avatarScroll/contents/Slot_1", "tap cPopAvatarInfo OnClickUnEquip");
			Assert.Null(Pd.equipedAvatarSlot[0, WEAPON]);
			Assert.Equal((-1, "W_2_0"), (Pd.avatarItemList[1].EquipedIdx, Equip.mat_weapon.mainTexture.name));
		}
	}

	[Fact]
	public void TheShopAndTheMagicRefuseWithoutTheCurrencyAndAPackGivesEachAvatarAndItsBonuses()
	{
		using (Play p = Play.PastTutorials())
		{
			Own("A_AV_2");
			// Adding the difference sets the balance to exactly 5, which is below the magic price.
			Pd.AddAwStone(5 - Pd.awStone);
			int stone = Pd.stone, gold = Pd.gold;
			p.Do("tap MainScene OnClickManageEquip", "tap PopEquip OnClickAvatar", "tap avatarScroll/contents/Slot_0", "tap cPopAvatarInfo OnClickSetMagic");
			Assert.Equal(Gd.GetTxt("TXT_LACK_AWSTONE"), Msg(p));
			Assert.Null(GameObject.Find("popSetMagic"));

			// Slot_1's price is in gold and the player lacks it, so the buy popup never opens.
			p.Do("tap cPopAvatarInfo OnClickClose", "tap PopEquip OnClickAvatarShop", "tap cPopAvatarShop/contents/Slot_1 OnClickAvatarBuy");
			Assert.Equal(Gd.GetTxt("TXT_LACK_GOLD"), Msg(p));
			Assert.Null(GameObject.Find("cPopBuyAvatar"));

			// For example, awStone goes from 5 to 15 and gold rises by 1000 for 300 stones. The
			// pack's three avatars are appended after the owned A_AV_2.
			p.Do("tap cPopAvatarShop/contents/Slot_4 OnClickAvatarBuy", "tap cPopBuyAvatar OnClickYes");
			Assert.Equal(new[] { "A_AV_2", "WS_AV_1", "H_AV_2", "A_AV_1" }, Pd.avatarItemList.Select(a => a.AvatarId));
			Assert.Equal((stone - 300, gold + 1000, 15), (Pd.stone, Pd.gold, Pd.awStone));
			Assert.Equal(GameType.E_EquipType.HELM, Pd.avatarItemList[2].Type);
		}
	}
}
