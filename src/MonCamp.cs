/*
 * Runs the monster side of a stage. PlayGame picks a wave list, a monster roster and stat weights
 * for the current stage mode, then schedules MakeWave after three seconds. MakeWave spawns the
 * normal, elite and boss monsters of the current wave and records how many are alive in
 * totalMonCount. UnitDead counts that number down and awards experience; at zero it calls
 * NextWave, which advances curWave and schedules the next MakeWave, or it clears the stage.
 * Dungeon mode instead adds points per kill until its boss stage starts, and clears when that boss
 * dies; Update ages the hit combo and runs the gold goblin countdown every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MonCamp : BaseCamp {
	/// <summary>
	/// Counter appended to spawned object names so each instance gets a distinct name; PlayGame
	/// resets it to 0.
	/// </summary>
	private int creationCount;
	/// <summary>
	/// Delay in seconds between a cleared wave and the next MakeWave; InitData replaces the 1
	/// second default once data is loaded.
	/// </summary>
	public float waveGenTime = 1f;
	public float markTime = 0.5f;
	public int bossUnableGuardRate = 30;
	public int maxWave { get; set; }
	public int curWave { get; set; }
	public bool isLastWave { get; set; }
	public bool isBossStage { get; set; }
	/// <summary>
	/// Distance ahead of the hero (or of the camera, for goblin NPCs) where spawns appear;
	/// CreateUnit adds 1 more, so monsters start 6 units ahead of the hero.
	/// </summary>
	private float waveDistance = 5;
	public int stageGold { get; set; }
	public int monLevel { get; set; }
	private int comboCount = 0;
	/// <summary>
	/// Monsters still alive in the current wave: MakeWave adds each pass's spawn count and UnitDead
	/// subtracts one per death; zero triggers the next wave or the clear.
	/// </summary>
	private int totalMonCount = 0;
	public BaseUnit cBoss { get; set; }
	/// <summary>
	/// Units currently marked; SetMarked keeps out duplicates and IsMarkTime is true while any
	/// remain.
	/// </summary>
	private List<BaseUnit> monMarkedList = new List<BaseUnit>();
	public bool isLastBoss { get; set; }
	public BaseUnit cDropMon { get; set; }
	/// <summary>
	/// Combo tracking runs only between PlayGame and StopGenWaveUnit; while it runs, Update resets
	/// the combo after more than 2 seconds without a hit.
	/// </summary>
	private bool isHitCombo = false;
	private float elapsedComboTime = 0.0f;
	/// <summary>
	/// Indices into gd.waveTypeDBList in play order; waveTypeList[curWave-1] is the current wave
	/// because curWave is 1-based.
	/// </summary>
	private List<int> waveTypeList = new List<int>();
	/// <summary>
	/// Stat multipliers filled by SetEntryData; MakeUnitData adds base times weight to each base
	/// stat, so an hpWeight of 0.5 turns 100 HP into 150. expWeight is read only by the dungeon
	/// branch of DropExp.
	/// </summary>
	private float expWeight = 0;
	private float hpWeight = 0;
	private float attWeight = 0;
	private float defWeight = 0;
	/// <summary>
	/// Roster index chosen by SetEntryData; MakeWave looks it up in monExtraEntryDBList for goblin
	/// and dungeon modes and in monEntryDBList otherwise.
	/// </summary>
	private int monEntryType = 0;

	/// <summary>
	/// Set once the first artifact roll in GenArtifactBox passes, which blocks further rolls until
	/// the next PlayGame.
	/// </summary>
	private bool isGenArtifact = false;
	private int genArtifactRate = 0;
	/// <summary>
	/// Stage bracket experience weight, looked up once per PlayGame and used by GetExpFromMonster.
	/// </summary>
	private int expWeightOfStageWeight = 0;

	/// <summary>
	/// Gold goblin countdown: SetGoldGoblin arms it, UpdateGoldGoblin counts it down and fires
	/// GenerateGoldGoblin once, then disarms.
	/// </summary>
	private bool isGeneratingGoldGoblin = false;
	private float flewWaitingTimeForGoldGoblin = 0;

	/// <summary>
	/// Sets the camp type and loads the timing values when the component is created.
	/// </summary>
	void Awake()
	{
		campType = GameType.E_CampType.MONSTER;
		InitData ();
	}

	private void InitData()
	{
		// Without loaded data the field defaults stay; genArtifactRate then stays 0, so the roll
		// rou < 0 in GenArtifactBox never passes.
		if (gd.isLoaded) {
			this.waveGenTime = gd.globalDBList [11];
			this.markTime = gd.globalDBList [14];
			this.genArtifactRate = (int)gd.globalDBList [17];
		}
	}

	void Update()
	{
		// Every hit passed through CheckHitCombo zeroes elapsedComboTime, so this only fires after
		// a 2 second gap in scaled time; the goblin timer uses unscaled time instead.
		if (isHitCombo) {
			elapsedComboTime += Time.deltaTime;
			if (elapsedComboTime > 2.0f) {
				elapsedComboTime = 0.0f;
				comboCount = 0;
				gm.um.ResetCombo ();
			}
		}

		UpdateGoldGoblin ();
	}

	public override void PlayGame()
	{
		this.isGenArtifact = false;
		// Turns combo tracking on for this run; StopGenWaveUnit turns it off again.
		this.isHitCombo = true;
		this.creationCount = 0;
		this.cBoss = null;
		this.isLastWave = false;
		this.isLastBoss = false;

		// The stage entry comes from the goblin entry, the challenge entry for gd.curDungeonNo, or
		// the player's current stage, depending on mode; MakeWave and SetEntryData choose it the
		// same way.
		StageEntryDB stageEntryDB = null;
		if (gd.stageMode == GameType.E_StageMode.GOBLIN) {
			stageEntryDB = gd.GetGoblinStageEntry();
		} else if (gd.stageMode == GameType.E_StageMode.DUNGEON) {
			stageEntryDB = gd.GetChallengeEntry(gd.curDungeonNo);
		} else {
			stageEntryDB = gd.GetStageEntry(pd.curStageNo);
		}
		if (stageEntryDB != null) {
			int waveType;
			// WaveEntryType holds one index or slash-separated options: "3/7" picks 3 or 7 with
			// equal chance, because Random.Range with int bounds excludes the upper bound.
			string[] display_entry = stageEntryDB.WaveEntryType.Split("/".ToCharArray());
			if (display_entry.Length > 1) {
				int rou = UnityEngine.Random.Range (0, display_entry.Length);
				waveType = int.Parse (display_entry [rou]);
			} else {
				waveType = int.Parse (stageEntryDB.WaveEntryType);
			}
			SetWaveType (waveType);
		}

		// Dungeon mode keeps no wave gauge here, matching NextWave, which also skips CalcWaveGage
		// for dungeons.
		if (gd.stageMode != GameType.E_StageMode.DUNGEON) {
			gm.um.CalcWaveGage ();
		}

		// Must run before MakeWave, which reads monEntryType, and before any MakeUnitData call,
		// which reads the weights and monLevel.
		if (gd.isLoaded) {
			// 몹 출현 타입 데이터 저장
			SetEntryData();
		}

        // 보물상자를 가진 고블린이 날아오도록 한다(
        if(gd.stageMode == GameType.E_StageMode.NORMAL)
        {
			// SetGoldGoblin does nothing when SetWaveType already flagged a single-wave stage as
			// last, or when a countdown is already running.
			SetGoldGoblin ();
        }

		this.expWeightOfStageWeight = GetExpWeightOfStageWeight (pd.curStageNo);

		// Only the first wave waits a fixed 3 seconds; later waves wait waveGenTime.
		// StopGenWaveUnit cancels this by method name.
		Invoke("MakeWave", 3);
	}

	/// <summary>
	/// Copies the entry's non-negative wave indices into waveTypeList and restarts at wave 1.
	/// isBossStage is overwritten for each kept wave, so it ends up reflecting only the last one:
	/// true when that wave's third count field, the boss column in MakeWave, is not "~".
	/// </summary>
	void SetWaveType(int entryType)
	{
		WaveEntryDB waveEntryDB = gd.waveEntryDBList[entryType];
		waveTypeList.Clear();
		for(int i = 0;i<waveEntryDB.WaveList.Length;i++)
		{
			if(waveEntryDB.WaveList[i] >= 0)
			{
				int waveTypeIdx = waveEntryDB.WaveList[i];
				WaveTypeDB waveTypeDB = gd.waveTypeDBList[waveTypeIdx];
				if(waveTypeDB.NumList[2] != "~")
				{
					isBossStage = true;
				}
				else
				{
					isBossStage = false;
				}
				waveTypeList.Add(waveTypeIdx);
			}
		}

		curWave = 1;
		maxWave = waveTypeList.Count;

		// A single kept wave is flagged last right away, e.g. WaveList {5, -1} gives maxWave 1, so
		// its clear goes straight to GameClear.
		if(curWave == maxWave)
		{
			isLastWave = true;
		}
	}

	private void SetGoldGoblin()
	{
        if(!isLastWave && !isGeneratingGoldGoblin)
        {
			isGeneratingGoldGoblin = true;
			flewWaitingTimeForGoldGoblin = gd.GetGGoblinGenTime ();
        }
    }

	private void UpdateGoldGoblin()
	{
		if (isGeneratingGoldGoblin) {
			// Unscaled time keeps the goblin countdown running at real speed whatever
			// Time.timeScale is.
			flewWaitingTimeForGoldGoblin -= Time.unscaledDeltaTime;
			if (flewWaitingTimeForGoldGoblin <= 0) {
				GenerateGoldGoblin ();
				isGeneratingGoldGoblin = false;
			}
		}
	}

    /// <summary>
    /// SetGGoblinIndex runs first so gd.goldGoblinIndex selects the one record the whole batch
    /// shares. Goblins are placed in a row from waveDistance ahead of the camera, each gap further:
    /// 3 goblins with gap 1.5 sit at 5, 6.5 and 8.
    /// </summary>
    public void GenerateGoldGoblin()
    {
        if (!isLastWave)
        {
            gd.SetGGoblinIndex();

            int genCount = gd.GetGGoblinGenCount();
            float gap = gd.GetGGoblinGap();
            float addDist = 0;
            for (int i = 0; i < genCount; ++i) {
                float dist = waveDistance + addDist;
                GameObject npc = CreateNpc("NPC_Goblin", dist);
				npc.GetComponent<NpcUnit> ().SetData (gd.goldGoblinDBList [gd.goldGoblinIndex], dist);
                addDist += gap;
            }
        }
    }

    /// <summary>
    /// Spawns one goblin at a distance chosen by the caller, forcing record 0 into
    /// gd.goldGoblinIndex, and returns it for tutorial scripting.
    /// </summary>
    public NpcUnit Tutor_GenGoldGoblin(float dist)
    {
		gd.goldGoblinIndex = 0;
		GameObject npc = CreateNpc("NPC_Goblin", dist);
		NpcUnit unit = npc.GetComponent<NpcUnit> ();
		unit.SetData (gd.goldGoblinDBList [gd.goldGoblinIndex], dist);
		return unit;
    }

	/// <summary>
	/// Spawns a single elite of the fixed "1_Poporing" prefab at CreateUnit's spawn point and fills
	/// its stats from the current weights.
	/// </summary>
	public BaseUnit Tutor_GetEliteMon()
	{
		GameObject go = CreateUnit ("1_Poporing", GameType.E_UnitType.MONSTER);
		BaseUnit cUnit = go.GetComponent<BaseUnit> ();
		cUnit.monType = GameType.E_MonType.ELITE;

		Vector3 localPos = cUnit.transform.position;
		localPos.x = gm.cHero.transform.position.x + waveDistance + 3;
		MakeUnitData (cUnit);

		return cUnit;
	}

	/// <summary>
	/// Spawns the current wave in three passes over the wave type's columns: 0 normal, 1 elite, 2
	/// boss. Each pass rolls a monster count from NumList and a kind count from KindNumList, draws
	/// that many distinct ids from the roster, then spawns the count, each one a random kind from
	/// the draw.
	/// </summary>
	void MakeWave()
	{
		if(!gd.isLoaded)
			return;
		
		// The count restarts each wave, and only passes that actually spawn add to it.
		this.totalMonCount = 0;
		this.monMarkedList.Clear();
		StageEntryDB stageEntryDB = null;
		MonEntryDB monEntryDB = null;
		if (gd.stageMode == GameType.E_StageMode.GOBLIN) {
			stageEntryDB = gd.GetGoblinStageEntry ();
			monEntryDB = gd.monExtraEntryDBList [monEntryType];
		} else if (gd.stageMode == GameType.E_StageMode.DUNGEON) {
			stageEntryDB = gd.GetChallengeEntry (gd.curDungeonNo);
			monEntryDB = gd.monExtraEntryDBList [monEntryType];
		} else {
			stageEntryDB = gd.GetStageEntry (pd.curStageNo);
			monEntryDB = gd.monEntryDBList [monEntryType];
		}
		if (stageEntryDB != null) {
			WaveTypeDB waveTypeDB = gd.waveTypeDBList[waveTypeList[curWave-1]];
			for(int waveIdx = 0; waveIdx < 3; waveIdx++)
			{
				int monNum = 0;
				int kindNum = 0;
				int numMinVal = 0;
				int numMaxVal = 0;
				// A field such as "2~4" gives min 2 and max 4, and Range(2, 5) picks 2, 3 or 4. A
				// bare "~" splits into two empty strings, so an empty first element skips the
				// pass; that is how "~" marks an absent monster type.
				string[] numRange = waveTypeDB.NumList[waveIdx].Split("~".ToCharArray());
				if(numRange != null)
				{
					if(numRange[0] == string.Empty)
					{
						continue;
					}
					numMinVal = int.Parse(numRange[0]);
					numMaxVal = int.Parse(numRange[1]);
				}
				monNum = UnityEngine.Random.Range(numMinVal, numMaxVal+1);
				// A rolled count of 0 skips the pass before anything is added to totalMonCount.
				if(monNum == 0)
				{
					continue;
				}
				numMinVal = 0;
				numMaxVal = 0;
				numRange = waveTypeDB.KindNumList[waveIdx].Split("~".ToCharArray());
				if(numRange != null)
				{
					if(numRange[0] == string.Empty)
					{
						continue;
					}
					numMinVal = int.Parse(numRange[0]);
					numMaxVal = int.Parse(numRange[1]);
				}

				// kindNum may roll 0; the selection is then empty and the pass is skipped below.
				kindNum = UnityEngine.Random.Range(numMinVal, numMaxVal+1);
										
				List<string> monKindList = new List<string>();
				GameType.E_MonType monType;
				if(waveIdx == 0)
				{
					monType = GameType.E_MonType.NORMAL;
					// "~" entries in the roster arrays are placeholders and are left out of the
					// candidate list.
					for(int j = 0;j<monEntryDB.Mons.Length;j++)
					{
						if(monEntryDB.Mons[j] != "~")
						{
							monKindList.Add(monEntryDB.Mons[j]);
						}
					}
				}
				else if(waveIdx == 1)
				{
					monType = GameType.E_MonType.ELITE;
					for(int j = 0;j<monEntryDB.Elites.Length;j++)
					{
						if(monEntryDB.Elites[j] != "~")
						{
							monKindList.Add(monEntryDB.Elites[j]);
						}
					}
				}
				else
				{
					monType = GameType.E_MonType.BOSS;
					for(int j = 0;j<monEntryDB.Bosses.Length;j++)
					{
						if(monEntryDB.Bosses[j] != "~")
						{
							monKindList.Add(monEntryDB.Bosses[j]);
						}
					}
				}

				if(monKindList.Count == 0)
				{
					continue;
				}

				// Clamped to the roster size, e.g. 3 kinds requested from 2 ids becomes 2.
				if(kindNum > monKindList.Count)
				{
					kindNum = monKindList.Count;
				}

				List<string> selectedMonKindList = new List<string>();
				// RemoveAt after each pick samples without replacement, so the chosen kinds are
				// distinct.
				for(int i = 0; i < kindNum; i++)
				{
					int rou = UnityEngine.Random.Range(0, monKindList.Count);
					selectedMonKindList.Add(monKindList[rou]);
					monKindList.RemoveAt(rou);
				}

				if(selectedMonKindList.Count == 0)
				{
					continue;
				}

				totalMonCount += monNum;

				float distGap = waveTypeDB.MonGap;
				for(int i = 0; i < monNum; i++)
				{
					// Reseeds the process-wide UnityEngine.Random from the current tick count plus
					// i before each kind pick.
					UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks + i;
					int rou = UnityEngine.Random.Range(0, selectedMonKindList.Count);
					GameObject go = CreateUnit(selectedMonKindList[rou], GameType.E_UnitType.MONSTER);
					BaseUnit cUnit = go.GetComponent<BaseUnit>();
					cUnit.monType = monType;
					MakeUnitData(cUnit);
					
					// Spacing between 20% and 100% of MonGap, rolled fresh per unit: MonGap 2
					// gives 0.4 to 2, and non-boss unit i is shifted i times that.
					float rouDist = UnityEngine.Random.Range(distGap * 0.2f, distGap);
					if(monType == GameType.E_MonType.BOSS)
					{
						// cBoss keeps the last boss spawned; IsClear reads its isDead.
						this.cBoss = cUnit;						
						// A BossKingUnit component marks the final boss: isLastBoss then stops
						// combo counting in CheckHitCombo and is passed to PlayBoss. Both branches
						// place the boss the same way.
						if(go.GetComponent<BossKingUnit>() != null)
						{
							Vector3 localPos = go.transform.position;
							localPos.x += 6;
							localPos.y = -0.3f;
							localPos.z = localPos.y;
							go.transform.position = localPos;
							isLastBoss = true;
						}
						else
						{
							Vector3 localPos = go.transform.position;
							localPos.x += 6;
							localPos.y = -0.3f;
							localPos.z = localPos.y;
							go.transform.position = localPos;
						}

						if(gm.um != null)
						{
							gm.um.PlayBoss(isLastBoss);
						}
					}
					else
					{
						if(monType == GameType.E_MonType.ELITE)
						{
							// Elite names get a 1-based suffix, e.g. the second elite gets "2";
							// MakeUnitData has already set the localized name, so the suffix goes
							// after it.
							cUnit.unitData.Name += (i+1).ToString();
						}
						// Normal and elite monsters get a random height between -0.5 and -0.05.
						float rouPos = UnityEngine.Random.Range(-0.5f, -0.05f);
						Vector3 localPos = go.transform.position;
						localPos.x += i * rouDist;
						localPos.y = rouPos;
						localPos.z = localPos.y;
						go.transform.position = localPos;
					}	
				}
			}
		}
	}

	/// <summary>
	/// Chooses the roster index with the same slash rule as WaveEntryType, then sets weights, gold
	/// and level per mode. Goblin mode scales the normal stage's abilities and gold by the goblin
	/// entry's factors; dungeon mode copies the challenge entry's values, including expWeight;
	/// normal mode takes the stage abilities as they are.
	/// </summary>
	void SetEntryData()
	{
		MonEntryDB monEntryDB = null;
		StageEntryDB stageEntryDB = null;
		if (gd.stageMode == GameType.E_StageMode.GOBLIN) {
			stageEntryDB = gd.GetGoblinStageEntry ();
			string[] mon_display_entry = stageEntryDB.MonEntryType.Split("/".ToCharArray());
			if (mon_display_entry.Length > 1) {
				int rou = UnityEngine.Random.Range (0, mon_display_entry.Length);
				monEntryType = int.Parse (mon_display_entry [rou]);
			} else {
				monEntryType = int.Parse (stageEntryDB.MonEntryType);
			}
			monEntryDB = gd.monExtraEntryDBList [monEntryType];
		} else if (gd.stageMode == GameType.E_StageMode.DUNGEON) {
			stageEntryDB = gd.GetChallengeEntry (gd.curDungeonNo);
			string[] mon_display_entry = stageEntryDB.MonEntryType.Split("/".ToCharArray());
			if (mon_display_entry.Length > 1) {
				int rou = UnityEngine.Random.Range (0, mon_display_entry.Length);
				monEntryType = int.Parse (mon_display_entry [rou]);
			} else {
				monEntryType = int.Parse (stageEntryDB.MonEntryType);
			}
			monEntryDB = gd.monExtraEntryDBList [monEntryType];
		} else {
			stageEntryDB = gd.GetStageEntry (pd.curStageNo);
			string[] mon_display_entry = stageEntryDB.MonEntryType.Split("/".ToCharArray());
			if (mon_display_entry.Length > 1) {
				int rou = UnityEngine.Random.Range (0, mon_display_entry.Length);
				monEntryType = int.Parse (mon_display_entry [rou]);
			} else {
				monEntryType = int.Parse (stageEntryDB.MonEntryType);
			}
			monEntryDB = gd.monEntryDBList [monEntryType];
		}
		if (stageEntryDB != null) {
			if (gd.stageMode == GameType.E_StageMode.GOBLIN) {
				StageEntryDB normalEntry = gd.GetStageEntry (pd.curStageNo);
				hpWeight = gd.GetStageAbility (pd.curStageNo, GameType.E_StageAbility.HP) * stageEntryDB.HpWeight;
				attWeight = gd.GetStageAbility (pd.curStageNo, GameType.E_StageAbility.ATT) * stageEntryDB.AttWeight;
				defWeight = gd.GetStageAbility (pd.curStageNo, GameType.E_StageAbility.DEF) * stageEntryDB.DefWeight;

				// Normal stage gold times the goblin factor, e.g. 100 and 3 give 300.
				stageGold = normalEntry.Gold * stageEntryDB.Gold;
				monLevel = (int)gd.GetStageAbility(pd.curStageNo, GameType.E_StageAbility.MON_LV);
			} else if (gd.stageMode == GameType.E_StageMode.DUNGEON) {
				hpWeight = stageEntryDB.HpWeight;
				attWeight = stageEntryDB.AttWeight;
				defWeight = stageEntryDB.DefWeight;

				stageGold = stageEntryDB.Gold;
				expWeight = stageEntryDB.DropExpWeight;
				monLevel = stageEntryDB.MonLevel;
			} else {
				hpWeight = gd.GetStageAbility (pd.curStageNo, GameType.E_StageAbility.HP);
				attWeight = gd.GetStageAbility (pd.curStageNo, GameType.E_StageAbility.ATT);
				defWeight = gd.GetStageAbility (pd.curStageNo, GameType.E_StageAbility.DEF);

				stageGold = stageEntryDB.Gold;
				monLevel = (int)gd.GetStageAbility(pd.curStageNo, GameType.E_StageAbility.MON_LV);
			}
		}
	}

	/// <summary>
	/// Cancels the pending wave and combo; monsters already spawned are left in place.
	/// </summary>
	public override void StopGame()
	{
		StopGenWaveUnit ();
		gm.um.ResetCombo ();
	}

	private void StopGenWaveUnit()
	{
        isHitCombo = false;
        if (IsInvoking("MakeWave"))
        {
            CancelInvoke("MakeWave");
        }
	}

	/// <summary>
	/// Overwrites level, localized name and stats from the MonDB record for UnitId, so UnitId must
	/// be set first, as CreateUnit and MakePlacementUnit do. HP, attack and defense become base
	/// plus truncated base times weight: attack 40 with attWeight 0.25 gives 50. HP is computed as
	/// long; health and prevHealthPoint start full.
	/// </summary>
	public override UnitData MakeUnitData(BaseUnit cUnit)
	{
		UnitData unitData = cUnit.unitData;
		MonDB monDB = gd.GetUnitMonDB(unitData.UnitId);
		unitData.Level = monLevel;
		unitData.Name = gd.ChangeLanguage(monDB.Name, false);
		
		cUnit.unitData.MaxHealthPoint = monDB.HealthPoint + (long)(monDB.HealthPoint * this.hpWeight);
		cUnit.unitData.HealthPoint = cUnit.unitData.MaxHealthPoint;
		unitData.AttackPoint = monDB.AttackPoint + (int)(monDB.AttackPoint * this.attWeight);
		unitData.DefensePoint = monDB.DefensePoint + (int)(monDB.DefensePoint * this.defWeight);
		unitData.PiercePoint = monDB.PiercePoint;
		unitData.AttackDelay = monDB.AttackDelay;
		unitData.MoveSpeed = monDB.MoveSpeed;
		cUnit.prevHealthPoint = unitData.MaxHealthPoint;

		return unitData;
	}

    /// <summary>
    /// Prepares a unit that is already in the scene rather than a freshly loaded prefab. Grouped
    /// units keep their parent and name; others move under the monster layer with a
    /// counter-suffixed name. monType is reset to NORMAL, then a dungeon boss unit becomes cBoss
    /// and sets isLastBoss.
    /// </summary>
    private void MakePlacementUnit(BaseUnit cUnit, bool isGroup)
    {
        string unitKey = cUnit.gameObject.name;
        if (!isGroup)
        {
            cUnit.transform.parent = gm.monsterLayer.transform;
            cUnit.gameObject.name = unitKey + (creationCount++);
        }
        cUnit.gameObject.layer = LayerMask.NameToLayer("MonsterLayer");
        cUnit.unitData.UnitId = unitKey;
        cUnit.gm = this.gm;
        cUnit.camp = this.gameObject.GetComponent<BaseCamp>();
        cUnit.targetLayer = LayerMask.GetMask("UnitLayer");
        cUnit.unitType = GameType.E_UnitType.MONSTER;
        cUnit.monType = GameType.E_MonType.NORMAL;
        cUnit.direction = -1;
        cUnit.isDead = false;
        if(cUnit.isDungeonBoss)
        {
            cBoss = cUnit;
            cBoss.monType = GameType.E_MonType.BOSS;
            this.isLastBoss = true;
        }

        MakeUnitData(cUnit);
    }

    /// <summary>
    /// Loads Prefabs/Unit/Monster/uid/uid; UnitId is set to uid so MakeUnitData can find its MonDB
    /// record. A negative x scale from direction -1 makes the unit face the hero, and it spawns at
    /// hero x plus waveDistance plus 1.
    /// </summary>
    public override GameObject CreateUnit(string uid, GameType.E_UnitType type)
    {
        BaseUnit cUnit = null;
        
        GameObject prefab = Instantiate(Resources.Load("Prefabs/Unit/Monster/" + uid + "/" + uid)) as GameObject;
        prefab.name = uid + (creationCount++);
        prefab.transform.parent = gm.monsterLayer.transform;
        prefab.layer = LayerMask.NameToLayer("MonsterLayer");
        cUnit = prefab.GetComponent<BaseUnit>();
		cUnit.unitData.UnitId = uid;
		cUnit.gm = this.gm;
		cUnit.camp = this.gameObject.GetComponent<BaseCamp>();
		cUnit.targetLayer = LayerMask.GetMask("UnitLayer");
		cUnit.unitType = type;
		cUnit.direction = -1;
		cUnit.isDead = false;

		Vector3 localScale = Vector3.one;
		localScale.x = cUnit.direction;
		prefab.transform.localScale = localScale;

		Vector3 localPos = prefab.transform.position;
		localPos.x = gm.cHero.transform.position.x + waveDistance + 1.0f;
		prefab.transform.position = localPos;

        return prefab;
    }

    /// <summary>
    /// Places the NPC relative to the camera, not the hero, at a fixed height of -0.3; the caller
    /// fills in its data.
    /// </summary>
    private GameObject CreateNpc(string npc_id, float distance)
    {
        GameObject npc = null;
        npc = Instantiate(Resources.Load("Prefabs/Unit/Npc/" + npc_id + "/" + npc_id)) as GameObject;
        npc.transform.parent = gm.monsterLayer.transform;
        Vector3 localPosition = gm.tkCamera.transform.position;
        localPosition.x += distance;

        Vector3 localPos = Vector3.zero;
        localPos.x = localPosition.x;
        localPos.y = -0.3f;
        localPos.z = -0.3f;
        npc.transform.position = localPos;

        return npc;
    }
    
    /// <summary>
    /// Adding skips units already in the list; removing a unit that is not listed changes nothing.
    /// </summary>
    public void SetMarked(bool bMarked, BaseUnit cUnit)
    {
        if(bMarked)
        {
            if(!monMarkedList.Contains(cUnit))
            {
                monMarkedList.Add(cUnit);
            }
        }
        else
        {
            monMarkedList.Remove(cUnit);
        }
        
    }

    public bool IsMarkTime()
    {
        if(monMarkedList.Count > 0)
        {
            return true;
        }

        return false;
    }

    public void HeroDead()
    {
    }

    /// <summary>
    /// Every non-null death counts a kill, lowers the wave count and awards experience before the
    /// flow is decided. Dungeon: before the boss, each kill adds points, and reaching the boss
    /// stage resets points and stops waves, otherwise an emptied wave moves on; after the boss
    /// appears, only its death clears. Other modes: a boss killed on the last wave clears even with
    /// others alive, and otherwise the last survivor clears the final wave or advances.
    /// </summary>
    public override void UnitDead(GameObject unit)
    {
        if(unit != null)
        {
            pd.killNum++;
            
            totalMonCount--;
            BaseUnit cUnit = unit.GetComponent<BaseUnit>();
            DropExp(cUnit);
            if (gd.stageMode == GameType.E_StageMode.DUNGEON)
            {
                // 내용: 던전 보스가 소환된 이후에는 중복 카운팅하지 않도록 한다.
                if (!gd.isDungeonBoss)
                {
                    // The monster type's numeric value selects the point amount, so bosses and
                    // elites can be worth more than normal monsters.
                    gd.dungeonPoint += gd.GetChallengePoint((int)cUnit.monType);
                    gm.um.CalcBPGage();
                    if (gd.CheckChallengeBossStage())
                    {
                        gd.dungeonPoint = 0;
                        gd.isDungeonBoss = true;
                        gm.monCamp.StopGame();
                        gm.ResetDungeon();
                        gm.um.OpenQuest();
                        gm.um.DungeonBossWarning();
                    }
                    else
                    {
                        if (totalMonCount == 0)
                        {
                            NextWave();
                        }
                    }
                }
                else
                {
                    if (cUnit.monType == GameType.E_MonType.BOSS)
                    {
                        gm.unitCamp.StopUnit();
                        // cDropMon records the unit the clear is tied to, and isKeepBody is set
                        // before GameClear runs.
                        cUnit.isKeepBody = true;
                        gm.um.monHp.SetActive(false);
                        gm.um.monSp.SetActive(false);
                        this.cDropMon = cUnit;
                        gm.GameClear();
                    }
                }
            }
            else
            {
                if(cUnit.monType == GameType.E_MonType.BOSS && this.isLastWave)
                {
                    gm.um.monHp.SetActive(false);
                    gm.um.monSp.SetActive(false);
                    this.cDropMon = cUnit;
                    gm.unitCamp.StopUnit();
                    cUnit.isKeepBody = true;
                    gm.GameClear();
                }
                else
                {
                    if(totalMonCount == 0)
                    {
                        if(this.isLastWave)
                        {
                            this.cDropMon = cUnit;
                            gm.GameClear();
                        }
                        else
                        {
                            NextWave();
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Dungeon experience is base Exp times expWeight, truncated, with no ad, equipment or death
	/// penalty adjustment: Exp 30 and weight 1.5 give 45. Other modes use GetExpFromMonster and
	/// then the death penalty.
	/// </summary>
	private void DropExp(BaseUnit cUnit)
	{
		if (gd.stageMode == GameType.E_StageMode.DUNGEON) {
			MonDB monDB = gd.GetUnitMonDB (cUnit.unitData.UnitId);
			int exp = (int)(monDB.Exp * this.expWeight);
			gm.cHero.SetExp (exp);
			if (PLogger.Instance._isLogMonExp)
				PLogger.Log (string.Format ("exp final: {0}({1}x{2})",
					exp, monDB.Exp, this.expWeight));
		} else {
			int exp = GetExpFromMonster (cUnit.unitData.UnitId);
			exp = gm.GetExpAdjustingDeathPenalty (exp);
			gm.cHero.SetExp (exp);
		}
	}

	/// <summary>
	/// The first bracket whose inclusive range holds the stage wins, e.g. stage 15 in a 11 to 20
	/// bracket; stages in no bracket get 0.
	/// </summary>
	private int GetExpWeightOfStageWeight(int stageNo)
	{
		for (int i = 0; i < gd.stageWeightDBList.Count; ++i) {
			StageWeightDB db = gd.stageWeightDBList [i];
			if (db.StageMin <= stageNo && stageNo <= db.StageMax) {
				return db.ExpWeight;
			}
		}
		return 0;
	}

	/// <summary>
	/// The stage entry index wraps every 1000 stages, so stage 1001 uses the same entry as stage 1.
	/// Both bonuses are computed from the same base exp, so they add rather than compound: exp 250
	/// with arti_exp_per 10 adds 25 from ads.
	/// </summary>
	private int GetExpFromMonster(string monId)
	{
		// 몬스터의 원래 경험치
		MonDB monDB = gd.GetUnitMonDB (monId);

		// 스테이지 배수 + 스테이지 구간 배수
		float expWeight = gd.stageEntryDBList [(pd.curStageNo - 1) % 1000].DropExpWeight + gd.globalDBList [36] * this.expWeightOfStageWeight;

		//  몬스터의 원래 경험치 * (스테이지 배수 + 스테이지 구간 배수)
		int exp = (int)(monDB.Exp * expWeight);

		// 추가 ( 광고 본 후의 보상 ): X % 추가 > 버튼 클릭 후 X %로 지속 적용
		int expWeightByAds = exp * gm.arti_exp_per / 100;

		// 추가 ( 장비옵션 )
		int expWeightByOption = (int)gd.GetOptionValue (exp, GameType.E_EquipOption.EXP_AMOUNT);

		// 획득 경험치
		int finalExp = exp + expWeightByAds + expWeightByOption;

		if (PLogger.Instance._isLogMonExp)
			PLogger.Log (string.Format ("exp final: {0}, original: {1}({2}x{3}), byAds: {4}, byEquip: {5}",
				finalExp, exp, monDB.Exp, expWeight, expWeightByAds, expWeightByOption));

		return finalExp;
	}

    /// <summary>
    /// Kills every non-boss child of the monster layer through DieBomb; children without a BaseUnit
    /// are skipped.
    /// </summary>
    public void BombMonList()
    {
        // 유닛 전멸 코드 (제거 X)
        for (int i = 0; i < gm.monsterLayer.transform.childCount; ++i)
        {
            BaseUnit monster = gm.monsterLayer.transform.GetChild(i).GetComponent<BaseUnit>();
            if (monster != null)
            {
				if (monster.monType != GameType.E_MonType.BOSS) {
					monster.DieBomb ();
				}
            }
        }
    }

	/// <summary>
	/// Opens the hero and friend dialogs, advances the wave and schedules MakeWave after
	/// waveGenTime. In normal mode it may fire tutorial events on stages 1 and 2 while the play
	/// tutorial is uncleared, and it rolls for an artifact box from stage 2 on.
	/// </summary>
	private void NextWave()
	{
		gm.cHero.OpenDialog();
		gm.unitCamp.OpenFriendDialog();
		curWave ++;
		// Uses >= so the final wave is flagged when it starts: with maxWave 5, reaching wave 5
		// sets isLastWave, and clearing it calls GameClear instead of NextWave.
		if(curWave >= maxWave)
		{
			isLastWave = true;
		}

		if (gd.stageMode == GameType.E_StageMode.DUNGEON) {
			// Dungeon waves cycle: with maxWave 3 the sequence runs 1, 2, 3, then 1 again.
			if (curWave > maxWave) {
				curWave = 1;
			}
		} else {
			if (gd.stageMode == GameType.E_StageMode.NORMAL)
			{	
				bool mustBeSkippedArtifact = false;
				if (!pd.speechClearList.ContainsKey ("tutor_play_game")) {
					if (pd.curStageNo == 1 && curWave == 2) {
						gm.um.tutorSystem.CheckEvent ("tutor_goblin", true);
					} else if (pd.curStageNo == 1 && curWave == 3) {
						gm.um.tutorSystem.CheckEvent ("tutor_counter", true);
					} else if (pd.curStageNo == 2 && curWave == 2) {
						// The box tutorial on stage 2, wave 2 takes the place of the artifact roll
						// for that wave.
						mustBeSkippedArtifact = true;
						gm.um.tutorSystem.CheckEvent ("tutor_box", true);
					} else if (pd.curStageNo == 2 && curWave == 4 && !pd.speechClearList.ContainsKey ("tutor_gspeed_buy_ok")) {
						gm.um.tutorSystem.CheckEvent ("tutor_gspeed", false);
					}
				}
				if (!mustBeSkippedArtifact && pd.curStageNo > 1 && !isGenArtifact) {
					GenArtifactBox ();
				}
			}
			gm.um.CalcWaveGage ();
		}

		Invoke("MakeWave", waveGenTime);
	}

	/// <summary>
	/// The first roll passes with genArtifactRate percent chance, e.g. 30 gives 30%. When an ad can
	/// be shown the box drops with true; otherwise a second roll drops it with false 20% of the
	/// time. isGenArtifact is set as soon as the first roll passes, even if the second fails.
	/// </summary>
	private void GenArtifactBox()
	{
		int rou = UnityEngine.Random.Range (0, 100);

		if (rou < this.genArtifactRate) {
			isGenArtifact = true;
			if (ADManager.Instance.IsAbleToShow ()) {
				gm.um.DropArtifactBox (true);
			} else {
				rou = UnityEngine.Random.Range (0, 100);
				if (rou < 20) {
					gm.um.DropArtifactBox (false);
				}
			}
		}
	}

	/// <summary>
	/// True once the game flags a clear, or when a boss has spawned and is dead; false when no boss
	/// exists.
	/// </summary>
	public bool IsClear()
	{
		if (this.gm.bClear)
			return true;
		else
		{
			if (this.cBoss != null)
				return this.cBoss.isDead;
		}
        return false;
	}

	/// <summary>
	/// Ignored during the final boss. Each hit restarts the 2 second window and counts up; the UI
	/// shows the combo only from the second hit, e.g. three quick hits show 2 then 3.
	/// </summary>
	public override void CheckHitCombo()
	{
		if (isLastBoss) {
			return;
		}

		if (isHitCombo) {
			elapsedComboTime = 0.0f;
			comboCount++;
			if (comboCount > 1) {
				gm.um.HitCombo (comboCount);
			}
		}
	}
}
