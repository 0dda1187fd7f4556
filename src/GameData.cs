/*
 * Holds the game's shared state in one eagerly created instance. That state covers the scene and
 * run flags handed between scenes, the equipment option totals, and the tables loaded from game
 * data. Equipment is created in three steps: GetRandomEquipId picks a slot by a fixed percentage
 * split, GetRarityEquipId draws an ID from that slot's dictionary weighted by rarity, and
 * MakeEquipData rolls the base stat and builds the item. Set bonuses parsed by MakeEquipSetOption
 * accumulate into optionList, which GetOptionValue and ApplyEquipOption later read to raise a
 * unit's stats, so InitOption has to run before totals are rebuilt. Several rules read fixed
 * positions of globalDBList, which must be loaded first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public partial class GameData
{
    //싱글톤?
    private GameData()
    {
        Debug.Log("GameData()");
    }
    /// <summary>
    /// Created by the static field initializer when the type is first used, so GetInstance never
    /// returns null, and the private constructor keeps code outside the class from making a second
    /// copy.
    /// </summary>
    private static GameData instance = new GameData();
    
    //인스턴스 가져오기
    public static GameData GetInstance()
    {
        // Every caller gets this same object and so reads and changes the same lists, arrays and
        // flags.
        return instance;
    }
    
    public string strClientVersion{get;set;}
    public int clientVersion{get;set;}

	public void OneSignalInit(){

	}

    public bool isLoaded { get; set; }
    public GameType.E_SceneType curScene { get; set; }

    //handover data
    public bool bFirstLoaded { get; set; }
    public int rebirthStage { get; set; }
    public bool isRebirthBetter { get; set; }

    public bool isBossDie { get; set; }

    public bool isGameLevelUp { get; set; }

    public bool isDefeat { get; set; }

    public int curDungeonNo { get; set; }
    	
    public int dungeonTierIdx { get; set; }

    public int dungeonPoint { get; set; }

    public int dungeonRwdAwStone { get; set; }

    public bool isDungeonBoss { get; set; }

    /// <summary>
    /// Fixed at three slots, so 0 to 2 are the only valid indexes.
    /// </summary>
    public int[] anotherWorldObtainedBox = new int[3];

    public int curAnotherWorldNo { get; set; }

    /// <summary>
    /// Adds a friend slot label for each threshold the level crossed in this step, testing against
    /// globalDBList[40] and globalDBList[41]. A label is added only when prevLevel is below the
    /// threshold and currLevel reaches it, so a call with equal levels adds nothing and one jump
    /// over both thresholds adds both. Example: with thresholds 10 and 20, going from 8 to 25 adds
    /// SLOT3 and SLOT4, while going from 12 to 15 adds neither.
    /// </summary>
    public void CheckUnlockFriendSlot(int prevLevel, int currLevel)
    {
        if (prevLevel < (int)globalDBList[40] &&
            currLevel >= (int)globalDBList[40])
        {
            unlockFriendSlotList.Add("SLOT3");
        }

        if (prevLevel < (int)globalDBList[41] &&
         currLevel >= (int)globalDBList[41])
        {
            unlockFriendSlotList.Add("SLOT4");
        }
    }

    /// <summary>
    /// Runs the same crossing test over every entry of challengeTierDBList. Each tier whose
    /// UnlockStage lies above prevNum and at or below currNum appends one label, built from the
    /// TXT_DIFFICULTY text followed by the tier number. Passing the same value twice adds nothing.
    /// </summary>
    public void CheckUnlockDungeonSlot(int prevNum, int currNum)
    {
        for (int i = 0; i < challengeTierDBList.Count; i++)
        {
            TierDB tierDB = challengeTierDBList[i];
            if (prevNum < tierDB.UnlockStage && currNum >= tierDB.UnlockStage)
            {
                unlockDungeonSlotList.Add(GetTxt("TXT_DIFFICULTY") + tierDB.Tier);
            }
        }
    }

    public GameType.E_StageMode stageMode { get; set; }

    public bool isResultMode { get; set; }

    public float playSecTime { get; set; }

    // Option Param
    public float[] optionList = new float[34];

    /// <summary>
    /// Paired with optionList, and both are indexed by casting a GameType.E_EquipOption to int.
    /// GetOptionValue adds the two arrays at the same index, so they must stay the same length.
    /// MakeEquipSetOption writes positions 0 to 20 of optionList.
    /// </summary>
    public float[] addOptionList = new float[34];

    public List<string> friendEvolutionList = new List<string>();

    public bool[] buffList = new bool[3];

    /// <summary>
    /// Zeroes both option arrays. MakeEquipSetOption only adds to optionList, so calling this first
    /// keeps set bonuses from being counted twice when totals are rebuilt.
    /// </summary>
    public void InitOption()
    {
        for (int i = 0; i < optionList.Length; i++)
        {
            optionList[i] = 0;
        }

        for (int i = 0; i < addOptionList.Length; i++)
        {
            addOptionList[i] = 0;
        }
    }

    /// <summary>
    /// Turns the combined total for one option into the amount to add to a stat. Options in the
    /// listed group are flat and return the total itself, ignoring org. Every other option is a
    /// percentage of org: org 200 with a total of 15 gives 200 * 15 / 100 = 30. A zero total
    /// returns 0 at once, so callers can apply every option without checking which ones are
    /// present.
    /// </summary>
    public float GetOptionValue(float org, GameType.E_EquipOption option)
    {
        if (optionList[(int)option] + addOptionList[(int)option] == 0)
        {
            return 0;
        }

        float result;
        if (option == GameType.E_EquipOption.CRITICAL_RATE ||
            option == GameType.E_EquipOption.AVOID_RATE ||
            option == GameType.E_EquipOption.CRITICAL_POINT ||
            option == GameType.E_EquipOption.HEALTH_POINT_ADD ||
            option == GameType.E_EquipOption.CRITICAL_POINT_ADD ||
            option == GameType.E_EquipOption.LEGEND_DROP_RATE ||
                option == GameType.E_EquipOption.ATTACK_POINT_ADD ||
            option == GameType.E_EquipOption.DEFENSE_POINT_ADD ||
            option == GameType.E_EquipOption.POTION_ADD)
        {
            result = optionList[(int)option] + addOptionList[(int)option];
        }
        else
        {
            float value = optionList[(int)option] + addOptionList[(int)option];
            // The attack delay reduction is held at or below globalDBList[48] before scaling. With
            // a cap of 50 and a total of 70, a delay of 2.0 drops by 2.0 * 50 / 100 = 1.0 rather
            // than 1.4.
            if (option == GameType.E_EquipOption.DEC_ATTACK_DELAY && value > globalDBList[48])
                value = globalDBList[48];

            result = org * value / 100.0f;
        }

        return result;
    }
    
    /// <summary>
    /// Applies the current option totals to unitData in place. Each percentage option reads the
    /// stat as it stands at that moment, so the percentage is taken before the matching flat bonus
    /// on the next line is added; swapping those pairs would let the percentage scale the flat
    /// bonus too. Integer stats truncate each gain, so a bonus of 30.7 adds 30.
    /// </summary>
    public void ApplyEquipOption(UnitData unitData)
    {
        unitData.AttackPoint += (int)GetOptionValue(unitData.AttackPoint, GameType.E_EquipOption.ATTACK_POINT);
        unitData.AttackPoint += (int)GetOptionValue(0, GameType.E_EquipOption.ATTACK_POINT_ADD);
        unitData.CriticalRate += GetOptionValue(0, GameType.E_EquipOption.CRITICAL_RATE);
        unitData.AttackSpeed += GetOptionValue(unitData.AttackSpeed, GameType.E_EquipOption.ATTACK_SPEED);
        unitData.AttackDelay -= GetOptionValue(unitData.AttackDelay, GameType.E_EquipOption.DEC_ATTACK_DELAY);
        unitData.CriticalPoint += GetOptionValue(0, GameType.E_EquipOption.CRITICAL_POINT);

        unitData.CriticalPoint += GetOptionValue(0, GameType.E_EquipOption.CRITICAL_POINT_ADD);

        unitData.DefensePoint += (int)GetOptionValue(unitData.DefensePoint, GameType.E_EquipOption.DEFENSE_POINT);
        unitData.DefensePoint += (int)GetOptionValue(0, GameType.E_EquipOption.DEFENSE_POINT_ADD);

        unitData.MaxHealthPoint += (int)GetOptionValue(unitData.MaxHealthPoint, GameType.E_EquipOption.HEALTH_POINT);
        unitData.MaxHealthPoint += (int)GetOptionValue(0, GameType.E_EquipOption.HEALTH_POINT_ADD);

        // Health is refilled to the new maximum only after both health bonuses, so the unit starts
        // at full health under the raised cap.
        unitData.HealthPoint = unitData.MaxHealthPoint;

        unitData.AvoidRate += GetOptionValue(0, GameType.E_EquipOption.AVOID_RATE);
        
        // Pierce gets its percentage bonus first and is then clamped to globalDBList[37]. Because
        // the clamp runs last, no bonus can push pierce past the cap.
        unitData.PiercePoint += (int)GetOptionValue(unitData.PiercePoint, GameType.E_EquipOption.PIERCE_POINT);
        if (unitData.PiercePoint > globalDBList[37])
        {
            unitData.PiercePoint = (int)globalDBList[37];
        }

    }

    #region EquipmentSet

    /// <summary>
    /// Built lazily as a 5 x 3 table. The row is grade minus 1, and columns 0, 1 and 2 supply the
    /// top gradient, bottom gradient and effect color used by SetNameColorGrade.
    /// </summary>
    private Color32 [ , ] ccList;

    private Color [] ccNameList;

    public void SetNameColorGrade(UILabel txt_label, int grade)
    {
        txt_label.gradientTop = ColorGrade(grade, 0);
        txt_label.gradientBottom = ColorGrade(grade, 1);
        txt_label.effectColor = ColorGrade(grade, 2);
    }

    /// <summary>
    /// Builds ccList on the first call and only reads it afterwards. grade must be 1 to 5 and idx 0
    /// to 2; grade 0 gives row -1, and the array access throws.
    /// </summary>
    public Color32 ColorGrade(int grade, int idx)
    {

        if (ccList == null)
        {
            ccList = new Color32[5, 3];

            ccList[0, 0] = new Color32(251, 251, 251, 255);
            ccList[0, 1] = new Color32(189, 184, 181, 255);
            ccList[0, 2] = new Color32(58, 46, 46, 255);

            ccList[1, 0] = new Color32(114, 214, 255, 255);
            ccList[1, 1] = new Color32(86, 143, 255, 255);
            ccList[1, 2] = new Color32(0, 59, 98, 255);

            ccList[2, 0] = new Color32(255, 191, 143, 255);
            ccList[2, 1] = new Color32(231, 124, 27, 255);
            ccList[2, 2] = new Color32(111, 37, 10, 255);

            ccList[3, 0] = new Color32(255, 161, 252, 255);
            ccList[3, 1] = new Color32(154, 105, 255, 255);
            ccList[3, 2] = new Color32(48, 0, 98, 255);

            ccList[4, 0] = new Color32(183, 255, 124, 255);
            ccList[4, 1] = new Color32(0, 223, 112, 255);
            ccList[4, 2] = new Color32(0, 98, 85, 255);
            
        }

        return ccList[grade - 1, idx];
    }

    /// <summary>
    /// Uses the same lazy scheme as ColorGrade, with one color per grade: grades 1 to 5 map to
    /// entries 0 to 4. The entries are struct elements of a new array and start with every channel
    /// at zero, so entries 1 to 4 set each channel, alpha included, one by one.
    /// </summary>
    public Color ColorName(int grade)
    {

        if (ccNameList == null)
        {
            ccNameList = new Color[5];

            ccNameList[0] = Color.white;

            ccNameList[1].r = 0.0f;
            ccNameList[1].g = 168.0f / 255.0f;
            ccNameList[1].b = 1.0f;
            ccNameList[1].a = 1.0f;

            ccNameList[2].r = 1.0f;
            ccNameList[2].g = 150.0f / 255.0f;
            ccNameList[2].b = 0.0f;
            ccNameList[2].a = 1.0f;

            ccNameList[3].r = 214.0f / 255.0f;
            ccNameList[3].g = 120.0f / 255.0f;
            ccNameList[3].b = 1.0f;
            ccNameList[3].a = 1.0f;

            ccNameList[4].r = 120.0f / 255.0f;
            ccNameList[4].g = 1.0f;
            ccNameList[4].b = 160.0f / 255.0f;
            ccNameList[4].a = 1.0f;
        }

        return ccNameList[grade - 1];
    }

    /// <summary>
    /// The +1 here and the -1 in ColorName cancel out, so an E_GRADE value of 0 reads entry 0,
    /// which is white.
    /// </summary>
    public Color ColorForName(GameType.E_GRADE eGrade)
    {
        return ColorName((int)eGrade + 1);
    }

   
    #endregion

    #region PairWeapon
    public void SetPairType(UILabel label, int pairType)
    {
        string typeStr = string.Empty;
        if (pairType == 0)
        {
            typeStr = ChangeLanguage("@weapontype2", false);
        } else if(pairType == 1)
        {
            typeStr = ChangeLanguage("@weapontype1", false);
        } else
        {
            typeStr = ChangeLanguage("@weapontype3", false);
        }

        SetStringLanguage(label, typeStr);
    }
    #endregion

    /// <summary>
    /// Builds a new AvatarData from the table entry for avatarId. When the entry is missing, the
    /// method logs and returns the newly constructed object with nothing copied, so callers get a
    /// non-null result either way. EquipedIdx starts at -1, the same starting value MakeEquipData
    /// gives equipment.
    /// </summary>
    public AvatarData MakeAvatarData(string avatarId, bool isFixedOption = false)
    {
        AvatarData avatarData = new AvatarData();

        AvatarDB avatarDB = GetAvatarDB(avatarId, GetEquipType(avatarId));
        if (avatarDB != null)
        {
            avatarData.AvatarId = avatarDB.AvatarId;
            avatarData.Name = avatarDB.Name;
            avatarData.Grade = avatarDB.Grade;
            avatarData.Type = (GameType.E_EquipType)avatarDB.Type;
            avatarData.PairType = avatarDB.PairType;
            avatarData.EquipedIdx = -1;

            // With isFixedOption set, the first three positive values in avatarDB.optionValue are
            // copied in order, and each value's source index is kept in OptionIdx. Example: values
            // [0, 5, 0, 2, 7, 4] give OptionIdx 1, 3, 4 and OptionValue 5, 2, 7; the fourth
            // positive value is dropped by the break.
            if (isFixedOption)
            {
                int num = 0;
                for (int i = 0; i < avatarDB.optionValue.Length; i++)
                {
                    if (avatarDB.optionValue[i] > 0)
                    {
                        avatarData.OptionIdx[num] = i;
                        avatarData.OptionValue[num] = avatarDB.optionValue[i];

                        num++;
                        if (num >= 3)
                        {
                            break;
                        }
                    }
                }
            }

        }
        else
        {
            PLogger.Log("MakeAvatarData no data of avatarDB");
        }

        return avatarData;
    }

    /// <summary>
    /// Picks the table row by level and then the cell by grade minus 1 and the item type's int
    /// value. level must be a valid index into equipEnhanceDBList, and Grade must be at least 1.
    /// </summary>
    public int GetEquipEnhanceRate(EquipData data, int level)
    {
        EquipEnhanceDB enhanceDB = equipEnhanceDBList[level];
        int enhanceRate = enhanceDB.StatRate[data.Grade - 1, (int)data.Type];
        return enhanceRate;
    }

    /// <summary>
    /// Picks one of four fixed item IDs using the same odds as GetRandomEquipId. Random.Range with
    /// int arguments excludes the upper bound, so rand runs from 0 to 99: 0-14 gives the first ID
    /// (15%), 15-39 the second (25%), 40-69 the third (30%) and 70-99 the last (30%).
    /// </summary>
    public string GetRandomGoblinEquipId()
    {
        string equipId = null;

        int Weaponrate = 15;
        int subRate = 25;
        int helmRate = 30;

        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < Weaponrate)
        {
            equipId = "W_0_29";
        }
        else if (rand < Weaponrate + subRate)
        {
            equipId = "WS_0_29";
        }
        else if (rand < Weaponrate + subRate + helmRate)
        {
            equipId = "H_0_29";
        }
        else
        {
            equipId = "A_0_29";
        }

        return equipId;
    }

    /// <summary>
    /// Loads the prefab named effId from a folder chosen by type: type value 0 uses the Weapon
    /// folder, HELM uses the Helm folder, and every other type uses the Armor folder. The copy is
    /// parented to t_parent with its local position, scale and rotation reset, so it sits at the
    /// parent's origin at unit scale. Every tk2dSprite under it then gets sortingOrder.
    /// </summary>
    public GameObject AttachCostumeEffect(Transform t_parent, GameType.E_EquipType type, string effId, int sortingOrder)
    {
        GameObject go = null;

        //효과찾기
        if ((int)type == 0)
        {
            go = GameObject.Instantiate(Resources.Load("Prefabs/EquipEffect/Weapon/" + effId)) as GameObject;
        }
        else if (type == GameType.E_EquipType.HELM)
        {
            go = GameObject.Instantiate(Resources.Load("Prefabs/EquipEffect/Helm/" + effId)) as GameObject;
        }
        else
        {
            go = GameObject.Instantiate(Resources.Load("Prefabs/EquipEffect/Armor/" + effId)) as GameObject;
        }
        
        go.name = effId;
        go.transform.parent = t_parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.Euler(0, 0, 0);

        tk2dSprite[] tk2ds = go.GetComponentsInChildren<tk2dSprite>();
        for (int i = 0; i < tk2ds.Length; i++)
            tk2ds[i].SortingOrder = sortingOrder;

        return go;
    }

    /// <summary>
    /// Re-applies a sorting order to an existing effect object, covering every tk2dSprite in it and
    /// its children.
    /// </summary>
    public void SetOrderCostumeEffect(GameObject eff, int sortingOrder)
    {
        tk2dSprite[] tk2ds = eff.GetComponentsInChildren<tk2dSprite>();
        for (int i = 0; i < tk2ds.Length; i++)
            tk2ds[i].SortingOrder = sortingOrder;
    }

    //레어도 적용
    public string GetRandomEquipId(int grade, int boxLevel, GameType.E_EquipPoolType poolType = GameType.E_EquipPoolType.BOX_BASE)
    {
        // Picks the slot first with fixed odds and then delegates to GetRarityEquipId on that
        // slot's dictionary. rand 0-14 uses the weapon table, 15-39 the sub table, 40-69 the helm
        // table and 70-99 the armor table. grade, boxLevel and poolType are passed through
        // unchanged.
        string equipId = null;

        int Weaponrate = 15;
        int subRate = 25;
        int helmRate = 30;

        int rand = UnityEngine.Random.Range(0, 100);
        if (rand < Weaponrate)
        {
            equipId = GetRarityEquipId(equipWeaponDBList, grade, boxLevel, poolType);
        }
        else if (rand < (Weaponrate + subRate))
        {
            equipId = GetRarityEquipId(equipSubDBList, grade, boxLevel, poolType);
        }
        else if (rand < (Weaponrate + subRate + helmRate))
        {
            equipId = GetRarityEquipId(equipHelmDBList, grade, boxLevel, poolType);
        }
        else
        {
            equipId = GetRarityEquipId(equipArmorDBList, grade, boxLevel, poolType);
        }

        return equipId;
    }

    /// <summary>
    /// Collects candidates from dic and draws one weighted by Rarity. An entry qualifies only if
    /// its PairType is not negative, its Grade is below 5, equals grade and does not exceed
    /// boxLevel, and its EquipSetId passes the box rules below. totalProb sums the Rarity of the
    /// kept entries, so each entry's share is Rarity / totalProb.
    /// </summary>
    public string GetRarityEquipId(Dictionary<string, EquipDB> dic, int grade, int boxLevel, GameType.E_EquipPoolType poolType)
    {
        List<EquipDB> equipDBList = new List<EquipDB>();
        float totalProb = 0;
        foreach (KeyValuePair<string, EquipDB> item in dic)
        {
            EquipDB equipDB = item.Value;

            if (equipDB.PairType < 0)
                continue;

            if (equipDB.Grade >= 5)
                continue;

            // Box rules: levels 4 and 5 keep only Grade 4. Level 5 with BOX_DEVIL_LIMIT drops sets
            // 0_25 to 0_29 but keeps 0_30 and 0_31. Level 5 with any other pool drops 0_25 to 0_31
            // but keeps 0_24. Level 4 and all other levels drop 0_24 to 0_31.
            if (equipDB.Grade == grade && equipDB.Grade <= boxLevel)
            {
                if (boxLevel == 5)
                {
                    if (equipDB.Grade != 4)
                        continue;

                    if (poolType == GameType.E_EquipPoolType.BOX_DEVIL_LIMIT)
                    {
                        if ((equipDB.EquipSetId == "0_29"))
                            continue;

                        if ((
                         equipDB.EquipSetId == "0_25" ||
                         equipDB.EquipSetId == "0_26" ||
                         equipDB.EquipSetId == "0_27" ||
                         equipDB.EquipSetId == "0_28")
                        )
                            continue;
                    }
                    else
                    {
                        if ((
                         equipDB.EquipSetId == "0_29" ||
                         equipDB.EquipSetId == "0_30" ||
                         equipDB.EquipSetId == "0_31")
                        )
                            continue;
                        if ((
                         equipDB.EquipSetId == "0_25" ||
                         equipDB.EquipSetId == "0_26" ||
                         equipDB.EquipSetId == "0_27" ||
                         equipDB.EquipSetId == "0_28")
                        )
                            continue;
                    }
                      
                }
                else if (boxLevel == 4)
                {
                    if (equipDB.Grade != 4)
                        continue;

                    if (
                          equipDB.EquipSetId == "0_29" ||
                          equipDB.EquipSetId == "0_30" ||
                          equipDB.EquipSetId == "0_31")
                        continue;

                    if (
                         equipDB.EquipSetId == "0_24" ||
                         equipDB.EquipSetId == "0_25" ||
                         equipDB.EquipSetId == "0_26" ||
                         equipDB.EquipSetId == "0_27" ||
                         equipDB.EquipSetId == "0_28")
                        continue;
                }
                else
                {
                    if (
                        equipDB.EquipSetId == "0_29" ||
                        equipDB.EquipSetId == "0_30" ||
                        equipDB.EquipSetId == "0_31")
                        continue;

                    if (
                        equipDB.EquipSetId == "0_24" ||
                        equipDB.EquipSetId == "0_25" ||
                        equipDB.EquipSetId == "0_26" ||
                        equipDB.EquipSetId == "0_27" ||
                        equipDB.EquipSetId == "0_28")
                        continue;
                }
                    
                totalProb += equipDB.Rarity;
                equipDBList.Add(equipDB);
            }
        }

        // Random.Range with float arguments can return both 0 and 1. The loop builds a running sum
        // of shares and returns the first entry whose sum reaches rand. Example: rarities 1 and 3
        // give shares 0.25 and 0.75, so rand 0.2 returns the first entry and rand 0.6 the second.
        float rand = UnityEngine.Random.Range(0.0f, 1.0f);

        float rarityValue = 0;
        for (int i = 0; i < equipDBList.Count; i++)
        {
            rarityValue += equipDBList[i].Rarity / totalProb;
            if (rand <= rarityValue)
            {
                return equipDBList[i].EquipId;
            }
        }

        // Reached when rounding leaves the final running sum just under rand. It is also reached
        // when every candidate's Rarity is 0, because 0/0 is NaN and every comparison with NaN is
        // false. In both cases the first candidate is returned. If no entry qualified, the list is
        // empty and this index throws, so callers must ask for a grade and box level that match at
        // least one entry.
        return equipDBList[0].EquipId;
    }

    /// <summary>
    /// Rolls a base stat with both bounds inclusive; the +1 covers the exclusive int upper bound.
    /// Normally the result lies from min to max. With bTrans it lies from max up to max plus
    /// globalDBList[32] percent of max, truncated: max 100 with a value of 20 at that index gives
    /// 100 to 120.
    /// </summary>
    private int GetEquipInitValue(int min, int max, bool bTrans)
    {
        int initValue = 0;

        if (bTrans)
        {
            initValue = UnityEngine.Random.Range(max, max + (int)(max * (globalDBList[32] / 100.0f)) + 1);
        }
        else
        {
            initValue = UnityEngine.Random.Range(min, max + 1);
        }

        return initValue;
    }

    /// <summary>
    /// Creates a new item from its table entry, or logs a warning and returns null when equipId has
    /// no entry. An item whose grade casts to 0 is never rolled with bTrans. The ID prefix decides
    /// which base stat receives InitValue. W_ rolls attack. WS_ rolls attack if its table minimum
    /// is positive, otherwise defense if that minimum is positive, otherwise health. Any other
    /// prefix rolls defense.
    /// </summary>
    public EquipData MakeEquipData(string equipId, int level = 0, string equipOptionIndex = "11001", bool bTrans = false)
    {
        EquipDB db = GetEquipDB(equipId, GetEquipType(equipId));
        if (db == null)
        {
            Debug.LogWarning("장비 DB가 없습니다. equipId: " + equipId);
            return null;
        }

        GameType.E_GRADE grade = GetGrade(db);
        if ((int)grade == 0)
        {
            bTrans = false;
        }

        EquipData data = new EquipData();

        if (equipId.StartsWith("W_"))
        {
            data.InitValue = GetEquipInitValue(db.AttackPoint, db.AttackPointMax, bTrans);
            data.AttackPoint = data.InitValue;
        }
        else if (equipId.StartsWith("WS_"))
        {
            if (db.AttackPoint > 0)
            {
                data.InitValue = GetEquipInitValue(db.AttackPoint, db.AttackPointMax, bTrans);
                data.AttackPoint = data.InitValue;
            }
            else if (db.DefensePoint > 0)
            {
                data.InitValue = GetEquipInitValue(db.DefensePoint, db.DefensePointMax, bTrans);
                data.DefensePoint = data.InitValue;
            }
            else
            {
                data.InitValue = GetEquipInitValue(db.HealthPoint, db.HealthPointMax, bTrans);
                data.HealthPoint = data.InitValue;
            }
        }
        else
        {
            data.InitValue = GetEquipInitValue(db.DefensePoint, db.DefensePointMax, bTrans);
            data.DefensePoint = data.InitValue;
        }

        data.EquipId = db.EquipId;
        data.Level = level;
        data.Grade = db.Grade;
        data.Type = (GameType.E_EquipType)db.Type;
        data.PairType = db.PairType;
        
        data.AttackSpeed = db.AttackSpeed;
        data.AttackDelay = db.AttackDelay;

        data.EquipSetId = db.EquipSetId;
        data.EquipedIdx = -1;

        // MakeEquipOption runs before SetEquipLevelStat and receives the same bTrans used for the
        // base roll.
        MakeEquipOption(data, equipOptionIndex, bTrans);

        SetEquipLevelStat(data);

        return data;

    }

    /// <summary>
    /// Parses one set bonus line of the form key=value and adds the value into optionList at the
    /// index tied to that key. A null line is ignored, a line without '=' throws on temp[1], and an
    /// unmatched key adds nothing. Some keys parse the value as an integer and others as a float in
    /// the invariant culture, so 1.5 given to an int.Parse key throws. Totals only grow, so
    /// InitOption must clear them before bonuses are read again.
    /// </summary>
    public void MakeEquipSetOption(string data)
    {
        if (data == null)
        {
            return;
        }

        string[] temp = data.Split("=".ToCharArray());
        string key = temp[0].Trim();
        string value = temp[1].Trim();
        if (key == "공격력증가")
        {
            optionList[0] += int.Parse(value);
        }
        else if (key == "치명확률증가")
        {
            optionList[1] += int.Parse(value);
        }
        else if (key == "공격속도증가")
        {
            optionList[2] += int.Parse(value);
        }
        else if (key == "치명타피해증가")
        {
            optionList[3] += float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (key == "스킬피해량증가")
        {
            optionList[4] += float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (key == "스킬쿨타임감소")
        {
            optionList[5] += float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (key == "방어력증가")
        {
            optionList[6] += float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (key == "생명력증가")
        {
            optionList[7] += float.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (key == "회피율증가")
        {
            optionList[8] += int.Parse(value);
        }
        else if (key == "경험치획득량증가")
        {
            optionList[9] += int.Parse(value);
        }
        else if (key == "골드드랍량증가")
        {
            optionList[10] += int.Parse(value);
        }
        else if (key == "전설상자드랍확률증가")
        {
            optionList[11] += int.Parse(value);
        }
        else if (key == "고블린등장확률증가")
        {
            optionList[12] += int.Parse(value);
        }
        else if (key == "동료공격력증가")
        {
            optionList[13] += int.Parse(value);
        }
        else if (key == "동료방어력증가")
        {
            optionList[14] += int.Parse(value);
        }
        else if (key == "동료생명력증가")
        {
            optionList[15] += int.Parse(value);
        }
        else if (key == "대쉬거리증가")
        {
            optionList[16] += int.Parse(value);
        }
        else if (key == "치유의물약효과증가")
        {
            optionList[17] += int.Parse(value);
        }
        else if (key == "정예및보스피해증가")
        {
            optionList[18] += int.Parse(value);
        }
        else if (key == "동료진화")
        {
            // For this key, index 19 counts occurrences instead of adding a parsed number, and the
            // value text is kept as written in friendEvolutionList.
            optionList[19]++;
            friendEvolutionList.Add(value);
        }
        else if (key == "공격시간감소")
        {
            optionList[20] += int.Parse(value);
        }
    }

    /// <summary>
    /// Rolls how many options an item gets, from the OptionNumDB row at the item's type value and
    /// the grade minus 1 column of the trans or normal min and max arrays. Both ends are inclusive,
    /// so NormalMin 1 and NormalMax 3 give 1, 2 or 3.
    /// </summary>
    private int GetOptionNum(EquipData data, bool bTrans)
    {
        int optionNum = 0;
        OptionNumDB db = optionNumDBList[(int)data.Type];
        
        if (bTrans)
        {
            optionNum = UnityEngine.Random.Range(db.TransMin[data.Grade - 1], db.TransMax[data.Grade - 1] + 1);
        }
        else
        {
            optionNum = UnityEngine.Random.Range(db.NormalMin[data.Grade - 1], db.NormalMax[data.Grade - 1] + 1);
        }
        return optionNum;
    }

    public List<EquipData> newEquipItemList = new List<EquipData>();
    public List<FriendData> newFriendItemList = new List<FriendData>();
    public List<AvatarData> newAvatarItemList = new List<AvatarData>();

    /// <summary>
    /// CheckUnlockFriendSlot and CheckUnlockDungeonSlot only append here, adding one label per
    /// threshold crossed.
    /// </summary>
    public List<string> unlockFriendSlotList = new List<string>();
    public List<string> unlockDungeonSlotList = new List<string>();

    public bool isSinglePop { get; set; }

    public bool isTutor { get; set; }

    public bool newEquipNoti { get; set; }

    public bool newFriendNoti { get; set; }


    //list
    public List<float> globalDBList = new List<float>();
    public List<HeroLevelDB> heroLevelDBList = new List<HeroLevelDB>();
    public Dictionary<string, FriendDB> unitFriendDBList = new Dictionary<string, FriendDB>();
    public Dictionary<string, MonDB> unitMonDBList = new Dictionary<string, MonDB>();
    public List<StageAbilityDB> stageAbilityDBList = new List<StageAbilityDB>();
    public List<StageEntryDB> stageEntryDBList = new List<StageEntryDB>();
    public List<StageWeightDB> stageWeightDBList = new List<StageWeightDB>();

    /// <summary>
    /// CheckUnlockDungeonSlot walks this list in order, so the entry order sets the order of the
    /// dungeon unlock labels.
    /// </summary>
    public List<TierDB> challengeTierDBList = new List<TierDB>();
    public Dictionary<string, StageEntryDB> challengeEntryDBList = new Dictionary<string, StageEntryDB>();

    public List<StageEntryDB> anotherWorldEntryDBList = new List<StageEntryDB>();
    public List<AnotherWorldCostDB> anotherWorldCostDBList = new List<AnotherWorldCostDB>();

    public List<StageEntryDB> goblinStageEntryDBList = new List<StageEntryDB>();

    public List<WaveEntryDB> waveEntryDBList = new List<WaveEntryDB>();
    public List<WaveTypeDB> waveTypeDBList = new List<WaveTypeDB>();
    public List<MonEntryDB> monEntryDBList = new List<MonEntryDB>();
    public List<MonEntryDB> monExtraEntryDBList = new List<MonEntryDB>();

	// 장비는 각 부위별 장비 DB와 세트당 옵션을 저장
	public Dictionary<string, EquipDB> equipWeaponDBList = new Dictionary<string, EquipDB>();
	/// <summary>
	/// The weapon, sub, helm and armor dictionaries here are the four pools GetRandomEquipId
	/// chooses between.
	/// </summary>
	public Dictionary<string, EquipDB> equipSubDBList = new Dictionary<string, EquipDB>();
	public Dictionary<string, EquipDB> equipHelmDBList = new Dictionary<string, EquipDB>();
	public Dictionary<string, EquipDB> equipArmorDBList = new Dictionary<string, EquipDB>();
	public Dictionary<string, EquipSetDB> equipSetDBList = new Dictionary<string, EquipSetDB>();

	/// <summary>
	/// GetOptionNum indexes this list by the item's E_EquipType value, so its entries must follow
	/// the enum order.
	/// </summary>
	private List<OptionNumDB> optionNumDBList = new List<OptionNumDB>();
	private Dictionary<string, EquipOptionDB> weaponOptionDBList = new Dictionary<string, EquipOptionDB>();
	private Dictionary<string, EquipOptionDB> subOptionDBList = new Dictionary<string, EquipOptionDB>();
	private Dictionary<string, EquipOptionDB> helmOptionDBList = new Dictionary<string, EquipOptionDB>();
	private Dictionary<string, EquipOptionDB> armorOptionDBList = new Dictionary<string, EquipOptionDB>();
	
	// 강화 추가 옵션 DB
	private List<EnhanceAddOptionDB> enhanceAddOptionDBList = new List<EnhanceAddOptionDB>();
	
	// 장비 옵션 DB
	public Dictionary<string, OptionDescDB> optionDescDBList = new Dictionary<string, OptionDescDB>();
	
	// 장비강화 DB
	public List<EquipEnhanceDB> equipEnhanceDBList = new List<EquipEnhanceDB>();
	public List<EquipEnhanceCostDB> equipEnhanceCostDBList = new List<EquipEnhanceCostDB>();
	
	public List<FriendEnhanceDB> friendEnhanceDBList = new List<FriendEnhanceDB>();
	
	public Dictionary<string, PubDB> pubDBList = new Dictionary<string, PubDB>();
	
	public List<MonDropDB> monDropDBList = new List<MonDropDB>();
	
	public List<BoxRewardDB> boxRewardDBList = new List<BoxRewardDB>();

    public List<ShopDB> shopDBList = new List<ShopDB>();
    public List<NewShopDB> newShopDBList = new List<NewShopDB>();

	public Dictionary<int, GameSpeedDB> gameSpeedDBList = new Dictionary<int, GameSpeedDB>();
	
	public List<MagicKeyDB> magicKeyDBList = new List<MagicKeyDB>();
	
	public List<ArtifactDB> artifactDBList = new List<ArtifactDB>();
	
	public List<RebirthDB> rebirthDBList = new List<RebirthDB>();
	
	public List<MagicDB> magicDBList = new List<MagicDB>();
	
	public List<MaterialDB> materialDBList = new List<MaterialDB>();

	 public List<BoxLockDB> boxLockDBList = new List<BoxLockDB>();
	
	public List<RandomBoxDB> randomboxDBList = new List<RandomBoxDB>();

	public Dictionary<string, AvatarDB> avatarWeaponDBList = new Dictionary<string, AvatarDB>();
	public Dictionary<string, AvatarDB> avatarSubDBList = new Dictionary<string, AvatarDB>();
	public Dictionary<string, AvatarDB> avatarHelmDBList = new Dictionary<string, AvatarDB>();
	public Dictionary<string, AvatarDB> avatarArmorDBList = new Dictionary<string, AvatarDB>();

	private List<EquipOptionDB> avatarWeaponOptionDBList = new List<EquipOptionDB>();
	private List<EquipOptionDB> avatarSubOptionDBList = new List<EquipOptionDB>();
	private List<EquipOptionDB> avatarHelmOptionDBList = new List<EquipOptionDB>();
	private List<EquipOptionDB> avatarArmorOptionDBList = new List<EquipOptionDB>();



	public List<AvatarShopDB> avatarShopDBList = new List<AvatarShopDB>();

    public List<New_StageDropDB> newStageDropDBList = new List<New_StageDropDB>();

    public List<New_DungeonDropDB> newDungeonDropDBList = new List<New_DungeonDropDB>();

    public List<New_RewardDB> newRewardDBList = new List<New_RewardDB>();

    public Dictionary<int, New_BossDungeonDropDB> newBossDungeonDropDBDic = new Dictionary<int, New_BossDungeonDropDB>();

    public Dictionary<string, BoxInfoDB> boxInfoDBDic = new Dictionary<string, BoxInfoDB>();

    public List<GoldGoblinDB> goldGoblinDBList = new List<GoldGoblinDB>();

    public Dictionary<string, LanguageUIDB> languageDBList = new Dictionary<string, LanguageUIDB>();

	public Dictionary<string, LanguageUIDB> languageUITextDBList = new Dictionary<string, LanguageUIDB>();

    public List<LoadingTextDB> loadingTextDBList = new List<LoadingTextDB>();
    
    public Dictionary<string, GlobalTextDB> globalTextDBList = new Dictionary<string, GlobalTextDB>();

    public Dictionary<string, SpeechEntryDB> speechEntryDBList = new Dictionary<string, SpeechEntryDB>();
    
    public List<SpeechDB> speechDBList = new List<SpeechDB>();

    public Dictionary<string, SpeechEntryDB> mainSpeechEntryDBList = new Dictionary<string, SpeechEntryDB>();
    
    public List<SpeechDB> mainSpeechDBList = new List<SpeechDB>();

    public List<HeroDialogDB> heroDialogDBList = new List<HeroDialogDB>();

    public Dictionary<string, UnitDialogDB> friendDialogDBList = new Dictionary<string, UnitDialogDB>();

    public Dictionary<string, UnitDialogDB> bossDialogDBList = new Dictionary<string, UnitDialogDB>();

    public Dictionary<string, UnitDialogDB> eliteDialogDBList = new Dictionary<string, UnitDialogDB>();
}
