/*
 * Rolls random equipment options, applies per-level enhancement bonuses, and computes equipment
 * and friend stats from loaded tables. It also resolves stage, challenge, alternate-world and
 * goblin stage entries, and loads JSON table rows into the lists and dictionaries the getters
 * read. The getters index tables that the Set*Data loaders fill, so the loaders must run first.
 * The challenge methods all read the shared dungeonTierIdx, and also isDungeonBoss or
 * dungeonPoint. Weighted picks use a three-step helper chain: GetOrderList builds the candidate
 * positions, GetTotalRangeOrderList sums their weights, and GetIndexOrderList maps a random draw
 * back to a position.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GameData : MonoBehaviour
{
	/// <summary>
	/// Rerolls an item's options from the option row keyed by equipOptionIndex in its type's table.
	/// Base options fill slots 0 to optionNum-1 and, when bTrans is set, transcendent options fill
	/// the slots after them. Only OptionValue is reset up front, so an unknown key returns with all
	/// values zeroed and the old OptionIdx and OptionTrans contents left in place.
	/// </summary>
	public void MakeEquipOption(EquipData data, string equipOptionIndex, bool bTrans)
	{
		// clear
		for ( int i = 0 ; i < data.OptionValue.Length ; i++ )
			data.OptionValue[i] = 0;

		Dictionary<string, EquipOptionDB> dbList = GetEquipOptionDBDic(data.Type);
		if ( !dbList.ContainsKey(equipOptionIndex) )
			return;

		EquipOptionDB optionDB = dbList[equipOptionIndex];
		// Candidates are positions into the Option and OptionRate arrays, with blank "~" cells and
		// zero-rate entries already dropped.
		List<int> orderList = GetOrderList(optionDB.Option, optionDB.OptionRate);
		// base
		int optionNum = GetOptionNum(data, false);
		for ( int i = 0 ; i < optionNum ; i++ )
		{
			// The total is recomputed on every pass because the previous draw removed a candidate
			// and its weight.
			int totalRange = GetTotalRangeOrderList(orderList, optionDB.OptionRate);
			// Unity's integer Random.Range excludes the max, so cookie lies in 0 to totalRange-1,
			// matching the strict comparison in GetIndexOrderList.
			int cookie = Random.Range(0, totalRange);
			int idx = GetIndexOrderList(cookie, orderList, optionDB.OptionRate);
			// The table stores the enum member name as text, and System.Enum.Parse throws on a
			// name that E_EquipOption does not define.
			data.OptionIdx[i] = (int)System.Enum.Parse(typeof(GameType.E_EquipOption), optionDB.Option[idx]);
			// The +1 makes the table maximum reachable, because the integer Random.Range excludes
			// its max: for min 5 and max 10, Range(5, 11) yields 5 through 10.
			data.OptionValue[i] = Random.Range(optionDB.OptionMin[idx], optionDB.OptionMax[idx]+1);
			data.OptionTrans[i] = false;

			// List.Remove removes the value idx, not the element at that index, so the same option
			// cannot be drawn twice for one item.
			orderList.Remove(idx);
		}

		// trans
		if ( bTrans )
		{
			// The transcendent pool is built fresh from its own arrays, so it can repeat an option
			// already chosen as a base option.
			orderList = GetOrderList(optionDB.TransOption, optionDB.TransOptionRate);
			int transOptionCount = GetOptionNum(data, true);
			for ( int i = 0 ; i < transOptionCount ; i++ )
			{
				int totalRange = GetTotalRangeOrderList(orderList, optionDB.TransOptionRate);
				int cookie = Random.Range(0, totalRange);
				int idx = GetIndexOrderList(cookie, orderList, optionDB.TransOptionRate);
				// Offsetting by optionNum places transcendent options directly after the base ones
				// instead of overwriting them.
				data.OptionIdx[optionNum+i] = (int)System.Enum.Parse(typeof(GameType.E_EquipOption), optionDB.TransOption[idx]);
				data.OptionValue[optionNum+i] = Random.Range(optionDB.TransOptionMin[idx], optionDB.TransOptionMax[idx]+1);
				data.OptionTrans[optionNum+i] = true;

				orderList.Remove(idx);
			}
		}
	}
	
	/// <summary>
	/// enhanceAddOptionDBList is a flat table of 20 rows per grade. For example, grade 2 at level 3
	/// gives index (2-1)*20 + (3-1) = 22, so Grade must be at least 1 and level must be 1 to 20.
	/// </summary>
	public EnhanceAddOptionDB GetAddOptionLevel(EquipData data, int level)
	{
		int levelMaxCount = 20;
		int index = (data.Grade-1)*levelMaxCount + (level-1);
		EnhanceAddOptionDB addDB = enhanceAddOptionDBList[index];

		return addDB;
	}

	/// <summary>
	/// Scans the rows for levels 1 through data.Level of the item's grade in the flat 20-per-grade
	/// table. It returns true as soon as the second option column for the item's side and type
	/// names SKILL_OPEN. Grade 1 returns false without scanning, and level 0 scans nothing.
	/// </summary>
	public bool IsUnlockSkill(EquipData data)
	{
		if ( data.Grade == 1 )
			return false;

		int levelMaxCount = 20;
		int index = (data.Grade-1)*levelMaxCount;
		for ( int i = 0 ; i < data.Level ; i++ )
		{
			EnhanceAddOptionDB addDB = enhanceAddOptionDBList[index + i];
			// A RIGHT pair reads the column set 2 fields, and any other PairType reads column set
			// 1.
			if ( data.PairType == (int)GameType.E_PairType.RIGHT )
			{
				// "~" marks an empty cell and is tested before parsing because it is not an enum
				// name.
				if ( addDB.OptionIdx2_2[(int)data.Type] != "~" )
				{
					GameType.E_EquipOption optionIdx = (GameType.E_EquipOption)System.Enum.Parse(typeof(GameType.E_EquipOption), addDB.OptionIdx2_2[(int)data.Type]);
					if ( optionIdx == GameType.E_EquipOption.SKILL_OPEN )
						return true;
				}
			}
			else
			{
				if ( addDB.OptionIdx1_2[(int)data.Type] != "~" )
				{
					GameType.E_EquipOption optionIdx = (GameType.E_EquipOption)System.Enum.Parse(typeof(GameType.E_EquipOption), addDB.OptionIdx1_2[(int)data.Type]);
					if ( optionIdx == GameType.E_EquipOption.SKILL_OPEN )
						return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Adds the enhancement bonus of every level up to data.Level into pList, which is indexed by
	/// E_EquipOption. Both option columns of the item's side are summed. For grade 2 at level 3,
	/// rows 20, 21 and 22 are read. pList is added to, not cleared, so the caller decides what it
	/// starts from.
	/// </summary>
	public void SetEquipAddOption(EquipData data, float[] pList)
	{
		int levelMaxCount = 20;
		int index = (data.Grade-1)*levelMaxCount;
		for ( int i = 0 ; i < data.Level ; i++ )
		{
			EnhanceAddOptionDB addDB = enhanceAddOptionDBList[index + i];
			if ( data.PairType == (int)GameType.E_PairType.RIGHT )
			{
				if ( addDB.OptionIdx2_1[(int)data.Type] != "~" )
				{
					GameType.E_EquipOption optionIdx = (GameType.E_EquipOption)System.Enum.Parse(typeof(GameType.E_EquipOption), addDB.OptionIdx2_1[(int)data.Type]);
					// pList must be long enough to hold an entry for every E_EquipOption value
					// that the table can name.
					pList[(int)optionIdx] += addDB.OptionValue2_1[(int)data.Type];
				}
				if ( addDB.OptionIdx2_2[(int)data.Type] != "~" )
				{
					GameType.E_EquipOption optionIdx = (GameType.E_EquipOption)System.Enum.Parse(typeof(GameType.E_EquipOption), addDB.OptionIdx2_2[(int)data.Type]);
					// A SKILL_OPEN entry is a flag read by IsUnlockSkill rather than an amount, so
					// it is left out of the sum.
					if ( optionIdx != GameType.E_EquipOption.SKILL_OPEN )
						pList[(int)optionIdx] += addDB.OptionValue2_2[(int)data.Type];
				}
			}
			else
			{
				if ( addDB.OptionIdx1_1[(int)data.Type] != "~" )
				{
					GameType.E_EquipOption optionIdx = (GameType.E_EquipOption)System.Enum.Parse(typeof(GameType.E_EquipOption), addDB.OptionIdx1_1[(int)data.Type]);
					pList[(int)optionIdx] += addDB.OptionValue1_1[(int)data.Type];
				}
				if ( addDB.OptionIdx1_2[(int)data.Type] != "~" )
				{
					GameType.E_EquipOption optionIdx = (GameType.E_EquipOption)System.Enum.Parse(typeof(GameType.E_EquipOption), addDB.OptionIdx1_2[(int)data.Type]);
					if ( optionIdx != GameType.E_EquipOption.SKILL_OPEN )
						pList[(int)optionIdx] += addDB.OptionValue1_2[(int)data.Type];
				}
			}
		}
	}

	/// <summary>
	/// Returns the positions in index whose cell is not "~" and whose weight is nonzero. rate is
	/// indexed by the same position, so it must be at least as long as index.
	/// </summary>
	public List<int> GetOrderList(string[] index, int[] rate)
	{
		List<int> tempList = new List<int>();
		for ( int i = 0 ; i < index.Length ; i++ )
		{
			if ( index[i] == "~" || rate[i] == 0 )
				continue;
			
			tempList.Add(i);
		}

		return tempList;
	}

	/// <summary>
	/// Sums the weights of the remaining candidates only, which gives the exclusive upper bound for
	/// the random draw.
	/// </summary>
	public int GetTotalRangeOrderList(List<int> orderList, int[] rate)
	{
		int total = 0;
		for ( int i = 0 ; i < orderList.Count ; i++ )
			total += rate[orderList[i]];
		
		return total;
	}

	/// <summary>
	/// Walks the candidates while building a running weight total and returns the first whose total
	/// exceeds cookie. For rates [10, 30, 60], a cookie of 25 passes 10 and stops at 40, returning
	/// position 1. An empty list or an out-of-range cookie falls through to 0.
	/// </summary>
	public int GetIndexOrderList(int cookie, List<int> orderList, int[] rate)
	{
		int idx = 0;
		int total = 0;
		for ( int i = 0 ; i < orderList.Count ; i++ )
		{
			total += rate[orderList[i]];
			// The strict comparison gives each candidate exactly rate[i] cookie values, so a
			// cookie in 0 to 9 picks the first candidate in the example above.
			if ( cookie < total )
			{
				idx = orderList[i];
				break;
			}
		}

		return idx;
	}

	/// <summary>
	/// Scales InitValue by a percent taken from the enhancement table at [Grade-1, Type] for the
	/// current level, or 100 at level 0. Only one stat is written, chosen by which base stat in
	/// EquipDB is positive, checking attack, then defense, then health. Integer division truncates,
	/// so an InitValue of 150 at 133 percent gives 19950 / 100 = 199.
	/// </summary>
	public void SetEquipLevelStat(EquipData data)
	{
		int statRate = 100;
		if ( data.Level > 0 )
		{
			EquipEnhanceDB eqDB = equipEnhanceDBList[data.Level-1];
			statRate = eqDB.StatRate[data.Grade-1, (int)data.Type];
		}
		EquipDB db = GetEquipDB(data.EquipId, data.Type);
		if ( db.AttackPoint > 0 )
			data.AttackPoint = data.InitValue * statRate / 100;
		else if ( db.DefensePoint > 0 )
			data.DefensePoint = data.InitValue * statRate / 100;
		else
			data.HealthPoint = data.InitValue * statRate / 100;
	}

	/// <summary>
	/// Stage numbers cycle through the entry table. With 1000 entries, stage 2500 maps to row (2499
	/// % 1000) = 499 and column (2499 / 1000) = 2. The row count comes from stageEntryDBList, so
	/// stageAbilityDBList must have at least that many rows. The loader fills columns 0 to 19, and
	/// any type not matched above returns MonLevel.
	/// </summary>
	public float GetStageAbility(int stageNo, GameType.E_StageAbility type)
	{
		int index = (stageNo-1)%stageEntryDBList.Count;
		int sectionNo = (stageNo-1)/stageEntryDBList.Count;

		StageAbilityDB saDB = stageAbilityDBList[index];
		if ( type == GameType.E_StageAbility.HP )
			return saDB.Hp[sectionNo];
		else if ( type == GameType.E_StageAbility.ATT )
			return saDB.Att[sectionNo];
		else if ( type == GameType.E_StageAbility.DEF )
			return saDB.Def[sectionNo];
		else if ( type == GameType.E_StageAbility.SOUL )
			return saDB.Soul[sectionNo];
		else
			return saDB.MonLevel[sectionNo];
	}

	/// <summary>
	/// Applies the same wrap as GetStageAbility: with 1000 entries, stage 1001 reuses row 0. An
	/// empty table gives null.
	/// </summary>
	public StageEntryDB GetStageEntry(int stageNo)
	{
		if ( stageEntryDBList.Count > 0 )
		{
			int index = (stageNo-1)%stageEntryDBList.Count;
			return stageEntryDBList[index];
		}
		else
			return null;
	}

	/// <summary>
	/// Picks a uniformly random stage number from the current tier's boss or normal list, depending
	/// on isDungeonBoss.
	/// </summary>
	public int GetRandomChallengeStage()
	{
		int selectStageNo = 0;

		TierDB dDB = challengeTierDBList[dungeonTierIdx];
		int[] entryStageList = null;
		if ( isDungeonBoss )
			entryStageList = dDB.BossStageNo;
		else
			entryStageList = dDB.StageNo;

		int tempStageCount = 0;
		for ( int i = 0 ; i < entryStageList.Length ; i++ )
		{
			// A 0 ends the list, so unused trailing slots loaded as 0 are never picked.
			if ( entryStageList[i] == 0 )
				break;
			
			tempStageCount++;
		}
		// The exclusive max keeps rand within 0 to tempStageCount-1.
		int rand = Random.Range(0, tempStageCount);
		selectStageNo = entryStageList[rand];

		return selectStageNo;
	}

	/// <summary>
	/// monType is cast from E_MonType when used as an index, matching how SetChallengeTierData
	/// fills Point.
	/// </summary>
	public int GetChallengePoint(int monType)
	{
		TierDB dDB = challengeTierDBList[dungeonTierIdx];
		return dDB.Point[monType];
	}

	/// <summary>
	/// The boss stage becomes available once the accumulated dungeonPoint reaches the tier's
	/// BossGauge, with equality counting as reached.
	/// </summary>
	public bool CheckChallengeBossStage()
	{
		TierDB dDB = challengeTierDBList[dungeonTierIdx];
		if ( dungeonPoint >= dDB.BossGauge )
			return true;
		else
			return false;
	}

	/// <summary>
	/// The string key matches the StageNo.ToString() key written by SetChallengeEntryData.
	/// </summary>
	public StageEntryDB GetChallengeEntry(int stageNo)
	{
		string key = stageNo.ToString();
		if ( challengeEntryDBList.ContainsKey(key) )
			return challengeEntryDBList[key];
		else
			return null;
	}

	/// <summary>
	/// Stage numbers start at 1, and any stage past the end reuses the last entry. With 5 entries,
	/// stage 8 clamps to index 4.
	/// </summary>
	public StageEntryDB GetAnotherWorldEntry(int stageNo)
	{
		if ( anotherWorldEntryDBList.Count > 0 )
		{
			int index = stageNo-1;
			if ( stageNo > anotherWorldEntryDBList.Count )
				index = anotherWorldEntryDBList.Count-1;

			return anotherWorldEntryDBList[index];
		}
		else
			return null;
	}

	/// <summary>
	/// Returns the Time column of the current challenge tier.
	/// </summary>
	public int GetChallengeTime()
	{
		TierDB dDB = challengeTierDBList[dungeonTierIdx];
		return dDB.Time;
	}
	
	/// <summary>
	/// Each loaded goblin entry is equally likely, because the exclusive max covers indices 0 to
	/// Count-1.
	/// </summary>
	public StageEntryDB GetGoblinStageEntry()
	{
		if ( goblinStageEntryDBList.Count > 0 )
		{
			int random = Random.Range(0, goblinStageEntryDBList.Count);
			return goblinStageEntryDBList[random];
		}
		else
			return null;
	}

	/// <summary>
	/// The null check comes first because Dictionary.ContainsKey throws on a null key, so a null
	/// uid returns null instead.
	/// </summary>
	public FriendDB GetUnitFriendDB(string uid)
	{
		if ( uid != null && unitFriendDBList.ContainsKey(uid) )
			return unitFriendDBList[uid];
		else
			return null;
	}

	/// <summary>
	/// Applies the same null-safe lookup as GetUnitFriendDB, against the monster table.
	/// </summary>
	public MonDB GetUnitMonDB(string uid)
	{
		if ( uid != null && unitMonDBList.ContainsKey(uid) )
			return unitMonDBList[uid];
		else
			return null;
	}
	
	/// <summary>
	/// Dispatches to one of four per-type dictionaries. A null uid, a missing key, or any other
	/// equipment type returns null.
	/// </summary>
	public EquipDB GetEquipDB(string uid, GameType.E_EquipType type)
	{
		if ( uid != null )
		{
			if ( type == GameType.E_EquipType.WEAPON )
			{
				if ( equipWeaponDBList.ContainsKey(uid) )
					return equipWeaponDBList[uid];
			}
			else if ( type == GameType.E_EquipType.SUB )
			{
				if ( equipSubDBList.ContainsKey(uid) )
					return equipSubDBList[uid];
			}
			else if ( type == GameType.E_EquipType.HELM )
			{
				if ( equipHelmDBList.ContainsKey(uid) )
					return equipHelmDBList[uid];
			}
			else if ( type == GameType.E_EquipType.ARMOR )
			{
				if ( equipArmorDBList.ContainsKey(uid) )
					return equipArmorDBList[uid];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Mirrors GetEquipDB for the avatar tables, returning null in the same cases.
	/// </summary>
	public AvatarDB GetAvatarDB(string uid, GameType.E_EquipType type)
	{
		if ( uid != null )
		{
			if ( type == GameType.E_EquipType.WEAPON )
			{
				if ( avatarWeaponDBList.ContainsKey(uid) )
					return avatarWeaponDBList[uid];
			}
			else if ( type == GameType.E_EquipType.SUB )
			{
				if ( avatarSubDBList.ContainsKey(uid) )
					return avatarSubDBList[uid];
			}
			else if ( type == GameType.E_EquipType.HELM )
			{
				if ( avatarHelmDBList.ContainsKey(uid) )
					return avatarHelmDBList[uid];
			}
			else if ( type == GameType.E_EquipType.ARMOR )
			{
				if ( avatarArmorDBList.ContainsKey(uid) )
					return avatarArmorDBList[uid];
			}
		}
		
		return null;
	}

	/// <summary>
	/// The Count check only guards against an empty table, so idx must still be a valid position in
	/// the list for that type.
	/// </summary>
	public EquipOptionDB GetAvatarOptionDB(GameType.E_EquipType type, int idx)
	{
		if ( type == GameType.E_EquipType.WEAPON )
		{
			if ( avatarWeaponOptionDBList.Count > 0 )
				return avatarWeaponOptionDBList[idx];
		}
		else if ( type == GameType.E_EquipType.SUB )
		{
			if ( avatarSubOptionDBList.Count > 0 )
				return avatarSubOptionDBList[idx];
		}
		else if ( type == GameType.E_EquipType.HELM )
		{
			if ( avatarHelmOptionDBList.Count > 0 )
				return avatarHelmOptionDBList[idx];
		}
		else if ( type == GameType.E_EquipType.ARMOR )
		{
			if ( avatarArmorOptionDBList.Count > 0 )
				return avatarArmorOptionDBList[idx];
		}
		
		return null;
	}

	/// <summary>
	/// Applies the same null-safe dictionary lookup as the other getters.
	/// </summary>
	public EquipSetDB GetEquipSetDB(string uid)
	{
		if ( uid != null && equipSetDBList.ContainsKey(uid) )
			return equipSetDBList[uid];
		else
			return null;
	}

	/// <summary>
	/// Builds a fresh level-1, rank-0, unequipped friend from the base table. When unitId is
	/// unknown, only UnitId is set and every other field keeps its default.
	/// </summary>
	public FriendData MakeFriendData(string unitId)
	{
		FriendData fData = new FriendData();
		fData.UnitId = unitId;
		FriendDB fDB = GetUnitFriendDB(unitId);
		if ( fDB != null )
		{
			fData.Level = 1;
			fData.Grade = fDB.Grade;
			fData.AttackPoint = fDB.AttackPoint;
			fData.AttackDelay = fDB.AttackDelay;
			fData.MoveSpeed = fDB.MoveSpeed;
			fData.HealthPoint = fDB.HealthPoint;
			// Copying HealthPoint makes the new friend start at full health.
			fData.MaxHealthPoint = fData.HealthPoint;
			fData.DefensePoint = fDB.DefensePoint;
			fData.CriticalRate = fDB.CriticalRate;
			fData.AvoidRate = fDB.AvoidRate;
			fData.Rank = 0;
			fData.IsLock = false;
			fData.EquipedIdx = -1;
			fData.SlotIdx = 0;
			fData.PubId = string.Empty;
		}

		return fData;
	}

	/// <summary>
	/// Draws from 0 to 9999 and walks six cumulative rank weights. For weights [5000, 3000, 1500,
	/// 400, 90, 10], a draw of 8200 passes 5000 and 8000 and stops at 9500, giving rank 2. If the
	/// weights sum to no more than the draw, rank 0 is returned.
	/// </summary>
	public int GetRandomRank(PubDB pubDB)
	{
		int random = Random.Range(0, 10000);
		int compare = 0;
		for ( int i = 0 ; i < 6 ; i++ )
		{
			compare += pubDB.Rank[i];
			if ( random < compare )
				return i;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Builds cumulative Rarity over the entries for slotIdx, in the dictionary's enumeration
	/// order. Unlike GetRandomRank it uses &lt;=, so a draw equal to a boundary goes to the earlier
	/// entry. When the slot's rarities sum below the draw, it returns null.
	/// </summary>
	public PubDB GetRandomPubFriend(int slotIdx)
	{
		int random = Random.Range(0, 10000);
		int compare = 0;
		foreach ( KeyValuePair<string, PubDB> _data in pubDBList )
		{
			PubDB pData = _data.Value;
			if ( pData.SlotIdx == slotIdx )
			{
				compare += pData.Rarity;
				if ( random <= compare )
					return pData;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the integer percent of a stat, truncated: 250 at 15 percent gives 3750 / 100 = 37.
	/// </summary>
	public int GetRankAddedStatus(int statusPoint, int rankPercent)
	{
		return (statusPoint * rankPercent / 100);
	}

	/// <summary>
	/// Refreshes a friend's fixed stats from its table row, then rebuilds attack, defense and
	/// health. Each is the base plus a rank bonus, scaled by the enhancement percent for the level
	/// and grade. For example, a base attack of 200 with a 10 percent rank bonus gives 220, and a
	/// 150 percent rate makes it 330.
	/// </summary>
	public void SetFriendStat(FriendData unitData)
	{
		FriendDB fDB = GetUnitFriendDB(unitData.UnitId);
		if ( fDB != null )
		{
			unitData.Grade = fDB.Grade;
			unitData.AttackDelay = fDB.AttackDelay;
			unitData.MoveSpeed = fDB.MoveSpeed;
			unitData.CriticalRate = fDB.CriticalRate;
			unitData.AvoidRate = fDB.AvoidRate;
		}

		// An unknown unit returns with its data untouched.
		if ( fDB == null )
			return;

		// Level must be at least 1, because the enhancement table is indexed from level 1 at
		// position 0.
		FriendEnhanceDB fEnhDB = friendEnhanceDBList[unitData.Level-1];
		int tempStat = fDB.AttackPoint + GetRankAddedStatus(fDB.AttackPoint, fDB.Rank[unitData.Rank]);
		int tempValue = tempStat*fEnhDB.AttackRate[fDB.Grade-1]/100;
		unitData.AttackPoint = tempValue;

		tempStat = fDB.DefensePoint + GetRankAddedStatus(fDB.DefensePoint, fDB.Rank[unitData.Rank]);
		tempValue = tempStat*fEnhDB.DefenseRate[fDB.Grade-1]/100;
		unitData.DefensePoint = tempValue;

		tempStat = fDB.HealthPoint + GetRankAddedStatus(fDB.HealthPoint, fDB.Rank[unitData.Rank]);
		tempValue = tempStat*fEnhDB.HealthRate[fDB.Grade-1]/100;
		unitData.HealthPoint = tempValue;
		// Max health follows the recomputed health, so the friend is left at full health.
		unitData.MaxHealthPoint = unitData.HealthPoint;
	}

	/// <summary>
	/// Appends one ability row per JSON element. Each stat has 20 columns: column 0 reads the S1
	/// key, and column k reads S followed by k*1000. These are the columns GetStageAbility selects
	/// by stage section. Calling this again appends more rows rather than replacing the existing
	/// ones.
	/// </summary>
	public void SetStageAbilityData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			StageAbilityDB saDB = new StageAbilityDB();
			saDB.StageNo = (int)data["StageNo"];
			saDB.Hp[0] = ParseTableFloat(data["S1Hp"]);
			saDB.Hp[1] = ParseTableFloat(data["S1000Hp"]);
			saDB.Hp[2] = ParseTableFloat(data["S2000Hp"]);
			saDB.Hp[3] = ParseTableFloat(data["S3000Hp"]);
			saDB.Hp[4] = ParseTableFloat (data["S4000Hp"]);
			saDB.Hp[5] = ParseTableFloat(data["S5000Hp"]);
			saDB.Hp[6] = ParseTableFloat (data["S6000Hp"]);
			saDB.Hp[7] = ParseTableFloat(data["S7000Hp"]);
			saDB.Hp[8] = ParseTableFloat (data["S8000Hp"]);
			saDB.Hp[9] = ParseTableFloat(data["S9000Hp"]);
			saDB.Hp[10] = ParseTableFloat (data["S10000Hp"]);
			saDB.Hp[11] = ParseTableFloat(data["S11000Hp"]);
			saDB.Hp[12] = ParseTableFloat (data["S12000Hp"]);
			saDB.Hp[13] = ParseTableFloat(data["S13000Hp"]);
			saDB.Hp[14] = ParseTableFloat (data["S14000Hp"]);
			saDB.Hp[15] = ParseTableFloat(data["S15000Hp"]);
			saDB.Hp[16] = ParseTableFloat (data["S16000Hp"]);
			saDB.Hp[17] = ParseTableFloat(data["S17000Hp"]);
			saDB.Hp[18] = ParseTableFloat (data["S18000Hp"]);
			saDB.Hp[19] = ParseTableFloat(data["S19000Hp"]);

			saDB.Def[0] = ParseTableFloat(data["S1Def"]);
			saDB.Def[1] = ParseTableFloat (data["S1000Def"]);
			saDB.Def[2] = ParseTableFloat(data["S2000Def"]);
			saDB.Def[3] = ParseTableFloat (data["S3000Def"]);
			saDB.Def[4] = ParseTableFloat(data["S4000Def"]);
			saDB.Def[5] = ParseTableFloat (data["S5000Def"]);
			saDB.Def[6] = ParseTableFloat(data["S6000Def"]);
			saDB.Def[7] = ParseTableFloat (data["S7000Def"]);
			saDB.Def[8] = ParseTableFloat(data["S8000Def"]);
			saDB.Def[9] = ParseTableFloat (data["S9000Def"]);
			saDB.Def[10] = ParseTableFloat(data["S10000Def"]);
			saDB.Def[11] = ParseTableFloat (data["S11000Def"]);
			saDB.Def[12] = ParseTableFloat(data["S12000Def"]);
			saDB.Def[13] = ParseTableFloat (data["S13000Def"]);
			saDB.Def[14] = ParseTableFloat(data["S14000Def"]);
			saDB.Def[15] = ParseTableFloat (data["S15000Def"]);
			saDB.Def[16] = ParseTableFloat(data["S16000Def"]);
			saDB.Def[17] = ParseTableFloat (data["S17000Def"]);
			saDB.Def[18] = ParseTableFloat(data["S18000Def"]);
			saDB.Def[19] = ParseTableFloat (data["S19000Def"]);

			saDB.Att[0] = ParseTableFloat(data["S1Att"]);
			saDB.Att[1] = ParseTableFloat (data["S1000Att"]);
			saDB.Att[2] = ParseTableFloat(data["S2000Att"]);
			saDB.Att[3] = ParseTableFloat (data["S3000Att"]);
			saDB.Att[4] = ParseTableFloat(data["S4000Att"]);
			saDB.Att[5] = ParseTableFloat (data["S5000Att"]);
			saDB.Att[6] = ParseTableFloat(data["S6000Att"]);
			saDB.Att[7] = ParseTableFloat (data["S7000Att"]);
			saDB.Att[8] = ParseTableFloat(data["S8000Att"]);
			saDB.Att[9] = ParseTableFloat (data["S9000Att"]);
			saDB.Att[10] = ParseTableFloat(data["S10000Att"]);
			saDB.Att[11] = ParseTableFloat (data["S11000Att"]);
			saDB.Att[12] = ParseTableFloat(data["S12000Att"]);
			saDB.Att[13] = ParseTableFloat (data["S13000Att"]);
			saDB.Att[14] = ParseTableFloat(data["S14000Att"]);
			saDB.Att[15] = ParseTableFloat (data["S15000Att"]);
			saDB.Att[16] = ParseTableFloat(data["S16000Att"]);
			saDB.Att[17] = ParseTableFloat (data["S17000Att"]);
			saDB.Att[18] = ParseTableFloat(data["S18000Att"]);
			saDB.Att[19] = ParseTableFloat (data["S19000Att"]);

			// Monster level and Soul are cast directly to int, while Hp, Def and Att go through
			// ParseTableFloat.
			saDB.MonLevel[0] = (int)data["S1MonLv"];
			saDB.MonLevel[1] = (int)data["S1000MonLv"];
			saDB.MonLevel[2] = (int)data["S2000MonLv"];
			saDB.MonLevel[3] = (int)data["S3000MonLv"];
			saDB.MonLevel[4] = (int)data["S4000MonLv"];
			saDB.MonLevel[5] = (int)data["S5000MonLv"];
			saDB.MonLevel[6] = (int)data["S6000MonLv"];
			saDB.MonLevel[7] = (int)data["S7000MonLv"];
			saDB.MonLevel[8] = (int)data["S8000MonLv"];
			saDB.MonLevel[9] = (int)data["S9000MonLv"];
			saDB.MonLevel[10] = (int)data["S10000MonLv"];
			saDB.MonLevel[11] = (int)data["S11000MonLv"];
			saDB.MonLevel[12] = (int)data["S12000MonLv"];
			saDB.MonLevel[13] = (int)data["S13000MonLv"];
			saDB.MonLevel[14] = (int)data["S14000MonLv"];
			saDB.MonLevel[15] = (int)data["S15000MonLv"];
			saDB.MonLevel[16] = (int)data["S16000MonLv"];
			saDB.MonLevel[17] = (int)data["S17000MonLv"];
			saDB.MonLevel[18] = (int)data["S18000MonLv"];
			saDB.MonLevel[19] = (int)data["S19000MonLv"];

			saDB.Soul[0] = (int)data["S1Soul"];
			saDB.Soul[1] = (int)data["S1000Soul"];
			saDB.Soul[2] = (int)data["S2000Soul"];
			saDB.Soul[3] = (int)data["S3000Soul"];
			saDB.Soul[4] = (int)data["S4000Soul"];
			saDB.Soul[5] =(int)data["S5000Soul"];
			saDB.Soul[6] = (int)data["S6000Soul"];
			saDB.Soul[7] = (int)data["S7000Soul"];
			saDB.Soul[8] = (int)data["S8000Soul"];
			saDB.Soul[9] = (int)data["S9000Soul"];
			saDB.Soul[10] = (int)data["S10000Soul"];
			saDB.Soul[11] = (int)data["S11000Soul"];
			saDB.Soul[12] = (int)data["S12000Soul"];
			saDB.Soul[13] = (int)data["S13000Soul"];
			saDB.Soul[14] = (int)data["S14000Soul"];
			saDB.Soul[15] = (int)data["S15000Soul"];
			saDB.Soul[16] = (int)data["S16000Soul"];
			saDB.Soul[17] = (int)data["S17000Soul"];
			saDB.Soul[18] = (int)data["S18000Soul"];
			saDB.Soul[19] = (int)data["S19000Soul"];

			stageAbilityDBList.Add(saDB);
		}
	}

	/// <summary>
	/// Rows are stored in load order, and GetStageEntry selects by list position rather than by the
	/// StageNo field.
	/// </summary>
	public void SetStageEntryData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			StageEntryDB stageDB = new StageEntryDB();
			stageDB.StageNo = (int)data["StageNo"];
			stageDB.MapNo = data["MapNo"].ToString();
			stageDB.ZoomFactor = ParseTableFloat(data["ZoomFactor"]);
			stageDB.Name = data["Name"].ToString();
			stageDB.BgmNormal = data["BgmNormal"].ToString();
			stageDB.BgmBoss = data["BgmBoss"].ToString();
			stageDB.WaveEntryType = data["WaveEntryType"].ToString();
			stageDB.MonEntryType = data["MonEntryType"].ToString();
			stageDB.RareDropRate = ParseTableFloat(data["RareDropRate"]);
			stageDB.HpWeight = ParseTableFloat(data["HpWeight"]);
			stageDB.AttWeight = ParseTableFloat(data["AttWeight"]);
			stageDB.DefWeight = ParseTableFloat(data["DefWeight"]);
			stageDB.Gold = (int)data["Gold"];
			stageDB.MonLevel = (int)data["MonLevel"];
			stageDB.DropExpWeight = ParseTableFloat(data["DropExpWeight"]);

			stageEntryDBList.Add(stageDB);
		}
	}

	/// <summary>
	/// Appends one stage-weight row per element, keeping its stage range and gold and exp weights.
	/// </summary>
	public void SetStageWeightData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			StageWeightDB stageDB = new StageWeightDB();
			stageDB.StageMin = (int)data["StageMin"];
			stageDB.StageMax = (int)data["StageMax"];
			stageDB.GoldWeight = (int)data["GoldWeight"];
			stageDB.ExpWeight = (int)data["ExpWeight"];
			stageDB.GoldWeightAdd = (int)data["GoldWeightAdd"];

			stageWeightDBList.Add(stageDB);
		}
	}
	
	/// <summary>
	/// Each tier holds six normal and six boss stage slots. A 0 in a slot ends the list that
	/// GetRandomChallengeStage picks from.
	/// </summary>
	public void SetChallengeTierData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			TierDB tDB = new TierDB();
			tDB.Tier = (int)data["Tier"];
			tDB.UnlockStage = (int)data["UnlockLevel"];
			tDB.Ticket = (int)data["Ticket"];
			tDB.Stone = (int)data["Stone"];
			tDB.StageNo[0] = (int)data["StageNo1"];
			tDB.StageNo[1] = (int)data["StageNo2"];
			tDB.StageNo[2] = (int)data["StageNo3"];
			tDB.StageNo[3] = (int)data["StageNo4"];
			tDB.StageNo[4] = (int)data["StageNo5"];
			tDB.StageNo[5] = (int)data["StageNo6"];
			tDB.BossStageNo[0] = (int)data["BossStageNo1"];
			tDB.BossStageNo[1] = (int)data["BossStageNo2"];
			tDB.BossStageNo[2] = (int)data["BossStageNo3"];
			tDB.BossStageNo[3] = (int)data["BossStageNo4"];
			tDB.BossStageNo[4] = (int)data["BossStageNo5"];
			tDB.BossStageNo[5] = (int)data["BossStageNo6"];
			tDB.BossGauge = (int)data["BossGauge"];
			// Point is indexed by E_MonType so that GetChallengePoint can look values up by
			// monster type.
			tDB.Point[(int)GameType.E_MonType.NORMAL] = (int)data["MonPoint"];		// Mon Point
			tDB.Point[(int)GameType.E_MonType.ELITE] = (int)data["ElitePoint"];		// Elite Point
			tDB.Point[(int)GameType.E_MonType.BOSS] = (int)data["BossPoint"];		// Boss Point
			tDB.Time = (int)data["Time"];
			tDB.RewardIcon[0] = data["RewardIcon1"].ToString();
			tDB.RewardIcon[1] = data["RewardIcon2"].ToString();
			tDB.RewardIcon[2] = data["RewardIcon3"].ToString();
			tDB.Desc = data["Desc"].ToString();
			
			challengeTierDBList.Add(tDB);
		}
	}

	/// <summary>
	/// Uses the same row format as SetStageEntryData, but stores rows in a dictionary keyed by
	/// stage number text for GetChallengeEntry.
	/// </summary>
	public void SetChallengeEntryData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			StageEntryDB stageDB = new StageEntryDB();
			stageDB.StageNo = (int)data["StageNo"];
			stageDB.MapNo = data["MapNo"].ToString();
			stageDB.ZoomFactor = ParseTableFloat(data["ZoomFactor"]);
			stageDB.Name = data["Name"].ToString();
			stageDB.BgmNormal = data["BgmNormal"].ToString();
			stageDB.BgmBoss = data["BgmBoss"].ToString();
			stageDB.WaveEntryType = data["WaveEntryType"].ToString();
			stageDB.MonEntryType = data["MonEntryType"].ToString();
			stageDB.RareDropRate = ParseTableFloat(data["RareDropRate"]);
			stageDB.HpWeight = ParseTableFloat(data["HpWeight"]);
			stageDB.AttWeight = ParseTableFloat(data["AttWeight"]);
			stageDB.DefWeight = ParseTableFloat(data["DefWeight"]);
			stageDB.Gold = (int)data["Gold"];
			stageDB.MonLevel = (int)data["MonLevel"];
			stageDB.DropExpWeight = ParseTableFloat(data["DropExpWeight"]);
			
			// Dictionary.Add throws on a duplicate key, so two rows with the same StageNo stop the
			// load.
			challengeEntryDBList.Add(stageDB.StageNo.ToString(), stageDB);
		}
	}

	/// <summary>
	/// Alternate-world rows always get a DropExpWeight of 0, whatever the table holds.
	/// </summary>
	public void SetAnotherWorldEntryData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			StageEntryDB stageDB = new StageEntryDB();
			stageDB.StageNo = (int)data["StageNo"];
			stageDB.MapNo = data["MapNo"].ToString();
			stageDB.ZoomFactor = ParseTableFloat(data["ZoomFactor"]);
			stageDB.Name = data["Name"].ToString();
			stageDB.BgmNormal = data["BgmNormal"].ToString();
			stageDB.BgmBoss = data["BgmBoss"].ToString();
			stageDB.WaveEntryType = data["WaveEntryType"].ToString();
			stageDB.MonEntryType = data["MonEntryType"].ToString();
			stageDB.RareDropRate = ParseTableFloat(data["RareDropRate"]);
			stageDB.HpWeight = ParseTableFloat(data["HpWeight"]);
			stageDB.AttWeight = ParseTableFloat(data["AttWeight"]);
			stageDB.DefWeight = ParseTableFloat(data["DefWeight"]);
			stageDB.Gold = (int)data["Gold"];
			stageDB.MonLevel = (int)data["MonLevel"];
			stageDB.DropExpWeight = 0;
			
			anotherWorldEntryDBList.Add(stageDB);
		}
	}

	/// <summary>
	/// Goblin rows set DefWeight, MonLevel and DropExpWeight to 0 instead of reading them from the
	/// table.
	/// </summary>
	public void SetGoblinStageEntryData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			StageEntryDB stageDB = new StageEntryDB();
			stageDB.StageNo = (int)data["StageNo"];
			stageDB.MapNo = data["MapNo"].ToString();
			stageDB.ZoomFactor = ParseTableFloat(data["ZoomFactor"]);
			stageDB.Name = data["Name"].ToString();
			stageDB.BgmNormal = data["BgmNormal"].ToString();
			stageDB.BgmBoss = data["BgmBoss"].ToString();
			stageDB.WaveEntryType = data["WaveEntryType"].ToString();
			stageDB.MonEntryType = data["MonEntryType"].ToString();
			stageDB.RareDropRate = ParseTableFloat(data["RareDropRate"]);
			stageDB.HpWeight = ParseTableFloat(data["HpWeight"]);
			stageDB.AttWeight = ParseTableFloat(data["AttWeight"]);
			stageDB.DefWeight = 0;
			stageDB.Gold = (int)data["Gold"];
			stageDB.MonLevel = 0;
			stageDB.DropExpWeight = 0;
			
			goblinStageEntryDBList.Add(stageDB);
		}
	}
	
	/// <summary>
	/// Each wave entry type lists ten wave values, stored at positions 0 to 9.
	/// </summary>
	public void SetWaveEntryData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			WaveEntryDB wDB = new WaveEntryDB();
			wDB.EntryType = (int)data["EntryType"];
			wDB.WaveList[0] = (int)data["Wave1"];
			wDB.WaveList[1] = (int)data["Wave2"];
			wDB.WaveList[2] = (int)data["Wave3"];
			wDB.WaveList[3] = (int)data["Wave4"];
			wDB.WaveList[4] = (int)data["Wave5"];
			wDB.WaveList[5] = (int)data["Wave6"];
			wDB.WaveList[6] = (int)data["Wave7"];
			wDB.WaveList[7] = (int)data["Wave8"];
			wDB.WaveList[8] = (int)data["Wave9"];
			wDB.WaveList[9] = (int)data["Wave10"];
			
			waveEntryDBList.Add(wDB);
		}
	}
	
	/// <summary>
	/// Each entry type names five bosses, six elites and six regular monsters.
	/// </summary>
	public void SetMonEntryData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			MonEntryDB mDB = new MonEntryDB();
			mDB.EntryType = (int)data["EntryType"];
			mDB.Bosses[0] = data["Boss1"].ToString();
			mDB.Bosses[1] = data["Boss2"].ToString();
			mDB.Bosses[2] = data["Boss3"].ToString();
			mDB.Bosses[3] = data["Boss4"].ToString();
			mDB.Bosses[4] = data["Boss5"].ToString();
			mDB.Elites[0] = data["Elite1"].ToString();
			mDB.Elites[1] = data["Elite2"].ToString();
			mDB.Elites[2] = data["Elite3"].ToString();
			mDB.Elites[3] = data["Elite4"].ToString();
			mDB.Elites[4] = data["Elite5"].ToString();
			mDB.Elites[5] = data["Elite6"].ToString();
			mDB.Mons[0] = data["Mon1"].ToString();
			mDB.Mons[1] = data["Mon2"].ToString();
			mDB.Mons[2] = data["Mon3"].ToString();
			mDB.Mons[3] = data["Mon4"].ToString();
			mDB.Mons[4] = data["Mon5"].ToString();
			mDB.Mons[5] = data["Mon6"].ToString();

			monEntryDBList.Add(mDB);
		}
	}
	
	/// <summary>
	/// Reads the same format as SetMonEntryData but appends to the separate extra-entry list.
	/// </summary>
	public void SetMonExtraEntryData(LitJson.JsonData[] datas)
	{
		foreach ( LitJson.JsonData data in datas )
		{
			MonEntryDB mDB = new MonEntryDB();
			mDB.EntryType = (int)data["EntryType"];
			mDB.Bosses[0] = data["Boss1"].ToString();
			mDB.Bosses[1] = data["Boss2"].ToString();
			mDB.Bosses[2] = data["Boss3"].ToString();
			mDB.Bosses[3] = data["Boss4"].ToString();
			mDB.Bosses[4] = data["Boss5"].ToString();
			mDB.Elites[0] = data["Elite1"].ToString();
			mDB.Elites[1] = data["Elite2"].ToString();
			mDB.Elites[2] = data["Elite3"].ToString();
			mDB.Elites[3] = data["Elite4"].ToString();
			mDB.Elites[4] = data["Elite5"].ToString();
			mDB.Elites[5] = data["Elite6"].ToString();
			mDB.Mons[0] = data["Mon1"].ToString();
			mDB.Mons[1] = data["Mon2"].ToString();
			mDB.Mons[2] = data["Mon3"].ToString();
			mDB.Mons[3] = data["Mon4"].ToString();
			mDB.Mons[4] = data["Mon5"].ToString();
			mDB.Mons[5] = data["Mon6"].ToString();
			
			monExtraEntryDBList.Add(mDB);
		}
	}
}
