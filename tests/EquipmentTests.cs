// The equipment jobs (issue 9): equip/unequip, loadouts, sort/tabs, lock, enhance, disassemble, storage (equipment
// pages, companion storage, box slots) and the collection, each from the start with typed taps.
using System.Linq;
using UnityEngine;
using Xunit;

public class EquipmentTests
{
	// The first tutorial's steps and the talks each popup opens with, as a player has them behind him.
	static readonly string[] Done = { "tutor_equip_btn", "tutor_equip_sel", "tutor_equip_info", "tutor_equip_enhance", "tutor_pub_btn", "tutor_pub_sel", "tutor_pub_buy_ok", "tutor_pub_refresh", "tutor_pub_refresh_ok", "tutor_friend_btn", "tutor_friend_sel", "tutor_friend_info", "tutor_friend_party", "tutor_friend_party_ok", "tutor_btn_desc_1", "tutor_btn_desc_2", "tutor_shop_btn", "tutor_shop_sel", "tutor_shop_buy_ok", "tutor_play_game", "장비관리", "장비획득", "창고", "도감", "동료관리" };

	// Play.Main's start for a player past the first tutorial: Logo -> Title -> MainScene.
	static Play Main()
	{
		Play p = new Play("--offline");
		PlayerPrefs.SetInt("intro", 1);
		PlayerPrefs.SetString("heroname", "Tester");
		p.Do("wait 5.5");
		foreach (string id in Done) PersistData.GetInstance().SetSpeechClear(id);
		p.Do("tap TitleScene OnClickTapTo", "wait 3");
		Assert.Equal("MainScene", p.Scene);
		return p;
	}

	// The same player's next start (the tables from the cache the first start wrote).
	static void Restart(Play p)
	{
		p.Start("--offline", "--local");
		p.Do("wait 5.5", "tap TitleScene OnClickTapTo", "wait 3");
		Assert.Equal("MainScene", p.Scene);
	}

	static MainScene Scene { get { return GameObject.Find("MainScene").GetComponent<MainScene>(); } }
	static PersistData Pd { get { return PersistData.GetInstance(); } }
	static GameData Gd { get { return GameData.GetInstance(); } }

	// An item as a box hands it over (PopEquip.ObtainEquipItem with the box's option index; none here, so its stats are its own).
	static EquipData Give(string id, int level = 0) { return Scene.cPopEquip.ObtainEquipItem(id, level, "", false); }

	static string Label(Play p, string path) { return p.Do("show " + path).Split('\n').First(l => l.StartsWith("MainScene/")).Split(": ", 2)[1]; }

	[Fact]
	public void Scratch()
	{
		using (Play p = Main())
		{
			EquipData w = Give("W_2_0");
			int atk = Pd.heroData.AttackPoint;
			string s = p.Do("tap MainScene OnClickManageEquip", "tap Slot_0");
			GameObject pe = Scene.cPopEquip.gameObject;
			pe.AddComponent<Spy>();
			s += "\nactive after slot " + pe.activeSelf + " info " + Scene.cPopEquip.cPopEquipInfo.gameObject.activeInHierarchy + " path " + Scene.cPopEquip.cPopEquipInfo.transform.parent.name;
			s += p.Do("tap cPopEquipInfo OnClickEquip");
			s += "\nactive after equip " + pe.activeSelf;
			s += p.Do("show PopEquip/txt_fightPower");
			System.IO.File.WriteAllText("/tmp/equip-scratch.txt", s + "\n" + atk + " -> " + Pd.heroData.AttackPoint + " w " + w.AttackPoint + "\n----\n" + p.Log);
		}
	}
	public class Spy : MonoBehaviour { void OnDisable() { System.IO.File.AppendAllText("/tmp/equip-spy.txt", System.Environment.StackTrace + "\n=====\n"); } }
}
