/*
 * Rolls loot for stages, dungeons and boss dungeons. A drop table is chosen by stage range or boss
 * tier, each spin draws one weighted slot boosted by the magic chance, and a separate bonus roll
 * out of 10000 may add one more entry; GetBoxList then turns each entry's count into that many
 * boxes. Each box comes from CreateBox, which picks one New_RewardDB row for the reward id by
 * ItemRate out of 10000 and fills a RwdDetail with either equipment or money fields. Currency
 * amounts are rolled separately per currency with inclusive min and max bounds.
 */
using UnityEngine;
using System.Collections.Generic;
using GameType;

/// <summary>
/// One rolled reward: only the equipment fields or only the money fields get set, depending on the
/// reward row's type, and the rest keep their empty or zero defaults.
/// </summary>
public class RwdDetail
{
	public string rewardID = string.Empty;

	//장비
	public string EquipIndex = string.Empty;
	public string EquipOptionIndex = string.Empty;
	public bool isEquipReforged = false;	//강화

	//동료
	public string FriendIndex = string.Empty;

	//재화
	public string moneyType = string.Empty;
	public int moneyCount= 0;

	/// <summary>
	/// Restores the same defaults the field initialisers give.
	/// </summary>
	public void Init()
	{
		rewardID = string.Empty;
		EquipIndex = string.Empty;
		EquipOptionIndex = string.Empty;
		isEquipReforged = false;
		FriendIndex = string.Empty;
		moneyType = string.Empty;
		moneyCount= 0;
	}
}

/// <summary>
/// 
/// 싱글톤 패턴
/// 
/// </summary>
public class RewardMgr : MonoBehaviour {
	
	private static RewardMgr _instance;
	
	private bool isInit = false;

	
	private GameData gd = GameData.GetInstance();
	private PersistData pd = PersistData.GetInstance();
	
	/// <summary>
	/// 유일한 인스턴스를 가져오는 프로퍼티
	/// </summary>
	public static RewardMgr Instance
	{
		// Reuses a RewardMgr already in the scene; only one created here is kept across scene
		// loads.
		get
		{
			if (_instance==null) 
			{
				_instance =  (RewardMgr)FindObjectOfType(typeof(RewardMgr));
				if (_instance == null)
				{
					GameObject go = new GameObject();
					go.name = "RewardMgr";
					_instance  = go.AddComponent(typeof(RewardMgr)) as RewardMgr;
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}
	
	//----------------------------------------------------
	
	public void Init()
	{
		// Repeated calls return at once.
		if (isInit) { return;}
		isInit = true;
		
	}
	//----------------------------------------------------

	class RInfo
	{
		/// <summary>
		/// One hit from a drop table: count is how many boxes GetBoxList creates for it, and
		/// optionLv goes to the equipment option lookup.
		/// </summary>
		public string rewardID {get;set;}
		public int optionLv {get;set;}
		public int count {get;set;}
	}

	private New_StageDropDB GetNewStageDropDB(int stageNumber)
	{
		// The first table whose inclusive StageMin..StageMax range contains the stage wins, so
		// with overlapping ranges the earlier list entry is used; null when none matches.
		for (int i=0; i<gd.newStageDropDBList.Count; i++) {
			New_StageDropDB _new_StageDropDB = gd.newStageDropDBList[i];
			if (_new_StageDropDB.StageMin <= stageNumber && stageNumber <= _new_StageDropDB.StageMax)
			{
				return _new_StageDropDB;
			}
		}
		if (PLogger.Instance._isLogStageBox) { PLogger.Log(string.Format ("{0}층 StageDropDB 설정된 층수가 없습니다.", stageNumber));}
		
		return null;
	}

	private int GetArtifactMagicChance()
	{
		// Finds the manager by object name; when arti_bless is on, the bonus is Param1 of
		// artifactDBList[4] truncated to int, otherwise 0.
		GameObject go = GameObject.Find("GameManager");
		if (go != null) 
		{
			GameManager gm = go.GetComponent<GameManager>();
			if (gm != null && gm.arti_bless) {
				return (int)gd.artifactDBList[4].Param1;
			}
		}

		return 0;
	}

	private List<RInfo> GetInfoStage(int stageNumber)
	{ 
		// Returns null only when no table covers the stage; a matched table can still yield an
		// empty list.
		List<RInfo> _rInfoList = new List<RInfo>();

		New_StageDropDB _New_StageDropDB = GetNewStageDropDB(stageNumber);
		if (_New_StageDropDB == null) { return null;}

		// Percentage added to each slot's weight in the draw below: the LEGEND_DROP_RATE option
		// value plus the artifact bonus.
		int _magicChance = (int)gd.GetOptionValue(0, E_EquipOption.LEGEND_DROP_RATE) + GetArtifactMagicChance();

		//정해진 스핀만큼 아이템을 가져온다. 아이템없음은 ~로 패스
		int _totalRate = 0;
		// Slots whose Box is "~" hold no item, so their rate is left out of the draw range.
		for (int i=0; i<_New_StageDropDB.Rate.Length; i++) {
			if (_New_StageDropDB.Box[i] == "~") { continue;}
			_totalRate += _New_StageDropDB.Rate[i];
		}
		
	
		for (int s=0; s<_New_StageDropDB.Spin; s++) 
		{
			// Integer Random.Range excludes the maximum, so the roll lies in 0..total-1.
			int _curDropProbability = UnityEngine.Random.Range(0, _totalRate);

			for (int i=0; i<_New_StageDropDB.Rate.Length; i++) 
			{
				if (_New_StageDropDB.Box[i] == "~") { continue;}

				int _min = 0;
				int _extra = 0;
				int _max = 0;
				// Cumulative upper bound skips the "~" rates before slot i, as the total does.
				// Rates 50,"~"30,20 give a total of 70, and the last slot's
				// bound is 70.
				for (int k=0; k<=i; k++) {
					if (_New_StageDropDB.Box[k] != "~") { _min += _New_StageDropDB.Rate[k]; }
				}
				// Each slot's bound is widened by its own rate times the magic chance, truncated:
				// rates 60, 30, 10 with magic 50 give bounds 90, 105, 105, so a roll of 85 lands
				// in slot 0 instead of slot 1. Earlier slots gain share, and with a positive total
				// and non-negative rates and magic chance the last real slot's bound is at least
				// the total, so every spin yields one entry.
				_extra = (_New_StageDropDB.Rate[i] * _magicChance) / 100;
				_max = _min + _extra;
				// Slots are tested in table order and the break stops at the first bound above the
				// roll, so each spin adds at most one entry.
				if (_curDropProbability < _max) 
				{
					RInfo _rInfo = new RInfo();
					_rInfo.rewardID = _New_StageDropDB.Box[i];
					_rInfo.optionLv = _New_StageDropDB.OptionLv[i];
					_rInfo.count = _New_StageDropDB.Count[i];
					_rInfoList.Add(_rInfo);

					if (PLogger.Instance._isLogMagicChance) { PLogger.Log(string.Format("회차{0}, 총합: {1}, 결과: {2}, 획득인덱스({3}): {4}, 현재확률: {5}({6},{7})", 
					                                                                    s, _totalRate, _curDropProbability, i+1, _New_StageDropDB.Box[i], _max, _min, _extra)); }
					break;
				}
			}
		}

		//보너스 아이템
		int _bonusProbability = UnityEngine.Random.Range(0, 10000);
		// The bonus roll is out of 10000 and happens once per call regardless of Spin, so a
		// BonusRate1 of 250 adds the bonus entry 2.5% of the time.
		if (_bonusProbability < _New_StageDropDB.BonusRate1)
		{
			RInfo _rInfo = new RInfo();
			_rInfo.rewardID = _New_StageDropDB.BonusBox1;
			_rInfo.optionLv = _New_StageDropDB.BonusOptionLv1;
			_rInfo.count = _New_StageDropDB.BonusCount1;
			_rInfoList.Add(_rInfo);
		}

				

		return _rInfoList;		
		
	}

	
	private New_DungeonDropDB GetNewDungeonDropDB(int stageNumber)
	{
		// Same first-match range lookup as GetNewStageDropDB, over the dungeon tables.
		for (int i=0; i<gd.newDungeonDropDBList.Count; i++) 
		{
			New_DungeonDropDB _new_DungeonDropDB = gd.newDungeonDropDBList[i];
			if (_new_DungeonDropDB.StageMin <= stageNumber && stageNumber <= _new_DungeonDropDB.StageMax)
			{
				return _new_DungeonDropDB;
			}
		}
		if (PLogger.Instance._isLogStageBox) { PLogger.Log(string.Format ("{0}층 New_DungeonDropDB 설정된 층수가 없습니다.", stageNumber));}
		
		return null;
	}



	private List<RInfo> GetInfoDungeon(int stageNumber)
	{		
		List<RInfo> _rInfoList = new List<RInfo>();


		// Same draw as GetInfoStage on the dungeon table; changes to the slot weighting need to be
		// made in all three GetInfo methods.
		New_DungeonDropDB _New_DungeonDropDB = GetNewDungeonDropDB(stageNumber);
		if (_New_DungeonDropDB == null) { return null;}

		int _magicChance = (int)gd.GetOptionValue(0, E_EquipOption.LEGEND_DROP_RATE) + GetArtifactMagicChance();

		//정해진 스핀만큼 아이템을 가져온다. 아이템없음은 ~로 패스
		int _totalRate = 0;
		for (int i=0; i<_New_DungeonDropDB.Rate.Length; i++) {
			if (_New_DungeonDropDB.Box[i] == "~") { continue;}
			_totalRate += _New_DungeonDropDB.Rate[i];
		}		
		
		for (int s=0; s<_New_DungeonDropDB.Spin; s++) 
		{
			int _curDropProbability = UnityEngine.Random.Range(0, _totalRate);

			for (int i=0; i<_New_DungeonDropDB.Rate.Length; i++) 
			{
				if (_New_DungeonDropDB.Box[i] == "~") { continue;}

				int _min = 0;
				int _extra = 0;
				int _max = 0;
				for (int k=0; k<=i; k++) {
					if (_New_DungeonDropDB.Box[k] != "~") { _min += _New_DungeonDropDB.Rate[k]; }
				}
				_extra = (_New_DungeonDropDB.Rate[i] * _magicChance) / 100;
				_max = _min + _extra;
				if (_curDropProbability < _max) 
				{
					RInfo _rInfo = new RInfo();
					_rInfo.rewardID = _New_DungeonDropDB.Box[i];
					_rInfo.optionLv = _New_DungeonDropDB.OptionLv[i];
					_rInfo.count = _New_DungeonDropDB.Count[i];
					_rInfoList.Add(_rInfo);

					if (PLogger.Instance._isLogMagicChance) { PLogger.Log(string.Format("회차{0}, 총합: {1}, 결과: {2}, 획득인덱스({3}): {4}, 현재확률: {5}({6},{7})", 
					                                                                    s, _totalRate, _curDropProbability, i+1, _New_DungeonDropDB.Box[i], _max, _min, _extra)); }
					break;
				}
			}
		}

		//보너스 아이템
		int _bonusProbability = UnityEngine.Random.Range(0, 10000);
		if (_bonusProbability < _New_DungeonDropDB.BonusRate1)
		{
			RInfo _rInfo = new RInfo();
			_rInfo.rewardID = _New_DungeonDropDB.BonusBox1;
			_rInfo.optionLv = _New_DungeonDropDB.BonusOptionLv1;
			_rInfo.count = _New_DungeonDropDB.BonusCount1;
			_rInfoList.Add(_rInfo);
		}
		
		return _rInfoList;		
		
	}
	
	
	
	private List<RInfo> GetInfoBossDungeon(int tier)
	{	



		List<RInfo> _rInfoList = new List<RInfo>();

		New_BossDungeonDropDB _New_BossDungeonDropDB;
		// Boss tables are keyed by tier; a missing tier returns null, which
		// GetBoxRewardBossDungeon reports as no boxes.
		if (gd.newBossDungeonDropDBDic.ContainsKey(tier)) {
			_New_BossDungeonDropDB = gd.newBossDungeonDropDBDic[tier];
		} else
		{
			//tier에 해당하는 드랍테이블이 없습니다.
			return null;
		}


		int _magicChance = (int)gd.GetOptionValue(0, E_EquipOption.LEGEND_DROP_RATE) + GetArtifactMagicChance();

		//정해진 스핀만큼 아이템을 가져온다. 아이템없음은 ~로 패스
		int _totalRate = 0;
		for (int i=0; i<_New_BossDungeonDropDB.Rate.Length; i++) {
			if (_New_BossDungeonDropDB.Box[i] == "~") { continue;}
			_totalRate += _New_BossDungeonDropDB.Rate[i];
		}		
		
		for (int s=0; s<_New_BossDungeonDropDB.Spin; s++) 
		{
			int _curDropProbability = UnityEngine.Random.Range(0, _totalRate);

			for (int i=0; i<_New_BossDungeonDropDB.Rate.Length; i++) 
			{
				if (_New_BossDungeonDropDB.Box[i] == "~") { continue;}

				int _min = 0;
				int _extra = 0;
				int _max = 0;
				for (int k=0; k<=i; k++) {
					if (_New_BossDungeonDropDB.Box[k] != "~") { _min += _New_BossDungeonDropDB.Rate[k]; }
				}
				_extra = (_New_BossDungeonDropDB.Rate[i] * _magicChance) / 100;
				_max = _min + _extra;
				if (_curDropProbability < _max) 
				{
					RInfo _rInfo = new RInfo();
					_rInfo.rewardID = _New_BossDungeonDropDB.Box[i];
					_rInfo.optionLv = _New_BossDungeonDropDB.OptionLv[i];
					_rInfo.count = _New_BossDungeonDropDB.Count[i];
					_rInfoList.Add(_rInfo);

					
					if (PLogger.Instance._isLogMagicChance) { PLogger.Log(string.Format("회차{0}, 총합: {1}, 결과: {2}, 획득인덱스({3}): {4}, 현재확률: {5}({6},{7})", 
					                                                                           s, _totalRate, _curDropProbability, i+1, _New_BossDungeonDropDB.Box[i], _max, _min, _extra)); }
					break;
				}
			}
		}

		//보너스 아이템
		int _bonusProbability = UnityEngine.Random.Range(0, 10000);
		if (_bonusProbability < _New_BossDungeonDropDB.BonusRate1)
		{
			RInfo _rInfo = new RInfo();
			_rInfo.rewardID = _New_BossDungeonDropDB.BonusBox1;
			_rInfo.optionLv = _New_BossDungeonDropDB.BonusOptionLv1;
			_rInfo.count = _New_BossDungeonDropDB.BonusCount1;
			_rInfoList.Add(_rInfo);
		}
		
		return _rInfoList;		
		
	}
	

	

	//----------------------------------------------------
	



	private List<BoxData> GetBoxList(List<RInfo> rInfoList)
	{
		List<BoxData>_BoxDataList = new List<BoxData>();
		for (int i=0; i<rInfoList.Count; i++) 
		{
			RInfo _rInfo = rInfoList[i];
			// Each entry makes count separate boxes, each rolled on its own through CreateBox, so
			// count 3 can give three different rewards; boxes whose roll failed are dropped, so
			// the list can be shorter.
			for (int k=0; k<_rInfo.count; k++) 
			{
				BoxData _boxData = CreateBox(_rInfo.rewardID, _rInfo.optionLv);
				if (_boxData != null) 
				{
					_BoxDataList.Add(_boxData);
				}
			}
		}

		// Logging runs only with the stage-box flag on and reports an empty result explicitly.
		if (PLogger.Instance._isLogStageBox) 
		{
			if (_BoxDataList.Count == 0) {
				PLogger.Log("획득상자없음"); 
			}

			for (int i=0; i<_BoxDataList.Count; i++) {
				BoxData _boxData = _BoxDataList[i];
				PLogger.Log(string.Format("박스({0}), 장비({1},{2},{6}), 동료({3}), 재화({4},{5})", 
				                          _boxData.Detail.rewardID, _boxData.Detail.EquipIndex, _boxData.Detail.isEquipReforged, _boxData.Detail.FriendIndex, _boxData.Detail.moneyType, _boxData.Detail.moneyCount, _boxData.Detail.EquipOptionIndex));
			}
		}

		return _BoxDataList;
	}



	//----------------------------------------------------

	public List<BoxData> GetBoxRewardStage(int stageNumber)
	{
		
		// Null means no drop table covers the stage; an empty list means a table matched but
		// nothing dropped.
		List<RInfo> _rInfoList = GetInfoStage(stageNumber);
		if (_rInfoList != null) {
			return GetBoxList(_rInfoList);
		} else
		{
			if (PLogger.Instance._isLogStageBox) { PLogger.Log("획득상자없음");}
			return null;
		}

	}

	public List<BoxData> GetBoxRewardDungeon(int stageNumber)
	{
		
		List<RInfo> _rInfoList = GetInfoDungeon(stageNumber);
		if (_rInfoList != null) {
			return GetBoxList(_rInfoList);
		} else
		{
			if (PLogger.Instance._isLogStageBox) { PLogger.Log("획득상자없음");}
			return null;
		}

	}

	public List<BoxData> GetBoxRewardBossDungeon(int tier)
	{
		
		List<RInfo> _rInfoList = GetInfoBossDungeon(tier);
		if (_rInfoList != null) {
			return GetBoxList(_rInfoList);
		} else
		{
			if (PLogger.Instance._isLogStageBox) { PLogger.Log("획득상자없음");}
			return null;
		}

	}


	public int[] GetMoneyStage(int stageNumber)
	{
		// Order is Stone, AwStone, Ether, Ticket; all four stay 0 when no table covers the stage.
		int[] _money = new int[4];
		New_StageDropDB _new_StageDropDB = GetNewStageDropDB(stageNumber);
		if (_new_StageDropDB == null) { return _money;}
		
		_money[0] = GetValueByMinMax(_new_StageDropDB.StoneMin, _new_StageDropDB.StoneMax);
		_money[1] = GetValueByMinMax(_new_StageDropDB.AwStoneMin, _new_StageDropDB.AwStoneMax);
		_money[2] = GetValueByMinMax(_new_StageDropDB.EtherMin, _new_StageDropDB.EtherMax);
		_money[3] = GetValueByMinMax(_new_StageDropDB.TicketMin, _new_StageDropDB.TicketMax);

		return _money;	
		
	}
	
	public int[] GetMoneyDungeon(int stageNumber)
	{
		// Three entries, Stone, AwStone, Ether, with no ticket slot; all stay 0 when no table
		// matches.
		int[] _money = new int[3];


		New_DungeonDropDB _new_DungeonDropDB = GetNewDungeonDropDB(stageNumber);
		if (_new_DungeonDropDB == null) { return _money;}
		
		_money[0] = GetValueByMinMax(_new_DungeonDropDB.StoneMin, _new_DungeonDropDB.StoneMax);
		_money[1] = GetValueByMinMax(_new_DungeonDropDB.AwStoneMin, _new_DungeonDropDB.AwStoneMax);
		_money[2] = GetValueByMinMax(_new_DungeonDropDB.EtherMin, _new_DungeonDropDB.EtherMax);

		return _money;	
		
	}

	public int[] GetMoneyBossDungeon(int tier)
	{
		

		// Indexes the dictionary directly, so an unknown tier throws KeyNotFoundException, unlike
		// GetInfoBossDungeon, which returns null.
		New_BossDungeonDropDB _new_BossDungeonDropDB = gd.newBossDungeonDropDBDic[tier];
		int[] _money = new int[3];


		
		_money[0] = GetValueByMinMax(_new_BossDungeonDropDB.StoneMin, _new_BossDungeonDropDB.StoneMax);
		_money[1] = GetValueByMinMax(_new_BossDungeonDropDB.AwStoneMin, _new_BossDungeonDropDB.AwStoneMax);
		_money[2] = GetValueByMinMax(_new_BossDungeonDropDB.EtherMin, _new_BossDungeonDropDB.EtherMax);

		// Also stores the rolled AwStone amount in gd.dungeonRwdAwStone, a side effect the stage
		// and dungeon versions do not have.
		gd.dungeonRwdAwStone = _money[1];
		

		return _money;	
		
		
	}	
	//----------------------------------------------------

	private int GetValueByMinMax(int min, int max)
	{
		// Adds 1 because integer Random.Range excludes its maximum, making both bounds inclusive:
		// min 5 and max 10 give 5 to 10.
		return UnityEngine.Random.Range(min,max+1);
	}

	//----------------------------------------------------

	public string GetEquipOptionIndex(string equipIndex, int optionLv)
	{

		// Looks for the first option entry of this equipment's type whose Grade and PairType match
		// the equipment and whose OptionLv matches; with several matches, dictionary enumeration
		// order picks one, and no match returns an empty string.
		GameType.E_EquipType eqType = gd.GetEquipType (equipIndex);
		EquipDB eqDB = gd.GetEquipDB (equipIndex, gd.GetEquipType (equipIndex));
		Dictionary<string, EquipOptionDB> eqOptionDBDic = gd.GetEquipOptionDBDic (eqType);

		string optionIndex = string.Empty;

		foreach (var v in eqOptionDBDic) 
		{
			EquipOptionDB eqOptionDB = v.Value;
			if (eqOptionDB.Grade == eqDB.Grade && eqOptionDB.PairType == eqDB.PairType && eqOptionDB.OptionLv == optionLv)
			{
				optionIndex = v.Key;
				break;
			}
		}

		return optionIndex;
	}	
	
	//----------------------------------------------------


	private string GetEquipIndex(string rewardCategoryIndex)
	{
		// Candidates come from all four equipment tables: every entry whose RewardCategory
		// contains the given index.
		List<string> equipIndexList = new List<string>();


		foreach (var v in gd.equipWeaponDBList) {
			if (v.Value.RewardCategory.Contains(rewardCategoryIndex)) {
				equipIndexList.Add(v.Key);
			}
		}

		foreach (var v in gd.equipSubDBList) {
			if (v.Value.RewardCategory.Contains(rewardCategoryIndex)) {
				equipIndexList.Add(v.Key);
			}
		}

		foreach (var v in gd.equipHelmDBList) {
			if (v.Value.RewardCategory.Contains(rewardCategoryIndex)) {
				equipIndexList.Add(v.Key);
			}
		}

		foreach (var v in gd.equipArmorDBList) {
			if (v.Value.RewardCategory.Contains(rewardCategoryIndex)) {
				equipIndexList.Add(v.Key);
			}
		}

		// Uniform pick among candidates; with no candidate, the list indexing throws
		// ArgumentOutOfRangeException.
		int rnd = UnityEngine.Random.Range(0, equipIndexList.Count); 
		return equipIndexList[rnd];
	}

	private List<New_RewardDB> GetRewardList(string rewardID)
	{
		// Keeps table order, which decides the cumulative ranges in GetRewardDetail.
		List<New_RewardDB> rList = new List<New_RewardDB> ();

		for (int i = 0; i < gd.newRewardDBList.Count; i++) {
			if (gd.newRewardDBList [i].RewardId == rewardID) {
				rList.Add (gd.newRewardDBList [i]);
			}
		}

		return rList;
	}

	private RwdDetail GetRewardDetail(List<New_RewardDB> rList, int optionLv)
	{
		
		int curSelectIndex = -1;
		int probSum = 0;
		// Cumulative pick out of 10000: ItemRates 7000, 2500, 500 give ranges 0-6999, 7000-9499,
		// 9500-9999, so a roll of 8000 picks the second row. If the rates sum below 10000, higher
		// rolls pick nothing and null is returned, as for an empty list.
		int rnd = UnityEngine.Random.Range (0, 10000);
		for (int i = 0; i < rList.Count; i++) {
			probSum += rList [i].ItemRate;
			if (rnd < probSum) {
				curSelectIndex = i;
				break;
			}
		}
		if (curSelectIndex == -1) { return null; }

		RwdDetail _RwdDetail = new RwdDetail ();
		_RwdDetail.Init();

		//장비인 경우
		if (rList [curSelectIndex].Type == "EG") {
			_RwdDetail.EquipIndex = GetEquipIndex(rList [curSelectIndex].ItemId);
			int rndReforge = UnityEngine.Random.Range (0, 10000);
			_RwdDetail.isEquipReforged = rndReforge < rList [curSelectIndex].Reforge;
			_RwdDetail.EquipOptionIndex = GetEquipOptionIndex(_RwdDetail.EquipIndex, optionLv);
		} 

		//장비2인 경우
		else if (rList [curSelectIndex].Type == "E") {
			_RwdDetail.EquipIndex = rList [curSelectIndex].ItemId;
			int rndReforge = UnityEngine.Random.Range (0, 10000);
			_RwdDetail.isEquipReforged = rndReforge < rList [curSelectIndex].Reforge;
			_RwdDetail.EquipOptionIndex = GetEquipOptionIndex(_RwdDetail.EquipIndex, optionLv);
		} 
		else if (rList [curSelectIndex].Type == "M") {
			// M: ItemId is the currency type, with an inclusive CountMin..CountMax amount.
			_RwdDetail.moneyType = rList [curSelectIndex].ItemId;
			_RwdDetail.moneyCount = UnityEngine.Random.Range (rList [curSelectIndex].CountMin, rList [curSelectIndex].CountMax + 1);
		} else {
			// Any other type yields null, so the box is dropped.
			Debug.Log("New_RewardData 확률 확인 필요!");
			return null;
		}
		
		return _RwdDetail;	
	}
	/// <summary>
	/// GetRewardDetail leaves rewardID empty, so it is stamped here; optionLv defaults to 1.
	/// </summary>
	public RwdDetail GetRewadDetail(string rewardID, int optionLv = 1)
	{

		List<New_RewardDB> rList = GetRewardList(rewardID);
		RwdDetail _RwdDetail = GetRewardDetail(rList, optionLv);
		if (_RwdDetail != null) {
			_RwdDetail.rewardID = rewardID;
			return _RwdDetail;
		} else {
			return null;
		}

	}

	//----------------------------------------------------

	public BoxData CreateBox(string rewardID, int optionLv = 1)
	{
		// New boxes start unopened; the method returns null when the reward roll failed, and
		// GetBoxList filters those out.
		BoxData _BoxData = new BoxData ();
		_BoxData.isOpened = false;
		_BoxData.Detail = GetRewadDetail(rewardID, optionLv);
		if (_BoxData.Detail == null) { return null; /* 포함되지 않은 형식확인*/}

		return _BoxData;
	}

	//----------------------------------------------------
	

	public string GetUIBoxSpriteName(string rewardID)
	{
		// Falls back to a default icon name for ids with no box info.
		if (gd.boxInfoDBDic.ContainsKey (rewardID)) {
			return gd.boxInfoDBDic[rewardID].Icon;
		}
		return "icon_box_normal";
	}


}
