/*
 * Fills GameData's tables from parsed JSON rows: drop and reward tables, gold goblin settings,
 * dialog and speech lines, and UI and loading text. It also reads the avatar tables from resource
 * files through ES2. Each Set method walks its JsonData array once and builds one record per row.
 * It then appends the record to a list or adds it to a dictionary under a key column. Nothing is
 * cleared first, so a second call appends the rows again or, for a dictionary, throws on the first
 * repeated key. A row that is missing a column or holds a value of the wrong JSON type throws, and
 * the rows read before it stay in the table.
 */
using UnityEngine;
using SmoothMoves;
using System;
using DG.Tweening;
using LitJson;

public partial class GameData
{
	#region 상자 잠금 DB

	/// <summary>
	/// Appends one BoxLockDB per row to boxLockDBList in array order, without emptying the list
	/// first.
	/// </summary>
	public void SetBoxLockData (JsonData[] datas)
	{
		foreach (JsonData data in datas) {
			BoxLockDB boxlockdb = new BoxLockDB ();

			// The (int) casts need integer JSON values, so a value such as 1.0 or the string "1"
			// throws InvalidCastException.
			boxlockdb.BoxNum = (int)data ["BoxNum"];
			boxlockdb.Type = data ["Type"].ToString ();
			boxlockdb.Cost = (int)data ["Cost"];

			boxLockDBList.Add (boxlockdb);
		}
	}

	#endregion

	#region 랜덤박스 DB

	/// <summary>
	/// Min, Max and Rate are stored as given, and nothing here checks that Min is at most Max, so
	/// the table must be consistent at its source.
	/// </summary>
	public void SetRandomBoxData (JsonData[] datas)
	{
		foreach (JsonData data in datas) {
			RandomBoxDB randomboxdb = new RandomBoxDB ();

			randomboxdb.Min = (int)data ["Min"];
			randomboxdb.Max = (int)data ["Max"];
			randomboxdb.Rate = (int)data ["Rate"];

			randomboxDBList.Add (randomboxdb);
		}
	}

	#endregion

	#region 아바타 DB

	//#패스 주의#

	public void LoadAvataDB ()
	{
		
		// DB 데이터 있으면 불러옴
		if (ES2.Exists ("Data/AvatarWeaponDB.bytes?savelocation=resources")) {
			// 기존 데이터 초기화
			avatarWeaponDBList.Clear ();
			// 패스에 위치한 DB 불러옴
			avatarWeaponDBList = ES2.LoadDictionary<string, AvatarDB> ("Data/AvatarWeaponDB.bytes?savelocation=resources");
		}

		// Like the weapon table above, each avatar file is handled on its own, so a missing file
		// leaves that field as it was and doesn't stop the others from loading.
		if (ES2.Exists ("Data/AvatarSubDB.bytes?savelocation=resources")) {
			// Clear empties the existing dictionary before the field is pointed at the newly
			// loaded one, so any other code still holding the old instance sees it empty.
			avatarSubDBList.Clear ();
			avatarSubDBList = ES2.LoadDictionary<string, AvatarDB> ("Data/AvatarSubDB.bytes?savelocation=resources");
		}

		if (ES2.Exists ("Data/AvatarHelmDB.bytes?savelocation=resources")) {
			avatarHelmDBList.Clear ();
			avatarHelmDBList = ES2.LoadDictionary<string, AvatarDB> ("Data/AvatarHelmDB.bytes?savelocation=resources");
		}

		if (ES2.Exists ("Data/AvatarArmorDB.bytes?savelocation=resources")) {
			avatarArmorDBList.Clear ();
			avatarArmorDBList = ES2.LoadDictionary<string, AvatarDB> ("Data/AvatarArmorDB.bytes?savelocation=resources");
		}

		// The shop table is loaded as a list rather than a dictionary, so its entries have no key
		// and keep the order stored in the file.
		if (ES2.Exists ("Data/AvatarShopDB.bytes?savelocation=resources")) {
			avatarShopDBList.Clear ();
			avatarShopDBList = ES2.LoadList<AvatarShopDB> ("Data/AvatarShopDB.bytes?savelocation=resources");
		}
	}

	#endregion

	#region 새로운 스테이지 보상 DB

	/// <summary>
	/// Each row is one drop band from StageMin to StageMax, with five box slots, one bonus slot,
	/// and Min/Max ranges for Stone, AwStone, Ether and Ticket. Rows are appended in array order
	/// with no check for overlapping bands.
	/// </summary>
	public void SetNew_StageDropData (JsonData[] datas)
	{
		foreach (JsonData data in datas) {

			New_StageDropDB newstageDropDB = new New_StageDropDB ();

			newstageDropDB.StageMin = (int)data ["StageMin"];
			newstageDropDB.StageMax = (int)data ["StageMax"];

			newstageDropDB.Spin = (int)data ["Spin"];

			// Box, OptionLv, Rate and Count are written by index, so New_StageDropDB must create
			// each array with at least five slots. Column N goes to index N-1, so Box3 and Rate3
			// land at index 2.
			newstageDropDB.Box [0] = data ["Box1"].ToString ();
			newstageDropDB.OptionLv [0] = (int)data ["OptionLv1"];
			newstageDropDB.Rate [0] = (int)data ["Rate1"];
			newstageDropDB.Count [0] = (int)data ["Count1"];

			newstageDropDB.Box [1] = data ["Box2"].ToString ();
			newstageDropDB.OptionLv [1] = (int)data ["OptionLv2"];
			newstageDropDB.Rate [1] = (int)data ["Rate2"];
			newstageDropDB.Count [1] = (int)data ["Count2"];

			newstageDropDB.Box [2] = data ["Box3"].ToString ();
			newstageDropDB.OptionLv [2] = (int)data ["OptionLv3"];
			newstageDropDB.Rate [2] = (int)data ["Rate3"];
			newstageDropDB.Count [2] = (int)data ["Count3"];

			newstageDropDB.Box [3] = data ["Box4"].ToString ();
			newstageDropDB.OptionLv [3] = (int)data ["OptionLv4"];
			newstageDropDB.Rate [3] = (int)data ["Rate4"];
			newstageDropDB.Count [3] = (int)data ["Count4"];

			newstageDropDB.Box [4] = data ["Box5"].ToString ();
			newstageDropDB.OptionLv [4] = (int)data ["OptionLv5"];
			newstageDropDB.Rate [4] = (int)data ["Rate5"];
			newstageDropDB.Count [4] = (int)data ["Count5"];


			// The bonus slot is kept in its own fields, outside the five-slot arrays.
			newstageDropDB.BonusBox1 = data ["BonusBox1"].ToString ();
			newstageDropDB.BonusOptionLv1 = (int)data ["BonusOptionLv1"];
			newstageDropDB.BonusRate1 = (int)data ["BonusRate1"];
			newstageDropDB.BonusCount1 = (int)data ["BonusCount1"];

			// Each resource range is read straight from its Min and Max columns, and no order
			// between the two is enforced.
			newstageDropDB.StoneMin = (int)data ["StoneMin"];
			newstageDropDB.StoneMax = (int)data ["StoneMax"];

			newstageDropDB.AwStoneMin = (int)data ["AwStoneMin"];
			newstageDropDB.AwStoneMax = (int)data ["AwStoneMax"];

			newstageDropDB.EtherMin = (int)data ["EtherMin"];
			newstageDropDB.EtherMax = (int)data ["EtherMax"];

			newstageDropDB.TicketMin = (int)data ["TicketMin"];
			newstageDropDB.TicketMax = (int)data ["TicketMax"];

			newStageDropDBList.Add (newstageDropDB);
		}

	}

	#endregion

	#region 새로운 던전 보상 DB

	/// <summary>
	/// Uses the same layout as the stage table but has no Ticket range, and New_DungeonDropDB needs
	/// the same five-slot arrays.
	/// </summary>
	public void SetNew_DungeonDropData (JsonData[] datas)
	{
		foreach (JsonData data in datas) {

			New_DungeonDropDB newDungeonDropDB = new New_DungeonDropDB ();

			newDungeonDropDB.StageMin = (int)data ["StageMin"];
			newDungeonDropDB.StageMax = (int)data ["StageMax"];

			newDungeonDropDB.Spin = (int)data ["Spin"];

			newDungeonDropDB.Box [0] = data ["Box1"].ToString ();
			newDungeonDropDB.OptionLv [0] = (int)data ["OptionLv1"];
			newDungeonDropDB.Rate [0] = (int)data ["Rate1"];
			newDungeonDropDB.Count [0] = (int)data ["Count1"];

			newDungeonDropDB.Box [1] = data ["Box2"].ToString ();
			newDungeonDropDB.OptionLv [1] = (int)data ["OptionLv2"];
			newDungeonDropDB.Rate [1] = (int)data ["Rate2"];
			newDungeonDropDB.Count [1] = (int)data ["Count2"];

			newDungeonDropDB.Box [2] = data ["Box3"].ToString ();
			newDungeonDropDB.OptionLv [2] = (int)data ["OptionLv3"];
			newDungeonDropDB.Rate [2] = (int)data ["Rate3"];
			newDungeonDropDB.Count [2] = (int)data ["Count3"];

			newDungeonDropDB.Box [3] = data ["Box4"].ToString ();
			newDungeonDropDB.OptionLv [3] = (int)data ["OptionLv4"];
			newDungeonDropDB.Rate [3] = (int)data ["Rate4"];
			newDungeonDropDB.Count [3] = (int)data ["Count4"];

			newDungeonDropDB.Box [4] = data ["Box5"].ToString ();
			newDungeonDropDB.OptionLv [4] = (int)data ["OptionLv5"];
			newDungeonDropDB.Rate [4] = (int)data ["Rate5"];
			newDungeonDropDB.Count [4] = (int)data ["Count5"];


			newDungeonDropDB.BonusBox1 = data ["BonusBox1"].ToString ();
			newDungeonDropDB.BonusOptionLv1 = (int)data ["BonusOptionLv1"];
			newDungeonDropDB.BonusRate1 = (int)data ["BonusRate1"];
			newDungeonDropDB.BonusCount1 = (int)data ["BonusCount1"];

			newDungeonDropDB.StoneMin = (int)data ["StoneMin"];
			newDungeonDropDB.StoneMax = (int)data ["StoneMax"];

			newDungeonDropDB.AwStoneMin = (int)data ["AwStoneMin"];
			newDungeonDropDB.AwStoneMax = (int)data ["AwStoneMax"];

			newDungeonDropDB.EtherMin = (int)data ["EtherMin"];
			newDungeonDropDB.EtherMax = (int)data ["EtherMax"];

			newDungeonDropDBList.Add (newDungeonDropDB);
		}
	}

	#endregion

	#region 새로운 보상 DB

	/// <summary>
	/// The list accepts several rows with the same RewardId, and each row carries its own ItemId,
	/// count range, ItemRate and Reforge value.
	/// </summary>
	public void SetNew_RewardData (JsonData[] datas)
	{
		foreach (JsonData data in datas) {

			New_RewardDB new_RewardDB = new New_RewardDB ();

			new_RewardDB.RewardId = data ["RewardId"].ToString ();

			new_RewardDB.Type = data ["Type"].ToString ();
			new_RewardDB.ItemId = data ["ItemId"].ToString ();

			// These four columns must be integer JSON values, because the cast does not convert
			// strings.
			new_RewardDB.CountMin = (int)data ["CountMin"];
			new_RewardDB.CountMax = (int)data ["CountMax"];
			new_RewardDB.ItemRate = (int)data ["ItemRate"];
			new_RewardDB.Reforge = (int)data ["Reforge"];


			newRewardDBList.Add (new_RewardDB);
		}

	}

	#endregion

	#region 보스 던전 보상 DB

	/// <summary>
	/// Each row holds one tier with ten box slots and has no stage range.
	/// </summary>
	public void SetNew_BossDungeonDropData (JsonData[] datas)
	{
		foreach (JsonData data in datas) {

			New_BossDungeonDropDB newBossDungeonDropDB = new New_BossDungeonDropDB ();

			newBossDungeonDropDB.Tier = (int)data ["Tier"];

			newBossDungeonDropDB.Spin = (int)data ["Spin"];

			// Boss rows have ten slots, so New_BossDungeonDropDB must size Box, OptionLv, Rate and
			// Count to at least ten. Column BoxN goes to index N-1, so Box10 lands at index 9.
			newBossDungeonDropDB.Box [0] = data ["Box1"].ToString ();
			newBossDungeonDropDB.OptionLv [0] = (int)data ["OptionLv1"];
			newBossDungeonDropDB.Rate [0] = (int)data ["Rate1"];
			newBossDungeonDropDB.Count [0] = (int)data ["Count1"];

			newBossDungeonDropDB.Box [1] = data ["Box2"].ToString ();
			newBossDungeonDropDB.OptionLv [1] = (int)data ["OptionLv2"];
			newBossDungeonDropDB.Rate [1] = (int)data ["Rate2"];
			newBossDungeonDropDB.Count [1] = (int)data ["Count2"];

			newBossDungeonDropDB.Box [2] = data ["Box3"].ToString ();
			newBossDungeonDropDB.OptionLv [2] = (int)data ["OptionLv3"];
			newBossDungeonDropDB.Rate [2] = (int)data ["Rate3"];
			newBossDungeonDropDB.Count [2] = (int)data ["Count3"];

			newBossDungeonDropDB.Box [3] = data ["Box4"].ToString ();
			newBossDungeonDropDB.OptionLv [3] = (int)data ["OptionLv4"];
			newBossDungeonDropDB.Rate [3] = (int)data ["Rate4"];
			newBossDungeonDropDB.Count [3] = (int)data ["Count4"];

			newBossDungeonDropDB.Box [4] = data ["Box5"].ToString ();
			newBossDungeonDropDB.OptionLv [4] = (int)data ["OptionLv5"];
			newBossDungeonDropDB.Rate [4] = (int)data ["Rate5"];
			newBossDungeonDropDB.Count [4] = (int)data ["Count5"];

			newBossDungeonDropDB.Box [5] = data ["Box6"].ToString ();
			newBossDungeonDropDB.OptionLv [5] = (int)data ["OptionLv6"];
			newBossDungeonDropDB.Rate [5] = (int)data ["Rate6"];
			newBossDungeonDropDB.Count [5] = (int)data ["Count6"];

			newBossDungeonDropDB.Box [6] = data ["Box7"].ToString ();
			newBossDungeonDropDB.OptionLv [6] = (int)data ["OptionLv7"];
			newBossDungeonDropDB.Rate [6] = (int)data ["Rate7"];
			newBossDungeonDropDB.Count [6] = (int)data ["Count7"];

			newBossDungeonDropDB.Box [7] = data ["Box8"].ToString ();
			newBossDungeonDropDB.OptionLv [7] = (int)data ["OptionLv8"];
			newBossDungeonDropDB.Rate [7] = (int)data ["Rate8"];
			newBossDungeonDropDB.Count [7] = (int)data ["Count8"];

			newBossDungeonDropDB.Box [8] = data ["Box9"].ToString ();
			newBossDungeonDropDB.OptionLv [8] = (int)data ["OptionLv9"];
			newBossDungeonDropDB.Rate [8] = (int)data ["Rate9"];
			newBossDungeonDropDB.Count [8] = (int)data ["Count9"];

			newBossDungeonDropDB.Box [9] = data ["Box10"].ToString ();
			newBossDungeonDropDB.OptionLv [9] = (int)data ["OptionLv10"];
			newBossDungeonDropDB.Rate [9] = (int)data ["Rate10"];
			newBossDungeonDropDB.Count [9] = (int)data ["Count10"];


			// The bonus slot and the Stone, AwStone and Ether ranges follow the dungeon table's
			// layout.
			newBossDungeonDropDB.BonusBox1 = data ["BonusBox1"].ToString ();
			newBossDungeonDropDB.BonusOptionLv1 = (int)data ["BonusOptionLv1"];
			newBossDungeonDropDB.BonusRate1 = (int)data ["BonusRate1"];
			newBossDungeonDropDB.BonusCount1 = (int)data ["BonusCount1"];

			newBossDungeonDropDB.StoneMin = (int)data ["StoneMin"];
			newBossDungeonDropDB.StoneMax = (int)data ["StoneMax"];

			newBossDungeonDropDB.AwStoneMin = (int)data ["AwStoneMin"];
			newBossDungeonDropDB.AwStoneMax = (int)data ["AwStoneMax"];

			newBossDungeonDropDB.EtherMin = (int)data ["EtherMin"];
			newBossDungeonDropDB.EtherMax = (int)data ["EtherMax"];

			// Rows are keyed by Tier, so each tier may appear only once. A repeated Tier makes
			// Dictionary.Add throw ArgumentException after the earlier tiers have already been
			// stored.
			newBossDungeonDropDBDic.Add (newBossDungeonDropDB.Tier, newBossDungeonDropDB);
		}
	}

	#endregion

	#region 상자 DB

	/// <summary>
	/// Box info is keyed by RewardId, so a repeated RewardId throws ArgumentException.
	/// </summary>
	public void SetBoxInfoData (JsonData[] datas)
	{
		foreach (JsonData data in datas) {

			BoxInfoDB boxInfoDB = new BoxInfoDB ();

			boxInfoDB.RewardId = data ["RewardId"].ToString ();
			boxInfoDB.Grade = (int)data ["Grade"];
			boxInfoDB.Icon = data ["Icon"].ToString ();

			boxInfoDBDic.Add (boxInfoDB.RewardId, boxInfoDB);
		}

	}

	#endregion

	#region 골드 고블린 DB

	public void SetGoldGoblinData (JsonData[] datas)
	{
		foreach (JsonData data in datas) {

			GoldGoblinDB goldGoblinDB = new GoldGoblinDB ();

			// Rates, counts and amounts use integer casts, so only Gab and the two move speeds,
			// which go through ParseTableFloat, tolerate non-integer values.
			goldGoblinDB.SummonRate = (int)data ["SummonRate"];
			goldGoblinDB.SummonNumMin = (int)data ["SummonNumMin"];
			goldGoblinDB.SummonNumMax = (int)data ["SummonNumMax"];
			// The float columns go through ParseTableFloat, which also accepts integers and doubles,
			// and reads text such as "1.5" the same on a locale with a comma decimal separator.
			goldGoblinDB.Gab = ParseTableFloat (data ["Gab"]);
			goldGoblinDB.MoveSpeedMin = ParseTableFloat (data ["MoveSpeedMin"]);
			goldGoblinDB.MoveSpeedMax = ParseTableFloat (data ["MoveSpeedMax"]);

			goldGoblinDB.HpMin = (int)data ["HpMin"];
			goldGoblinDB.HpMax = (int)data ["HpMax"];
			goldGoblinDB.TouchCount = (int)data ["TouchCount"];
			goldGoblinDB.GoldRate = (int)data ["GoldRate"];
			goldGoblinDB.EtherRate = (int)data ["EtherRate"];
			goldGoblinDB.StoneRate = (int)data ["StoneRate"];
			goldGoblinDB.AwStoneRate = (int)data ["AwStoneRate"];
			goldGoblinDB.GoblinRoomRate = (int)data ["GoblinRoomRate"];
			goldGoblinDB.BoxRate = (int)data ["BoxRate"];

			goldGoblinDB.Gold = (int)data ["Gold"];
			goldGoblinDB.Ether = (int)data ["Ether"];
			goldGoblinDB.Stone = (int)data ["Stone"];
			goldGoblinDB.AwStone = (int)data ["AwStone"];

			// Box1 goes through ToString, so a numeric value in that column is kept as its digit
			// text instead of failing.
			goldGoblinDB.Box1 = data ["Box1"].ToString ();
			goldGoblinDB.Count1 = (int)data ["Count1"];

			goldGoblinDBList.Add (goldGoblinDB);
		}

	}

	#endregion

	#region 다국어 DB


	//히어로 대화 DB
	public void SetHeroDialog_Kor (JsonData[] datas)
	{
		// Each HeroDialogDB holds every line in both its base and its _chi column. The list has no
		// key, so rows keep their array order.
		foreach (JsonData data in datas) {

			HeroDialogDB heroDialogDB = new HeroDialogDB ();

			heroDialogDB.ObtainBox = data ["ObtainBox"].ToString ();
			heroDialogDB.ObtainBox_chi = data ["ObtainBox_chi"].ToString ();

			heroDialogDB.Attack = data ["Attack"].ToString ();
			heroDialogDB.Attack_chi = data ["Attack_chi"].ToString ();

			heroDialogDB.Hited = data ["Hited"].ToString ();
			heroDialogDB.Hited_chi = data ["Hited_chi"].ToString ();

			heroDialogDB.Normal = data ["Normal"].ToString ();
			heroDialogDB.Normal_chi = data ["Normal_chi"].ToString ();

			heroDialogDB.Die = data ["Die"].ToString ();
			heroDialogDB.Die_chi = data ["Die_chi"].ToString ();

			heroDialogDBList.Add (heroDialogDB);

		}

	}


	//동료 대화 DB
	public void SetFriendDialog_Kor (JsonData[] datas)
	{
		foreach (JsonData data in datas) {

			// Friend rows supply only the three Normal lines, so Start, Attack, Hited and Die are
			// set to empty strings in both the base and the _chi fields.
			UnitDialogDB friendDialogDB = new UnitDialogDB ();

			friendDialogDB.UnitId = data ["UnitId"].ToString ();

			friendDialogDB.Normal = data ["Normal"].ToString ();
			friendDialogDB.Normal2 = data ["Normal2"].ToString ();
			friendDialogDB.Normal3 = data ["Normal3"].ToString ();

			friendDialogDB.Start = string.Empty;
			friendDialogDB.Attack = string.Empty;
			friendDialogDB.Hited = string.Empty;
			friendDialogDB.Die = string.Empty;

			friendDialogDB.Normal_chi = data ["Normal_chi"].ToString ();
			friendDialogDB.Normal2_chi = data ["Normal2_chi"].ToString ();
			friendDialogDB.Normal3_chi = data ["Normal3_chi"].ToString ();

			friendDialogDB.Start_chi = string.Empty;
			friendDialogDB.Attack_chi = string.Empty;
			friendDialogDB.Hited_chi = string.Empty;
			friendDialogDB.Die_chi = string.Empty;

			// Friends are keyed by UnitId, so a UnitId that repeats within the table or was
			// already added by an earlier call throws ArgumentException.
			friendDialogDBList.Add (friendDialogDB.UnitId, friendDialogDB);
		}

	}

	//보스 대화 DB
	public void SetBossDialog_Kor (JsonData[] datas)
	{
		// Boss rows mirror friend rows: they fill Start, Attack, Hited and Die and leave the three
		// Normal lines empty, so both kinds share the UnitDialogDB shape.
		foreach (JsonData data in datas) {

			UnitDialogDB bossDialogDB = new UnitDialogDB ();

			bossDialogDB.UnitId = data ["UnitId"].ToString ();

			bossDialogDB.Start = data ["Start"].ToString ();
			bossDialogDB.Attack = data ["Attack"].ToString ();
			bossDialogDB.Hited = data ["Hited"].ToString ();
			bossDialogDB.Die = data ["Die"].ToString ();

			bossDialogDB.Normal = string.Empty;
			bossDialogDB.Normal2 = string.Empty;
			bossDialogDB.Normal3 = string.Empty;

			bossDialogDB.Start_chi = data ["Start_chi"].ToString ();
			bossDialogDB.Attack_chi = data ["Attack_chi"].ToString ();
			bossDialogDB.Hited_chi = data ["Hited_chi"].ToString ();
			bossDialogDB.Die_chi = data ["Die_chi"].ToString ();

			bossDialogDB.Normal_chi = string.Empty;
			bossDialogDB.Normal2_chi = string.Empty;
			bossDialogDB.Normal3_chi = string.Empty;

			// A repeated UnitId throws from Dictionary.Add, which leaves the bosses read before it
			// loaded.
			bossDialogDBList.Add (bossDialogDB.UnitId, bossDialogDB);
		}

	}

	//엘리트 대화 DB
	public void SetEliteDialog_Kor (JsonData[] datas)
	{
		// Elite rows are read exactly like boss rows but are stored in eliteDialogDBList.
		foreach (JsonData data in datas) {

			UnitDialogDB eliteDialogDB = new UnitDialogDB ();

			eliteDialogDB.UnitId = data ["UnitId"].ToString ();

			eliteDialogDB.Start = data ["Start"].ToString ();
			eliteDialogDB.Attack = data ["Attack"].ToString ();
			eliteDialogDB.Hited = data ["Hited"].ToString ();
			eliteDialogDB.Die = data ["Die"].ToString ();

			eliteDialogDB.Normal = string.Empty;
			eliteDialogDB.Normal2 = string.Empty;
			eliteDialogDB.Normal3 = string.Empty;

			eliteDialogDB.Start_chi = data ["Start_chi"].ToString ();
			eliteDialogDB.Attack_chi = data ["Attack_chi"].ToString ();
			eliteDialogDB.Hited_chi = data ["Hited_chi"].ToString ();
			eliteDialogDB.Die_chi = data ["Die_chi"].ToString ();

			eliteDialogDB.Normal_chi = string.Empty;
			eliteDialogDB.Normal2_chi = string.Empty;
			eliteDialogDB.Normal3_chi = string.Empty;

			eliteDialogDBList.Add (eliteDialogDB.UnitId, eliteDialogDB);
		}

	}



	//메인 스토리 대화 DB
	public void SetMainSpeechData_Kor (JsonData[] datas)
	{
		// count is the row number within this call. It advances once per row, in step with the one
		// SpeechDB appended per row, and it supplies each SpeechId's index range.
		int count = 0;
		string speechId = null;

		foreach (JsonData data in datas) {

			if (data.Keys.Contains ("SpeechId")) {
				speechId = data ["SpeechId"].ToString ();
			}
			// Take rows A, A, B, A. Row 0 creates A with Start 0 and End 0, and the second A sets
			// End 1. B creates Start 2 and End 2, and the last A sets End 3, so A's range now
			// spans B's row.
			if (!mainSpeechEntryDBList.ContainsKey (speechId)) {
				SpeechEntryDB speechEntryDB = new SpeechEntryDB ();

				speechEntryDB.SpeechId = speechId;
				speechEntryDB.StartIdx = count;
				speechEntryDB.EndIdx = count;
				// Indexes start at zero on every call, so they match positions in mainSpeechDBList
				// only if that list was empty before the call.
				count++;

				mainSpeechEntryDBList.Add (speechId, speechEntryDB);
			} else {
				SpeechEntryDB speechEntryDB = mainSpeechEntryDBList [speechId];
				speechEntryDB.EndIdx = count++;
			}
			SpeechDB speechDB = new SpeechDB ();

			speechDB.SpeechId = data ["SpeechId"].ToString ();
			speechDB.Name = data ["Name"].ToString ();
			speechDB.Name_chi = data ["Name_chi"].ToString ();
			speechDB.FaceId = data ["FaceId"].ToString ();
			// FacePos must be an integer JSON value here, whereas SetSpeechData below parses it
			// from text.
			speechDB.FacePos = (int)data ["FacePos"];
			speechDB.EventId = data ["EventId"].ToString ();
			speechDB.Dialog = data ["Dialog"].ToString ();
			speechDB.Dialog_chi = data ["Dialog_chi"].ToString ();
			mainSpeechDBList.Add (speechDB);
		}
	}

	//스토리
	public void SetSpeechData_Kor (JsonData[] datas)
	{
		// Groups rows by SpeechId like the main speech loader does, but fills speechEntryDBList
		// and speechDBList instead.
		int count = 0;
		string speechId = null;

		foreach (JsonData data in datas) {

			if (data.Keys.Contains ("SpeechId")) {
				speechId = data ["SpeechId"].ToString ();
			}
			if (!speechEntryDBList.ContainsKey (speechId)) {
				SpeechEntryDB speechEntryDB = new SpeechEntryDB ();
				speechEntryDB.SpeechId = speechId;
				// A new entry records only StartIdx. EndIdx is written only when a later row
				// repeats the same id.
				speechEntryDB.StartIdx = count++;
				speechEntryDBList.Add (speechId, speechEntryDB);
			} else {
				SpeechEntryDB speechEntryDB = speechEntryDBList [speechId];
				speechEntryDB.EndIdx = count++;
			}
			SpeechDB speechDB = new SpeechDB ();
			speechDB.SpeechId = data ["SpeechId"].ToString ();
			speechDB.Name = data ["Name"].ToString ();
			speechDB.Name_chi = data ["Name_chi"].ToString ();
			speechDB.FaceId = data ["FaceId"].ToString ();
			// Parsing the ToString text accepts FacePos as either a JSON number or a numeric
			// string, and a non-numeric value throws FormatException.
			speechDB.FacePos = int.Parse (data ["FacePos"].ToString ());
			// EventId is filled from this table's EffectId column, whereas the main speech table
			// reads an EventId column.
			speechDB.EventId = data ["EffectId"].ToString ();
			speechDB.Dialog = data ["Dialog"].ToString ();
			speechDB.Dialog_chi = data ["Dialog_chi"].ToString ();
			speechDBList.Add (speechDB);
		}
	}



	//UI_Global
	public void SetGlobal_Kor (JsonData[] datas)
	{
		// The Key column becomes the dictionary key and is not stored on GlobalTextDB. A repeated
		// Key throws ArgumentException.
		foreach (JsonData data in datas) {
			GlobalTextDB globalTextDB = new GlobalTextDB ();

			string idx = data ["Key"].ToString ();
			globalTextDB.Value = data ["Value"].ToString ();
			globalTextDB.Value_chi = data ["Value_chi"].ToString ();

			globalTextDBList.Add (idx, globalTextDB);
		}
	}

	//로딩텍스트
	public void SetLoading_Kor (JsonData[] datas)
	{
		// Loading texts are appended in array order without a key, each with a base and a _chi
		// version.
		foreach (JsonData data in datas) {
			LoadingTextDB loadingTextDB = new LoadingTextDB ();

			loadingTextDB.Text = data ["Text"].ToString ();
			loadingTextDB.Text_chi = data ["Text_chi"].ToString ();

			loadingTextDBList.Add (loadingTextDB);
		}
	}

	//변경키
	public void SetLanguageData (JsonData[] datas)
	{
		// Maps each Key to its Kor and Chi strings. SetLanguageUIText reads the same columns into
		// a separate dictionary, so the two tables can reuse a key without clashing.
		foreach (JsonData data in datas) {
			LanguageUIDB languageKeyDB = new LanguageUIDB ();

			string key = data ["Key"].ToString ();
			languageKeyDB.Kor = data ["Kor"].ToString ();
			languageKeyDB.Chi = data ["Chi"].ToString ();

			languageDBList.Add (key, languageKeyDB);
		}
	}

	//UI텍스트
	public void SetLanguageUIText (JsonData[] datas)
	{
		foreach (JsonData data in datas) {
			LanguageUIDB languageUITextDB = new LanguageUIDB ();

			string key = data ["Key"].ToString ();
			languageUITextDB.Kor = data ["Kor"].ToString ();
			languageUITextDB.Chi = data ["Chi"].ToString ();

			languageUITextDBList.Add (key, languageUITextDB);
		}
	}
	#endregion

}
