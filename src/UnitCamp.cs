/*
 * Spawns and manages the player's side in a battle: a hero and up to four friends taken from the
 * current party slot. At setup it snapshots base combat stats into orgHeroData and
 * orgFriendDataList, indexed by party position. SetStatUp and SetSpeedUp add percentages of those
 * snapshots, and the Restore methods write the snapshots back. PlayGame creates units on its first
 * call. Later calls reset health, respawn friends that UnitDead recorded as dead, and move
 * everyone back to the start position.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UnitCamp : BaseCamp
{
    public HeroUnit cHero;
    public Vector2 pos_hero;
    /// <summary>
    /// Live friend units. UnitDead removes entries, so list indices do not match party positions;
    /// use each unit's partyIndex for orgFriendDataList.
    /// </summary>
    List<FriendUnit> friendUnitList = new List<FriendUnit>();
    /// <summary>
    /// Party positions of friends that died since the last start. ResetFriends recreates each one
    /// and then empties the list.
    /// </summary>
    List<int> deadFriendPartyIdxList = new List<int>();
    /// <summary>
    /// Potion heal percentage of max health. It stays 0 if tables were not loaded when InitData
    /// ran.
    /// </summary>
    int hpRate = 0;
    /// <summary>
    /// Compared against elapsedLimitTime, and set only when PlayGame runs in dungeon mode.
    /// </summary>
    int limitTime;
    /// <summary>
    /// Set after the first PlayGame, so later calls reset units instead of creating them.
    /// </summary>
    bool isPlayGame = false;

    public UnitData orgHeroData { get; set; }
    public UnitData[] orgFriendDataList { get; set; }

    public float speedUpMoveSpeed { get; set; }
    public bool isSpeedUp { get; set; }
    public bool isStatUp { get; set; }
    public float elapsedLimitTime { get; set; }

    void Awake()
    {
        campType = GameType.E_CampType.UNIT;

        InitData();
    }

    /// <summary>
    /// Runs from Awake, so the snapshots reflect pd.heroData and the party slot at the time this
    /// camp is created. SetOriginHeroStat and AddFriend update them later.
    /// </summary>
    void InitData()
    {
        elapsedLimitTime = 0.0f;

        if(gd.isLoaded)
        {
            // If globalDBList[12] is 30 and the POTION_RATE lookup returns 10, hpRate is 40.
            hpRate = (int)gd.globalDBList[12];
            hpRate += (int)gd.GetOptionValue(hpRate, GameType.E_EquipOption.POTION_RATE);
        }

        orgHeroData = new UnitData();
        SetOriginHeroStat(pd.heroData);

        // One entry per party position, created even for empty positions, so indexing by
        // partyIndex stays in range.
        orgFriendDataList = new UnitData[4];
        for(int i = 0; i < 4; i++)
        {
            orgFriendDataList[i] = new UnitData();
        }
        SetOriginFriendsStat();
    }

    public void OpenFriendDialog()
    {
        Invoke("CoFriendDialog", 1.5f);
    }

    void CoFriendDialog()
    {
        if(friendUnitList.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so idx is always a valid index.
            int idx = UnityEngine.Random.Range(0, friendUnitList.Count);
            friendUnitList[idx].OpenDialog();
        }
    }

    public List<FriendUnit> GetFriendList()
    {
        return friendUnitList;
    }

    /// <summary>
    /// Copies only the five stats the buffs change. A null argument keeps the previous snapshot.
    /// </summary>
    public void SetOriginHeroStat(UnitData data)
    {
        if(data != null)
        {
            orgHeroData.AttackPoint = data.AttackPoint;
            orgHeroData.DefensePoint = data.DefensePoint;
            orgHeroData.AttackSpeed = data.AttackSpeed;
            orgHeroData.AttackDelay = data.AttackDelay;
            orgHeroData.MoveSpeed = data.MoveSpeed;
        }
    }

    void SetOriginFriendsStat()
    {
        for(int i = 0; i < 4; i++)
        {
            FriendData data = pd.friendPartySlot[pd.curFriendSlotIdx, i];
            if(data != null)
            {
                orgFriendDataList[i].AttackPoint = data.AttackPoint;
                orgFriendDataList[i].DefensePoint = data.DefensePoint;
                orgFriendDataList[i].AttackDelay = data.AttackDelay;
                orgFriendDataList[i].MoveSpeed = data.MoveSpeed;
            }
        }
    }

    public override void PlayGame()
    {
        if(!isPlayGame)
        {
            CreatePlayer();
            CreateFriends();
            isPlayGame = true;
        }
        else
        {
            // Later rounds reuse existing units: ResetHero creates the hero only if it is missing,
            // and ResetFriends respawns only dead friends.
            ResetHero();
            ResetFriends();
            ResetToStartPos();
        }

        gm.cHero = cHero;
        if(cHero != null)
            gm.SetCamUnit(cHero.transform);
        gm.um.CalcHpGage();
        gm.um.CalcExpGage();

        speedUpMoveSpeed = 0.0f;

        // Invoke looks the method up by name, so the string must stay in step with CoOpenDialog.
        Invoke("CoOpenDialog", 3.0f);

        if(gd.stageMode == GameType.E_StageMode.DUNGEON)
        {
            // Other modes keep whatever limitTime held before.
            limitTime = gd.GetChallengeTime();
        }
    }

    void ResetToStartPos()
    {
        cHero.transform.position = pos_hero;
        Vector3 pos = cHero.transform.localPosition;
        // z copies y, the same placement CreatePlayer and SetFriendPosition use.
        pos.z = pos.y;
        cHero.transform.localPosition = pos;

        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            SetFriendPosition(cFriend, cFriend.partyIndex);
        }
    }

    public void CalcStageTime()
    {
        // Each call adds 0.1, so a limit of 60 is reached on the 600th call.
        elapsedLimitTime += 0.1f;
        if(elapsedLimitTime >= limitTime)
        {
            if(gm.monCamp.IsClear())    //보스가 죽었을 때는 타임아웃을 처리하지 않는다.
                return;
            // On timeout the hero is defeated and the timer restarts from zero.
            cHero.Defeat();
            elapsedLimitTime = 0.0f;
        }
        else
        {
            gm.um.SetStageTime(elapsedLimitTime, limitTime);
        }
    }

    void CoOpenDialog()
    {
        if(cHero != null)
            cHero.OpenDialog();
    }

    public void Revive()
    {
        gd.isDefeat = false;
        gm.um.ResetSkill();
        gm.um.ResetMagic();

        // InitHeroData writes the snapshot and full health into pd.heroData, which after
        // CreatePlayer is the same object as cHero.unitData. Any buff values on the hero are
        // overwritten.
        InitHeroData();

        if(cHero != null)
        {
            cHero.isDead = false;
            gm.SetCamUnit(cHero.transform);
        }
        gm.um.CalcHpGage();
    }

    public override void StopGame()
    {
        
    }

    public void StopUnit()
    {
        if(cHero != null)
        {
            // unable stays set until ResetHero or ResetFriends clears it on the next PlayGame.
            cHero.unable = true;
            cHero.AniPlay(cHero.clip_name_idle);
        }
        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            cFriend.unable = true;
            cFriend.AniPlay(cFriend.clip_name_idle);
        }
    }

    public void SetHpUp()
    {
        // With MaxHealthPoint 1000 and hpRate 40 this is 1000 * 40 / 100 = 400, plus the
        // POTION_ADD option value.
        int hp = (int)(cHero.unitData.MaxHealthPoint * hpRate / 100) + (int)gd.GetOptionValue(hpRate, GameType.E_EquipOption.POTION_ADD);
        cHero.SetHealthPoint(hp);

        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            if(cFriend != null)
            {
                hp = (int)(cFriend.unitData.MaxHealthPoint * hpRate / 100) + (int)gd.GetOptionValue(hpRate, GameType.E_EquipOption.POTION_ADD);
                cFriend.SetHealthPoint(hp);
            }
        }
    }

    public void SetHpAuto()
    {
        int hp = (int)(cHero.unitData.MaxHealthPoint * hpRate / 100) + (int)gd.GetOptionValue(hpRate, GameType.E_EquipOption.POTION_ADD);
        // Same amount as SetHpUp, but added to current health and capped: at 900 of 1000, a heal
        // of 400 leaves 1000.
        cHero.unitData.HealthPoint += hp;
        if(cHero.unitData.HealthPoint > cHero.unitData.MaxHealthPoint)
            cHero.unitData.HealthPoint = cHero.unitData.MaxHealthPoint;
        
        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            if(cFriend != null)
            {
                hp = (int)(cFriend.unitData.MaxHealthPoint * hpRate / 100) + (int)gd.GetOptionValue(hpRate, GameType.E_EquipOption.POTION_ADD);
                cFriend.unitData.HealthPoint += hp;
                if(cFriend.unitData.HealthPoint > cFriend.unitData.MaxHealthPoint)
                    cFriend.unitData.HealthPoint = cFriend.unitData.MaxHealthPoint;
            }
        }
    }

    /// <summary>
    /// True only when the hero and every friend still listed are at exactly maximum health. Dead
    /// friends are no longer listed, so they are not checked.
    /// </summary>
    public bool IsFullHp()
    {
        if(cHero.unitData.HealthPoint != cHero.unitData.MaxHealthPoint)
            return false;

        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            if(cFriend != null)
            {
                if(cFriend.unitData.HealthPoint != cFriend.unitData.MaxHealthPoint)
                    return false;
            }
        }

        return true;
    }

    public void SetStatUp()
    {
        // Entry 1 gives the attack percentage in Param1 and the defense percentage in Param2. Both
        // apply to the snapshot, not the current value, so base attack 200 with Param1 50 adds
        // 100.
        ArtifactDB artifactDB = gd.artifactDBList[1];
        if(artifactDB != null)
        {
            cHero.unitData.AttackPoint += (int)(orgHeroData.AttackPoint * artifactDB.Param1 / 100.0f);
            cHero.unitData.DefensePoint += orgHeroData.DefensePoint * artifactDB.Param2 / 100;
            // The hero scales to globalDBList[54], while friends below scale to a fixed 1.5.
            cHero.transform.DOScale(gd.globalDBList[54], 0.2f);

            for(int i = 0; i < friendUnitList.Count; i++)
            {
                FriendUnit cFriend = friendUnitList[i];
                if(cFriend != null)
                {
                    int idx = cFriend.partyIndex;
                    cFriend.unitData.AttackPoint += (int)(orgFriendDataList[idx].AttackPoint * artifactDB.Param1 / 100.0f);
                    cFriend.unitData.DefensePoint += orgFriendDataList[idx].DefensePoint * artifactDB.Param2 / 100;
                    cFriend.transform.DOScale(1.5f, 0.5f);
                }
            }
        }

        isStatUp = true;
    }

    public void RestoreStatUp()
    {
        isStatUp = false;
        
        // Writes the snapshots back rather than subtracting the bonus, so any other change to
        // attack or defense made since is reset too.
        cHero.unitData.AttackPoint = orgHeroData.AttackPoint;
        cHero.unitData.DefensePoint = orgHeroData.DefensePoint;
        cHero.transform.DOScale(1.0f, 0.5f);

        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            if(cFriend != null)
            {
                int idx = cFriend.partyIndex;
                cFriend.unitData.AttackPoint = orgFriendDataList[idx].AttackPoint;
                cFriend.unitData.DefensePoint = orgFriendDataList[idx].DefensePoint;
                cFriend.transform.DOScale(1.0f, 0.5f);
            }
        }
    }

    public void SetSpeedUp()
    {
        ArtifactDB artifactDB = gd.artifactDBList[0];

        cHero.unitData.AttackSpeed += orgHeroData.AttackSpeed * artifactDB.Param1 / 100.0f; 
        cHero.SetAniAttackSpeed();
        // Delay is divided by 1 + Param1/100: a delay of 1.0 with Param1 50 becomes about 0.667.
        cHero.unitData.AttackDelay = cHero.unitData.AttackDelay / (artifactDB.Param1 / 100.0f + 1.0f);
        // Adds Param2 percent of the base speed: base 2 with Param2 25 gives 2.5. The result is
        // also kept in speedUpMoveSpeed.
        speedUpMoveSpeed = cHero.unitData.MoveSpeed + orgHeroData.MoveSpeed * artifactDB.Param2 / 100.0f;
        cHero.unitData.MoveSpeed = speedUpMoveSpeed;

        // The speed-up visual is shown only outside alone mode, but the stat changes apply in
        // both.
        if(cHero.cSpeedUp != null && pd.isAloneMode == false)
        {
            cHero.cSpeedUp.gameObject.SetActive(true);
        }

        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            if(cFriend != null)
            {
                int idx = cFriend.partyIndex;
                cFriend.unitData.AttackDelay = cFriend.unitData.AttackDelay / (artifactDB.Param1 / 100.0f + 1.0f);
                cFriend.unitData.MoveSpeed += orgFriendDataList[idx].MoveSpeed * artifactDB.Param2 / 100.0f;

                if(cFriend.cSpeedUp != null && pd.isAloneMode == false)
                {
                    cFriend.cSpeedUp.gameObject.SetActive(true);
                }
            }
        }

        isSpeedUp = true;
    }

    public void RestoreSpeedUp()
    {
        isSpeedUp = false;
        speedUpMoveSpeed = 0.0f;

        cHero.unitData.AttackSpeed = orgHeroData.AttackSpeed;
        cHero.SetAniAttackSpeed();
        cHero.unitData.AttackDelay = orgHeroData.AttackDelay;
        cHero.unitData.MoveSpeed = orgHeroData.MoveSpeed;

        // The visual is turned off whatever the mode, so this also covers alone mode.
        if(cHero.cSpeedUp != null)
        {
            cHero.cSpeedUp.gameObject.SetActive(false);
        }

        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            if(cFriend != null)
            {
                int idx = cFriend.partyIndex;
                cFriend.unitData.AttackDelay = orgFriendDataList[idx].AttackDelay;
                cFriend.unitData.MoveSpeed = orgFriendDataList[idx].MoveSpeed;

                if(cFriend.cSpeedUp != null)
                {
                    cFriend.cSpeedUp.gameObject.SetActive(false);
                }
            }
        }
    }

    public void CreatePlayer()
    {
        if(pd.heroData != null)
        {
            // Loads the hero prefab by UnitId and places it at pos_hero with z equal to y.
            GameObject obj = CreateUnit(pd.heroData.UnitId, GameType.E_UnitType.HERO);
            obj.transform.localPosition = new Vector3(pos_hero.x, pos_hero.y, pos_hero.y);
            cHero = (HeroUnit)obj.GetComponent<HeroUnit>();

            InitHeroData();
            // Assigns pd.heroData itself, so the hero and pd share one data object.
            cHero.unitData = pd.heroData;
        }
    }

    public void InitHeroData()
    {
        pd.heroData.AttackPoint = orgHeroData.AttackPoint;
        pd.heroData.DefensePoint = orgHeroData.DefensePoint;
        pd.heroData.AttackSpeed = orgHeroData.AttackSpeed;
        pd.heroData.AttackDelay = orgHeroData.AttackDelay;
        pd.heroData.MoveSpeed = orgHeroData.MoveSpeed;
        pd.heroData.HealthPoint = pd.heroData.MaxHealthPoint;
    }

    void ResetHero()
    {
        if(cHero != null)
        {
            cHero.unable = false;
            cHero.isDead = false;
            cHero.unitData.HealthPoint = cHero.unitData.MaxHealthPoint;
        }
        else
        {
            CreatePlayer();
        }
    }

    public void CreateFriends()
    {
        // Rebuilds both lists from scratch over all four party positions. CreateFriend skips
        // positions that are empty.
        friendUnitList.Clear();
        deadFriendPartyIdxList.Clear();
        for(int i = 0; i < 4; i++)
        {
            CreateFriend(i);
        }
    }

    void CreateFriend(int idx)
    {
        FriendData data = pd.friendPartySlot[pd.curFriendSlotIdx, idx];
        if(data != null)
        {
            GameObject obj;
            if(IsEvolutionFriend(data.UnitId) == true)
            {
                EquipData equipData = pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.WEAPON];
                string level = "";
                // Evolved friends pick a prefab by the equipped weapon's grade: grade 5 loads
                // UnitId + "_Evo_6", any other grade loads UnitId + "_Evo".
                if(equipData.Grade == 5)
                    level = "_Evo_6";  
                else
                    level = "_Evo";
                obj = CreateUnit(data.UnitId + level, GameType.E_UnitType.FRIEND);
            }
            else
            {
                obj = CreateUnit(data.UnitId, GameType.E_UnitType.FRIEND);
            }
            FriendUnit cFriend = obj.GetComponent<FriendUnit>();
            cFriend.partyIndex = idx;
            // Each unit gets its own FriendData with equipment options applied, so buffs on the
            // unit never change the party slot's data.
            cFriend.unitData = MakeFriendData(data);
            SetFriendPosition(cFriend, idx);
            friendUnitList.Add(cFriend);
        }
    }

    void ResetFriends()
    {
        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            cFriend.unable = false;
            cFriend.unitData.HealthPoint = cFriend.unitData.MaxHealthPoint;
        }

        // Survivors were healed above; each dead party position now gets a newly created unit.
        for(int i = 0; i < deadFriendPartyIdxList.Count; i++)
        {
            int idx = deadFriendPartyIdxList[i];
            CreateFriend(idx);
        }
        deadFriendPartyIdxList.Clear();
    }

    bool IsEvolutionFriend(string uid)
    {
        if(gd.friendEvolutionList.Contains(uid) == true)
            return true;

        return false;
    }

    public void AddFriend(FriendData data)
    {
        // Fills the highest empty party position, from 3 down to 0, and stops after one. If all
        // four are taken, nothing happens.
        for(int i = 3; i >= 0; --i)
        {
            UnitData unitData = pd.friendPartySlot[pd.curFriendSlotIdx, i];
            if(unitData == null)
            {
                GameObject obj = CreateUnit(data.UnitId, GameType.E_UnitType.FRIEND);
                FriendUnit cFriend = obj.GetComponent<FriendUnit>();
                cFriend.partyIndex = i;
                cFriend.unitData = MakeFriendData(data);
                SetFriendPosition(cFriend, i);
                friendUnitList.Add(cFriend);

                // The new friend is also written into the party slot, saved, and snapshotted so
                // later buffs and restores use its stats.
                data.EquipedIdx = pd.curFriendSlotIdx;
                data.SlotIdx = i;
                pd.friendPartySlot[pd.curFriendSlotIdx, i] = data;
                pd.AddFriendItem(data);
                pd.SaveFriendItem();

                orgFriendDataList[i].AttackPoint = data.AttackPoint;
                orgFriendDataList[i].DefensePoint = data.DefensePoint;
                orgFriendDataList[i].AttackDelay = data.AttackDelay;
                orgFriendDataList[i].MoveSpeed = data.MoveSpeed;

                break;
            }
        }
    }

    /// <summary>
    /// Copies the snapshot for party position idx into data; null data is ignored.
    /// </summary>
    void InitFriendData(UnitData data, int idx)
    {
        if(data != null)
        {
            data.AttackPoint = orgFriendDataList[idx].AttackPoint;
            data.DefensePoint = orgFriendDataList[idx].DefensePoint;
            data.AttackDelay = orgFriendDataList[idx].AttackDelay;
            data.MoveSpeed = orgFriendDataList[idx].MoveSpeed;
        }
    }

    FriendData MakeFriendData(FriendData data)
    {
        FriendData cFriendData = new FriendData();
        cFriendData.UnitId = data.UnitId;

        // Health, attack and defense each add the matching equipment option computed from the base
        // value: base attack 100 with an option value of 20 gives 120. Max health equals the
        // boosted health, so a new friend starts full.
        cFriendData.HealthPoint = data.HealthPoint + (int)gd.GetOptionValue(data.HealthPoint, GameType.E_EquipOption.FRIEND_HEALTH_POINT);
        cFriendData.MaxHealthPoint = cFriendData.HealthPoint;
        cFriendData.AttackPoint = data.AttackPoint + (int)gd.GetOptionValue(data.AttackPoint, GameType.E_EquipOption.FRIEND_ATTACK_POINT);
        cFriendData.DefensePoint = data.DefensePoint + (int)gd.GetOptionValue(data.DefensePoint, GameType.E_EquipOption.FRIEND_DEFENSE_POINT);
        cFriendData.PiercePoint = data.PiercePoint;
        cFriendData.MoveSpeed = data.MoveSpeed;
        cFriendData.AttackDelay = data.AttackDelay;
        cFriendData.CriticalRate = data.CriticalRate;
        cFriendData.CriticalPoint = data.CriticalPoint;
        cFriendData.AvoidRate = data.AvoidRate;

        cFriendData.Level = data.Level;
        cFriendData.Grade = data.Grade;
        cFriendData.Rank = data.Rank;
        cFriendData.PubId = data.PubId;

        return cFriendData;
    }

    void SetFriendPosition(FriendUnit cFriend, int idx)
    {
        Vector3 pos = Vector3.zero;
        pos.x = UnityEngine.Random.Range(-1.5f, 0.0f);
        pos.y = UnityEngine.Random.Range(-0.3f, 0.0f);
        pos.z = pos.y;
        // Places the friend at a random spot up to 1.5 left of the hero in x and up to 0.3 below
        // zero in y, with z copying y. cHero must already exist, which is why PlayGame creates the
        // player before the friends.
        cFriend.transform.localPosition = new Vector3(cHero.transform.position.x + pos.x, pos.y, pos.z);
    }

    public override UnitData MakeUnitData(BaseUnit cUnit)
    {
        // Changes the unit's own unitData in place and returns that same object. Stats are reset
        // to the friend table row at level 1 with full health.
        UnitData unitData = cUnit.unitData;
        FriendDB friendDB = gd.GetUnitFriendDB(unitData.UnitId);

        unitData.Name = gd.ChangeLanguage(friendDB.Name, false);
        unitData.Level = 1;  
        unitData.Grade = friendDB.Grade;    
        unitData.HealthPoint = friendDB.HealthPoint;
        unitData.MaxHealthPoint = unitData.HealthPoint;
        unitData.AttackPoint = friendDB.AttackPoint;  
        unitData.PiercePoint = friendDB.PiercePoint;
        unitData.DefensePoint = friendDB.DefensePoint;
        unitData.MoveSpeed = friendDB.MoveSpeed;
        unitData.AttackDelay = friendDB.AttackDelay;      
        unitData.CriticalRate = friendDB.CriticalRate;    
        unitData.AvoidRate = friendDB.AvoidRate;

        // prevHealthPoint starts at max health.
        cUnit.prevHealthPoint = unitData.MaxHealthPoint;

        return unitData;
    }

    public void PlayIdle()
    {
        cHero.AniPlay(cHero.clip_name_idle);
        for(int i = 0; i < friendUnitList.Count; i++)
        {
            FriendUnit cFriend = friendUnitList[i];
            cFriend.AniPlay(cFriend.clip_name_idle);
        }
    }

    public override GameObject CreateUnit(string uid, GameType.E_UnitType type)
    {
        GameObject obj = null;
        BaseUnit cUnit = null;
        if(type == GameType.E_UnitType.HERO)
        {
            // The prefab path is Prefabs/Unit/Hero/<uid>/<uid>, and friends use the Friend folder
            // with the same layout.
            obj = Instantiate(Resources.Load("Prefabs/Unit/Hero/" + uid + "/" + uid)) as GameObject;
        }
        else
        {
            obj = Instantiate(Resources.Load("Prefabs/Unit/Friend/" + uid + "/" + uid)) as GameObject;
        }
        obj.transform.parent = gm.unitLayer.transform;
        obj.layer = LayerMask.NameToLayer("UnitLayer");
        cUnit = (BaseUnit)obj.GetComponent<BaseUnit>();
        // Every spawned unit points back to this camp, targets MonsterLayer, and faces direction
        // 1.
        cUnit.camp = (BaseCamp)gameObject.GetComponent<BaseCamp>();
        cUnit.gm = gm;
        cUnit.targetLayer = LayerMask.GetMask("MonsterLayer");
        cUnit.direction = 1;
        cUnit.unitType = type;
        cUnit.isDead = false;

        return obj;
    }

    public bool IsHeroDie()
    {
        // False when no hero has been created.
        if(cHero != null)
            return cHero.isDead;

        return false;
    }

    public override void UnitDead(GameObject unit)
    {
        // Only friends are tracked. A dead friend's party position is kept for respawn, and
        // removing it from friendUnitList takes it out of healing, buffs and dialog picks.
        FriendUnit cFriend = unit.GetComponent<FriendUnit>();
        if(cFriend != null)
        {
            deadFriendPartyIdxList.Add(cFriend.partyIndex);
            friendUnitList.Remove(cFriend);
        }
    }
}
