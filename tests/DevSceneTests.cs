// The developers' own scenes, started by name: TestScene's spawns, gear and clearing, ClientDemo's login and requests.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DevSceneTests
{
	// Typed lines, then short waits until the game is done (the stand-ins answer in real time).
	static string Until(Play p, Func<string, bool> done, params string[] lines)
	{
		// The typed lines run once, and then 0.2-second waits are added up to 100 times until done
		// accepts the log gathered in this call. If the condition is never met, the method returns
		// after about 20 seconds of waits and the caller's asserts fail.
		string log = p.Do(lines);
		for (int i = 0; i < 100 && !done(log); i++) log += p.Do("wait 0.2");
		return log;
	}

	[Fact]
	public void TestSceneSpawnsTheChosenUnitsEquipsTheChosenWeaponAndClearsTheField()
	{
		using (Play p = new Play("--offline", "--scene", "TestScene"))
		{
			Until(p, log => GameData.GetInstance().isLoaded, "wait 0.5");
			// Unity's random generator is seeded only after the data has loaded, so every draw
			// from this point repeats from run to run.
			UnityEngine.Random.InitState(7);
			// This edits the loaded weapon prefab's own component, and the equipped hero's
			// stopRange is later expected to equal 0.7.
			Resources.Load<GameObject>("Prefabs/Equip/Weapon/W_1_0").GetComponent<EquipWeapon>().stopRange = 0.7f;
			p.Do("tap TestScene OnClickMonList", "tap mon_1 OnClickSlot", "tap TestScene OnClickFriendList", "tap friend_0 OnClickFriendSlot",
				"tap TestScene OnClickEquipList", "tap equip_2 OnClickEquipSlot", "wait 0.5");
			GameManager gm = UnityEngine.Object.FindObjectOfType<GameManager>();
			Assert.Equal(new[] { "2_Bat" }, gm.monsterLayer.GetComponentsInChildren<BaseUnit>().Select(u => u.unitData.UnitId));
			Assert.Equal("F_1_Archer", gm.unitCamp.GetFriendList().Single().unitData.UnitId);
			PersistData pd = PersistData.GetInstance();
			Assert.Equal("W_1_0", pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.WEAPON].EquipId);
			Assert.Equal(0.7f, gm.cHero.stopRange);
			p.Do("tap TestScene OnClickClear", "wait 0.1");
			Assert.Empty(gm.monsterLayer.GetComponentsInChildren<BaseUnit>());
		}
	}

	[Fact]
	public void ClientDemoLogsInATypedNewIdAndPrintsTheServersAnswersToItsButtons()
	{
		using (Play p = new Play("--scene", "ClientDemo"))
		{
			// Each Until starts with a fresh log, so the second login has to produce this line
			// again; the copy seen here does not count.
			Until(p, log => log.Contains("메일함을 모두 가져왔습니다."), "wait 0.1", "type YourID g20000001", "tap Login");
			Assert.Equal("g20000001", PlayerPrefs.GetString("YOURID"));
			Until(p, log => log.Contains("0번 장비 신규 저장"), "tap Equip");
			Assert.Equal("장비아이디", GameServer.Current.GetAccount("g20000001").Equips.Single().EquipId);
			Until(p, log => log.Contains("메일함을 모두 가져왔습니다."), "tap Login");
			Assert.Equal("장비아이디", GameServer.Current.GetAccount("g20000001").Equips.Single().EquipId);
			// The code is used, then tapped again, then an unknown code is tapped, and the three
			// answers are expected in exactly that order.
			string coupons = Until(p, log => log.Contains("존재하지 않는 쿠폰 번호입니다."), "type CouponCode STANDIN-GOLD", "tap Coupon", "tap Coupon", "type CouponCode NO-SUCH", "tap Coupon");
			string[] said = coupons.Split('\n').Select(l => l.Trim()).Where(l => l.EndsWith("니다.")).ToArray();
			Assert.Equal(new[] { "정상적으로 사용됐습니다.", "이미 사용된 쿠폰입니다.", "존재하지 않는 쿠폰 번호입니다." }, said);
		}
	}
}
