using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PersistData
{
	#region 싱글턴
	private bool mLoaded;
	private float mGlobalVolume = 1f;
	public float bgmVolume
	{
		get
		{
			// The value is read lazily from PlayerPrefs on first access and cached after that.
			if (!mLoaded)
			{
				mLoaded = true;
				mGlobalVolume = PlayerPrefs.GetFloat("BGM", 1f);
			}
			return mGlobalVolume;
		}

		set
		{
			if (mGlobalVolume != value)
			{
				// When the battery is low, the change is dropped entirely, in memory as well as on
				// disk.
				if (IsLackBattery())
					return;
				mLoaded = true;
				mGlobalVolume = value;
				PlayerPrefs.SetFloat("BGM", value);
				PlayerPrefs.Save();
			}
		}
	}

	public float sfxVolume = 1f;

	public int curEquipSlotIdx;
	public int curFriendSlotIdx;
	public bool isAloneMode;
	private static Dictionary<string, int> dm;
	public EquipData[,] equipedSlot = new EquipData[3, 4];
	public AvatarData[,] equipedAvatarSlot = new AvatarData[3, 4];
	public FriendData[,] friendPartySlot = new FriendData[3, 4];
	public int curStageNo = 1;
	public List<EquipData> equipItemList = new List<EquipData>();
	public Dictionary<string, CollectEquiptData> collectEquipDataList = new Dictionary<string, CollectEquiptData>();
	public int openEquipInvenNum = 100;
	public FriendData[] pubFriends = new FriendData[4];
	public List<FriendData> friendItemList = new List<FriendData>();
	public List<BoxData> obtainedBoxList = new List<BoxData>();
	public int openBoxInvenNum = 6;
	public float[] buffTime = new float[9];
	public Dictionary<string, bool> speechClearList = new Dictionary<string, bool>();
	public Dictionary<string, int> collectFriendDataList = new Dictionary<string, int>();
	public Dictionary<string, AvatarData> avatarItemOwnDic = new Dictionary<string, AvatarData>();
	public List<AvatarData> avatarItemList = new List<AvatarData>();
	public List<MailBox> mailBoxList = new List<MailBox>();
	public Dictionary<string, int> dungeonDic = new Dictionary<string, int>();

	public int purchasePrice { get; set; }
	public int remainDaysOfMonth { get; set; }
	public bool isReceivedToday { get; set; }
	public int remainDaysOfMonth1 { get; set; }
	public bool isReceivedToday1 { get; set; }

	private PersistData()
	{
		Debug.Log("PersistData()");
	}

	private static PersistData instance = new PersistData();
	
	public static PersistData GetInstance()
	{
		return instance;
	}
	#endregion

	/// <summary>
	/// 버전에 따라 데이터 패치
	/// </summary>
	public void CheckVersion()
	{
		if (IsLackBattery())
			return;
		// 버전에 따라 데이터 패치
		if (PlayerPrefs.HasKey("version") == false)
		{
			string strPatchVersion = "1.0.0";
			Patch(strPatchVersion);
			PlayerPrefs.SetString("version", Application.version);
			PlayerPrefs.Save();
		}
		else
		{
			string prevVersion = PlayerPrefs.GetString("version");
			if (prevVersion != Application.version)
			{
				// The stored version is updated only when the patch reports success, so a failed
				// patch is retried on the next launch.
				bool bSuccess = Patch(prevVersion);
				if (bSuccess)
				{
					PlayerPrefs.SetString("version", Application.version);
					PlayerPrefs.Save();
				}
			}
		}
	}

	//숫자로 리턴(1.0.0 > 1000)
	public int NumVer(string ver)
	{
		string strVer = ver.Replace(".", string.Empty);
		if (strVer.Length == 3)
			strVer = strVer + "0";
		int retVer = int.Parse(strVer);
		return retVer;
	}

	public int minRebirthStage { get; set; }

	public string googleKeyFromUser { get; set; }

	public string googleId { get; set; }
	public string heroName { get; set; }
	public int intro { get; set; }

	public int maxStage { get; set; }
    public int timeAmpliLevel { get; set; }
    public int timeAmpliRemain { get; set; }
    public bool goblinHunter { get; set; }
	public bool autoPotion { get; set; }
	public int rebirthNum { get; set; }
    public int magicKey { get; set; }


    /// <summary>
    /// 버전업 시 구버전 데이터를 신버전 데이터로 패치
    /// </summary>
    /// <param name="version">구버전</param>
    /// <returns>패치 성공 여부</returns>
    private bool Patch(string version)
    {
        string strVer = version.Replace(".", string.Empty);
        if (strVer.Length == 3)
            strVer = strVer + "0";

        return true;
    }

	public int ticket { get; set; }
	public int gold { get; set; }
	public int stone { get; set; }
	public int key { get; set; }
	public int potion { get; set; }
	public int soul { get; set; }

	public long killNum { get; set; }
	public float playTime { get; set; }

	public int ether { get; set; }
	public int awStone { get; set; }

	// 사망 페널티
	public int deathCount { get; set; }
	public int deathStageNo { get; set; }



	#region InitNew
	/// <summary>
	/// 초기화 리셋
	/// </summary>
	public void InitData()
	{
		Debug.Log("InitData");
		GameData gameData = GameData.GetInstance();

		MakeHeroData();
		openAnotherWorldNo = 1;


		// With an empty global DB, volume, rebirth stage and starting currencies are all left
		// unset.
		if (gameData.globalDBList.Count > 0)
		{
			sfxVolume					= gameData.globalDBList[(int)GameType.E_GlobalData.SFX_Volume];
			minRebirthStage				= (int)gameData.globalDBList[(int)GameType.E_GlobalData.Rebirth_Min_Stage];

			//초기화시 체크해서 데이터를 넣어주면, 세이브 안올린 상태에서 재접속해도 이전 상태를 유지할수 있다.
			//글로벌db에서 초기값설정
			if (!PlayerPrefs.HasKey("gold"))
			{
				PlayerPrefs.SetInt("gold",			(int)gameData.globalDBList[(int)GameType.E_GlobalData.StartGold]);
			}
			if (!PlayerPrefs.HasKey("stone"))
			{
				PlayerPrefs.SetInt("stone",			(int)gameData.globalDBList[(int)GameType.E_GlobalData.StartStone]);
			}
			if (!PlayerPrefs.HasKey("key"))
			{
				PlayerPrefs.SetInt("key",			(int)gameData.globalDBList[(int)GameType.E_GlobalData.StartKey]);
			}
			if (!PlayerPrefs.HasKey("ether"))
			{
				PlayerPrefs.SetInt("ether",			(int)gameData.globalDBList[(int)GameType.E_GlobalData.StartEther]);
			}
			if (!PlayerPrefs.HasKey("soul"))
			{
				PlayerPrefs.SetInt("soul",			(int)gameData.globalDBList[(int)GameType.E_GlobalData.StartSoul]);
			}
			if (!PlayerPrefs.HasKey("potion"))
			{
				PlayerPrefs.SetInt("potion",		(int)gameData.globalDBList[(int)GameType.E_GlobalData.StartPotion]);
			}
			if (!PlayerPrefs.HasKey("awStone"))
			{
				PlayerPrefs.SetInt("awStone",		(int)gameData.globalDBList[(int)GameType.E_GlobalData.StartAwStone]);
			}
		}
	}

	#endregion


	#region ResetData
	/// <summary>
	/// 완전 초기상태로 리셋, 개발용
	/// </summary>
	public void ResetData()
	{
		PlayerPrefs.DeleteAll();
		ES2.DeleteDefaultFolder();
	}

	#endregion

	#region load data

	/// <summary>
	/// 데이터 로드
	/// </summary>
	public void LoadData()
	{
		Debug.Log("LoadData");

        // Hero level stats read equipedSlot, yet LoadHero runs before LoadEquipItem fills it.
        LoadGame();
        LoadHero();
        LoadBuffTime();
		LoadEquipItem();
		LoadAvatarItem();
		LoadRandomOptionAvatarPool();
		LoadFriendItem();
		LoadBoxItem();
		LoadPubFriends();

		LoadEquipCollection();
		LoadFriendCollection();
	}

    public void SaveStage()
    {
		if (IsLackBattery())
			return;
		ES2.Save(curStageNo, GameSaveKey("curStageNo"));

        // maxStage only ever rises here, and it is saved only when the current stage exceeds it.
        if (curStageNo > maxStage)
        {
            maxStage = curStageNo;
            ES2.Save(maxStage, GameSaveKey("maxStage"));
        }
    }

    public string GameSaveKey(string tag)
    {
        string key = "og8ElRn2zDc=?tag=" + tag;
        return key;
    }

    public void LoadGame()
    {
        intro =					PlayerPrefs.GetInt("intro", 0);

        gold =					PlayerPrefs.GetInt("gold", 0);
		stone =					PlayerPrefs.GetInt("stone", 0);
		key =					PlayerPrefs.GetInt("key", 0);
		potion =				PlayerPrefs.GetInt("potion", 0);
		soul =					PlayerPrefs.GetInt("soul", 0);
		ticket =				PlayerPrefs.GetInt("ticket", 0);

		// Loaded tickets are clamped to 20 here, independently of the TICKET_MAX_CNT cap applied
		// in AddTicket.
		if (ticket > 20)
			ticket = 20;

		autoPotion =			PlayerPrefs.GetInt("autoPotion", 0) == 1 ? true : false;

		ether =					PlayerPrefs.GetInt("ether", 0);
		awStone =				PlayerPrefs.GetInt("awStone", 0);
		deathCount =			PlayerPrefs.GetInt("deathCount", 0);
		deathStageNo =			PlayerPrefs.GetInt("deathStageNo", 0);
		openAnotherWorldNo =	PlayerPrefs.GetInt("openAnotherWorldNo", openAnotherWorldNo);

		if (ES2.Exists(GameSaveKey("curStageNo")))
		{
			curStageNo = ES2.Load<int>(GameSaveKey("curStageNo"));
		}

		if (ES2.Exists(GameSaveKey("maxStage")))
		{
			maxStage = ES2.Load<int>(GameSaveKey("maxStage"));
		}

		if (ES2.Exists(GameSaveKey("curMagicType")))
		{
			curMagicType = ES2.Load<int>(GameSaveKey("curMagicType"));
		}

		if (ES2.Exists(GameSaveKey("killNum")))
		{
			killNum = ES2.Load<long>(GameSaveKey("killNum"));
		}

		if (ES2.Exists(GameSaveKey("playTime")))
		{
			playTime = ES2.Load<float>(GameSaveKey("playTime"));
		}

		if (ES2.Exists(GameSaveKey("openEquipInvenNum")))
		{
			openEquipInvenNum = ES2.Load<int>(GameSaveKey("openEquipInvenNum"));
		}

		if (ES2.Exists(GameSaveKey("curFriendSlotIdx")))
		{
			curFriendSlotIdx = ES2.Load<int>(GameSaveKey("curFriendSlotIdx"));
		}

		if (ES2.Exists(GameSaveKey("openFriendInvenNum")))
		{
			openFriendInvenNum = ES2.Load<int>(GameSaveKey("openFriendInvenNum"));
		}

		if (ES2.Exists(GameSaveKey("openBoxInvenNum")))
		{
			openBoxInvenNum = ES2.Load<int>(GameSaveKey("openBoxInvenNum"));
		}

		if (ES2.Exists(GameSaveKey("curEquipSlotIdx")))
		{
			curEquipSlotIdx = ES2.Load<int>(GameSaveKey("curEquipSlotIdx"));
		}

		if (ES2.Exists("MtCElXD/9jLS0mpGVv5/jA=="))
		{
			speechClearList = (Dictionary<string, bool>)ES2.LoadDictionary<string, bool>("MtCElXD/9jLS0mpGVv5/jA==");
		}
        
		if (ES2.Exists(GameSaveKey("timeAmpliLevel")))
        {
            timeAmpliLevel = ES2.Load<int>(GameSaveKey("timeAmpliLevel"));
        }

        if (ES2.Exists(GameSaveKey("timeAmpliRemain")))
        {
            timeAmpliRemain = ES2.Load<int>(GameSaveKey("timeAmpliRemain"));
        }

		if (ES2.Exists(GameSaveKey("goblinHunter")))
		{
			goblinHunter = ES2.Load<bool>(GameSaveKey("goblinHunter"));
		}

		if (ES2.Exists(GameSaveKey("rebirthNum")))
		{
			rebirthNum = ES2.Load<int>(GameSaveKey("rebirthNum"));
		}

        if (ES2.Exists(GameSaveKey("magicKey")))
        {
            magicKey = ES2.Load<int>(GameSaveKey("magicKey"));
        }
    }

    #region Hero

    /// <summary>
    /// 주인공 저장
    /// </summary>
    public void SaveHero()
    {
		if (IsLackBattery())
			return;
        ES2.Save(heroData.Level, GameSaveKey("heroLevel"));
        ES2.Save(heroData.Exp, GameSaveKey("heroExp"));
    }

    public void LoadHero()
    {
        if (ES2.Exists(GameSaveKey("heroLevel")))
        {
            heroData.Level = ES2.Load<int>(GameSaveKey("heroLevel"));
        }

        if (ES2.Exists(GameSaveKey("heroExp")))
        {
            heroData.Exp = ES2.Load<int>(GameSaveKey("heroExp"));
        }

        // 경험치에 따른 레벨 스탯 초기화
        InitHeroLevelStat(heroData);

        // 경험치 오류 수정.
        if (heroData.Exp < 0 || heroData.Exp > heroData.MaxExp)
        {
            heroData.Exp = 0;
        }
    }
    #endregion

    /// <summary>
    /// 친구 슬롯 위치 저장
    /// </summary>
    public void SaveFriendSlotIdx()
    {
		if (IsLackBattery())
			return;
        ES2.Save(curFriendSlotIdx, GameSaveKey("curFriendSlotIdx"));
    }

    /// <summary>
    /// 친구 보유목록을 저장
    /// </summary>
    public void SaveFriendItem()
    {
		if (IsLackBattery())
			return;
		ES2.Save(friendItemList, "aGJJha4n46idmfJcVHvfxQ==");
    }

    /// <summary>
    /// 친구 보유목록을 로드
    /// </summary>
    public void LoadFriendItem()
    {
        GameData gameData = GameData.GetInstance();

        if (ES2.Exists("aGJJha4n46idmfJcVHvfxQ=="))
        {
            // Clear runs on the old list before the loaded list replaces the reference, so anyone
            // else holding the old list sees it emptied.
            friendItemList.Clear();
            friendItemList = ES2.LoadList<FriendData>("aGJJha4n46idmfJcVHvfxQ==");
            // stat 설정
            for (int i = 0; i < friendItemList.Count; i++)
            {
                FriendData data = friendItemList[i];
                gameData.SetFriendStat(data);
                // 장착
                if (data.EquipedIdx != -1)
                {
                    // EquipedIdx of -1 means unequipped. Any other value must be a valid row of
                    // friendPartySlot.
                    friendPartySlot[data.EquipedIdx, data.SlotIdx] = data;
                }
            }
        }
    }

    /// <summary>
    /// 인벤 칸 추가
    /// </summary>
    public void AddFriendInven(int n)
    {
        openFriendInvenNum += n;
        // Friend and equip inventories are capped at 300 slots. Box inventory is capped at 180.
        if (openFriendInvenNum > 300)
            openFriendInvenNum = 300;

        SaveOpenFriendInvenNum();
    }

    /// <summary>
    /// 친구 아이템 인벤 수를 저장
    /// </summary>
    public void SaveOpenFriendInvenNum()
    {
		if (IsLackBattery())
			return;
		ES2.Save(openFriendInvenNum, GameSaveKey("openFriendInvenNum"));
    }

    public int openFriendInvenNum = 100;

    /// <summary>
    /// 친구를 보유목록에 추가
    /// </summary>
    /// <param name="data"></param>
    public bool AddFriendItem(FriendData data)
    {
        // Adding fails and returns false once the count reaches the open slot number. The item is
        // not saved here.
        if (friendItemList.Count < openFriendInvenNum)
        {
            friendItemList.Add(data);
            return true;
        }
        return false;
    }

    public string pub_f { get; set; }

    public void LoadPubFriends()
    {
        GameData gameData = GameData.GetInstance();

        if (ES2.Exists("WULaLxA2gr+iwQ7Bt5Q9PQ=="))
        {
            pub_f = ES2.Load<string>("WULaLxA2gr+iwQ7Bt5Q9PQ==");

            // The string written by SavePubFriend ends each slot with "/", so a split yields
            // pubFriends.Length + 1 parts and the last one is empty. An empty id in the first
            // field marks an empty slot, and other ids must exist in pubDBList or the lookup
            // throws.
            string[] friendSet = pub_f.Split('/');
            for (int i = 0; i < pubFriends.Length; i++)
            {
                string[] friendElement = friendSet[i].Split(',');
                if ((friendElement[0] == null) || (friendElement[0] == string.Empty))
                {
                    pubFriends[i] = null;
                }
                else
                {
                    PubDB pubDB = gameData.pubDBList[friendElement[0]];
                    FriendData data = gameData.MakeFriendData(pubDB.UnitId);
                    data.PubId = pubDB.PubId;
                    data.Rank = int.Parse(friendElement[1]);
                    gameData.SetFriendStat(data);

                    pubFriends[i] = data;
                }
            }
        }
        else
        {
            Tutor_CreatePubFriend();
        }
    }

    public void SavePubFriend()
    {
        // Each slot is written as "PubId,Rank/", and an empty slot as ",/". This is the format
        // LoadPubFriends splits on.
        pub_f = string.Empty;

        for (int i = 0; i < pubFriends.Length; i++)
        {
            if (pubFriends[i] == null)
            {
                pub_f += ",";
            }
            else
            {
                pub_f += string.Format("{0},{1}", pubFriends[i].PubId, pubFriends[i].Rank);
            }

            pub_f += "/";
        }

        // 저장
		SavePubF();
    }

    public void CreatePubFriend()
    {
        GameData gameData = GameData.GetInstance();
        for (int i = 0; i < pubFriends.Length; i++)
        {
            PubDB pubDB = gameData.GetRandomPubFriend(i);
            FriendData data = gameData.MakeFriendData(pubDB.UnitId);
            data.PubId = pubDB.PubId;
            data.Rank = gameData.GetRandomRank(pubDB);
            gameData.SetFriendStat(data);
            pubFriends[i] = data;
        }

        SavePubFriend();
    }

    public void Tutor_CreatePubFriend()
    {
        GameData gameData = GameData.GetInstance();
        for (int i = 0; i < pubFriends.Length; i++)
        {
            PubDB pubDB = gameData.GetRandomPubFriend(i);

            FriendData data = null;

            // Slot 1 always gets the fixed pub entry at rank 3. The random pick made above is
            // discarded for that slot.
            if (i == 1)
            {
                pubDB = gameData.pubDBList["0_10"];
                data = gameData.MakeFriendData(pubDB.UnitId);
                data.Rank = 3;
            }
            else
            {
                data = gameData.MakeFriendData(pubDB.UnitId);
                data.Rank = gameData.GetRandomRank(pubDB);
            }

            data.PubId = pubDB.PubId;
            gameData.SetFriendStat(data);
            pubFriends[i] = data;
        }

        SavePubFriend();
    }

	public void SavePubF()
	{
		if (IsLackBattery())
			return;
		
		ES2.Save(pub_f, "WULaLxA2gr+iwQ7Bt5Q9PQ==");
	}

    #endregion

    #region 유저 데이터 저장

    public void SaveGoogleId()
    {
		if (IsLackBattery())
			return;

		PlayerPrefs.SetString("GoogleId", googleId);
		PlayerPrefs.Save();
	}

	public void SaveHeroName()
    {
		if (IsLackBattery())
			return;

		PlayerPrefs.SetString("heroname", heroName);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 인트로 재생 여부를 저장
	/// </summary>
	public void SaveIntro()
	{
		if (IsLackBattery())
			return;
		
		PlayerPrefs.SetInt("intro", intro);
		PlayerPrefs.Save();
	}

    /// <summary>
    /// 유저 정보 저장
    /// </summary>
    public void SaveUserData()
    {
        SaveGoogleId();
        SaveHeroName();
		SaveIntro();
		
		// These PlayerPrefs writes are flushed by the Save calls inside the helper methods that
		// follow. If the battery is low, the helpers return early and the values stay unflushed.
		PlayerPrefs.SetInt("gold",			gold);
		PlayerPrefs.SetInt("stone",			stone);
		PlayerPrefs.SetInt("key",			key);
		PlayerPrefs.SetInt("potion",		potion);
		PlayerPrefs.SetInt("soul",			soul);

        SaveStage();
        SaveMagicType();
		SaveKillNum();
		SavePlayTime();

		PlayerPrefs.SetInt("ticket",		ticket);
		PlayerPrefs.SetInt("ether",			ether);
		PlayerPrefs.SetInt("awStone",		awStone);

		SaveAutoPotion();
        SaveTimeAmpliLevel();
		SaveGoblinHunter();
		SaveRebirthNum();
        SaveMagicKey();

		SaveHero();
	}

    /// <summary>
    /// 설정 애용 저장
    /// </summary>
    public void SaveOption()
    {
        SaveOpenEquipInven();
        SaveFriendSlotIdx();
        SaveOpenFriendInvenNum();
        SaveOpenBoxInven();
        SaveEquipSlotIdx();
        SaveBuffTime();
        SaveMaxStage();

        SavePubF();
    }

    public void SaveMaxStage()
    {
		if (IsLackBattery())
			return;
		ES2.Save(maxStage, GameSaveKey("maxStage"));
    }

    public void SaveOpenEquipInven()
    {
		if (IsLackBattery())
			return;
		ES2.Save(openEquipInvenNum, GameSaveKey("openEquipInvenNum"));
    }

    public void SaveEquipSlotIdx()
    {
		if (IsLackBattery())
			return;
		ES2.Save(curEquipSlotIdx, GameSaveKey("curEquipSlotIdx"));
    }

    /// <summary>
    /// 장비 보유목록을 저장
    /// </summary>
    public void SaveEquipItem()
    {
		if (IsLackBattery())
			return;
		ES2.Save(equipItemList, "SFVOCoTOfvA7+oaxLUZumg==");
    }

    /// <summary>
    /// 장비 보유목록을 로드
    /// </summary>
    public void LoadEquipItem()
    {
        if (ES2.Exists("SFVOCoTOfvA7+oaxLUZumg=="))
        {
            equipItemList.Clear();
            equipItemList = ES2.LoadList<EquipData>("SFVOCoTOfvA7+oaxLUZumg==");
            SetEquipStatAll();
        }
    }

	public void SaveAvatarItem()
	{
		if (IsLackBattery())
			return;
		ES2.Save(avatarItemList, "0cMuWejcZO9QxjAZwtL1Ug==");
	}
	
	/// <summary>
	/// 아바타 보유목록을 로드
	/// </summary>
	public void LoadAvatarItem()
	{
		if (ES2.Exists("0cMuWejcZO9QxjAZwtL1Ug=="))
		{
			avatarItemList.Clear();
			avatarItemList = ES2.LoadList<AvatarData>("0cMuWejcZO9QxjAZwtL1Ug==");
			SetAvatarDataAll();
		}
	}
		
	private void SetAvatarDataAll()
	{
		for (int i = 0; i < avatarItemList.Count; i++)
		{
			AvatarData data = avatarItemList[i];

			// Add throws on a duplicate AvatarId, and the dictionary is not cleared here, so
			// calling this twice on the same data fails.
			avatarItemOwnDic.Add(data.AvatarId, data);

			// 장착
			if (data.EquipedIdx != -1)
			{
				equipedAvatarSlot[data.EquipedIdx, (int)data.Type] = data;
			}
		}
	}
	
    private void SetEquipStatAll()
    {
        // 장착
        for (int i = 0; i < 3; ++i)
        {
            for (int j = 0; j < 4; ++j)
            {
                // The equipped grid is cleared before reloading, so stale references from a
                // previous load do not remain in any slot.
                equipedSlot[i, j] = null;
            }
        }

        GameData gameData = GameData.GetInstance();

        for (int i = 0; i < equipItemList.Count; i++)
        {
            EquipData data = equipItemList[i];
            // Static fields such as grade, type and speed are refreshed from the equip DB, so only
            // ids and per-item state come from the save.
            EquipDB db = gameData.GetEquipDB(data.EquipId, (GameType.E_EquipType)gameData.GetEquipType(data.EquipId));
            data.Grade = db.Grade;
            data.Type = (GameType.E_EquipType)db.Type;
            data.PairType = db.PairType;
            data.EquipSetId = db.EquipSetId;
			data.AttackSpeed = db.AttackSpeed;
			data.AttackDelay = db.AttackDelay;
            gameData.SetEquipLevelStat(data);


            // 장착
            if (data.EquipedIdx != -1)
            {
                // EquipedIdx selects the set from 0 to 2 and Type selects the column, so both must
                // stay within the 3x4 grid.
                equipedSlot[data.EquipedIdx, (int)data.Type] = data;
            }
        }
    }

    public List<RandomOption> randomOptionWeaponAvatarPool = new List<RandomOption>();
    public List<RandomOption> randomOptionSubAvatarPool = new List<RandomOption>();
    public List<RandomOption> randomOptionHelmAvatarPool = new List<RandomOption>();
    public List<RandomOption> randomOptionArmorAvatarPool = new List<RandomOption>();

    public void SaveRandomOptionAvatarPool(GameType.E_EquipType type)
    {
		if (IsLackBattery())
			return;
        if (type == GameType.E_EquipType.WEAPON)
        {
            ES2.Save(randomOptionWeaponAvatarPool, "rowap");
        }
        else if (type == GameType.E_EquipType.SUB)
        {
            ES2.Save(randomOptionSubAvatarPool, "rosap");
        }
        else if (type == GameType.E_EquipType.HELM)
        {
            ES2.Save(randomOptionHelmAvatarPool, "rohap");
        }
        else if (type == GameType.E_EquipType.ARMOR)
        {
            ES2.Save(randomOptionArmorAvatarPool, "roaap");
        }
    }

    private void LoadRandomOptionAvatarPool()
    {
        if (ES2.Exists("rowap"))
        {
            randomOptionWeaponAvatarPool = ES2.LoadList<RandomOption>("rowap");
        }
        if (ES2.Exists("rosap"))
        {
            randomOptionSubAvatarPool = ES2.LoadList<RandomOption>("rosap");
        }
        if (ES2.Exists("rohap"))
        {
            randomOptionHelmAvatarPool = ES2.LoadList<RandomOption>("rohap");
        }
        if (ES2.Exists("roaap"))
        {
            randomOptionArmorAvatarPool = ES2.LoadList<RandomOption>("roaap");
        }
    }

    /// <summary>
    /// 상자 인벤 칸 수를 저장
    /// </summary>
    public void SaveOpenBoxInven()
    {
		if (IsLackBattery())
			return;
		ES2.Save(openBoxInvenNum, GameSaveKey("openBoxInvenNum"));
    }

    /// <summary>
    /// 획득 상자 목록을 저장
    /// </summary>
    public void SaveBoxItem()
    {
		if (IsLackBattery())
			return;
		ES2.Save(obtainedBoxList, "p6orbIt5IOxG7Nf8bE3cxQ==");
    }

    /// <summary>
    /// 획득 상자 목록을 로드
    /// </summary>
    public void LoadBoxItem()
    {
        if (ES2.Exists("p6orbIt5IOxG7Nf8bE3cxQ=="))
        {
            obtainedBoxList = ES2.LoadList<BoxData>("p6orbIt5IOxG7Nf8bE3cxQ==");
        }
    }

    /// <summary>
    /// 장비 컬렉션을 저장
    /// </summary>
    public void SaveEquipCollection()
    {
		if (IsLackBattery())
			return;
		// An empty collection is never written, so clearing the dictionary in memory leaves the
		// previous saved copy on disk.
		if (collectEquipDataList.Count > 0)
        {
            ES2.Save(collectEquipDataList, "MdQHQA22zKP1RBEsv1YuUg==");
        }
    }

    public void LoadEquipCollection()
    {
        if (ES2.Exists("MdQHQA22zKP1RBEsv1YuUg=="))
        {
            collectEquipDataList = ES2.LoadDictionary<string, CollectEquiptData>("MdQHQA22zKP1RBEsv1YuUg==");
        }
    }

    /// <summary>
    /// 친구 콜렉션을 저장
    /// </summary>
    public void SaveCollectionFriend()
    {
		if (IsLackBattery())
			return;
		if (collectFriendDataList.Count > 0)
        {
            ES2.Save(collectFriendDataList, "MdQHQA22zKMsp4oDTCeSjw==");
        }
    }

    public void LoadFriendCollection()
    {
        if (ES2.Exists("MdQHQA22zKMsp4oDTCeSjw=="))
        {
            collectFriendDataList = ES2.LoadDictionary<string, int>("MdQHQA22zKMsp4oDTCeSjw==");
        }
    }
    #endregion

    public int curMagicType = 5;
    public void SetMagicType(int r)
    {
        curMagicType = r;
        SaveMagicType();
    }

    public void SaveMagicType()
    {
		if (IsLackBattery())
			return;
		ES2.Save(curMagicType, GameSaveKey("curMagicType"));
    }

	public void SaveBuffTime()
	{
		if (IsLackBattery())
			return;
		for (int i = 0; i < buffTime.Length; i++)
		{
			PlayerPrefs.SetFloat("buffTime_" + i, buffTime[i]);
		}
		PlayerPrefs.Save();
	}

	public void LoadBuffTime()
	{
		for (int i = 0; i < buffTime.Length; i++)
		{
			if (PlayerPrefs.HasKey("buffTime_" + i))
			{
				buffTime[i] = PlayerPrefs.GetFloat("buffTime_" + i);
			}
		}
	}


	public void SaveAmpliTime(float ampliTime)
	{
		if (IsLackBattery())
			return;
		ES2.Save(ampliTime, GameSaveKey("ampliTime"));
	}


	#region HERO

	public UnitData heroData { get; set; }

	public void MakeHeroData()
    {
        GameData gameData = GameData.GetInstance();
        heroData = new UnitData();
        heroData.UnitId = "Knight";

        heroData.Level = 1;
        // 레벨에 따른 주인공 statData 설정
        InitHeroLevelStat(heroData);
	}

    /// <summary>
    /// 레벨에 따른 주인공 statData 설정
    /// </summary>
    /// <param name="data"></param>
    public void InitHeroLevelStat(UnitData data)
    {
        GameData gameData = GameData.GetInstance();
        UnitData unitData = data;

        // A level beyond the table leaves every stat unchanged, including MaxExp. Level 0 reads
        // row 0 through the Max clamp.
        if (gameData.heroLevelDBList.Count < unitData.Level)
            return;

        int db_idx = Mathf.Max(unitData.Level - 1, 0);
        HeroLevelDB heroDB = gameData.heroLevelDBList[db_idx];

        unitData.MaxExp = heroDB.Exp;
        unitData.AttackPoint = heroDB.AttackPoint;
        unitData.CriticalRate = heroDB.CriticalRate;
        unitData.CriticalPoint = heroDB.CriticalPoint;

        unitData.HealthPoint = heroDB.HealthPoint;
        unitData.MaxHealthPoint = unitData.HealthPoint;

        unitData.DefensePoint = heroDB.DefensePoint;
        unitData.PiercePoint = heroDB.PiercePoint;
        unitData.AvoidRate = heroDB.AvoidRate;
        unitData.AttackSpeed = heroDB.AttackSpeed;

		EquipDB equipDB;
		// Weapon timing comes from the weapon equipped in the current set, or from W_BASE when
		// that slot is empty. Weapon attack speed is added to the level-table value rather than
		// replacing it.
		EquipData data1 = equipedSlot[curEquipSlotIdx, 0];
		if (data1 == null)
		{
			equipDB = gameData.GetEquipDB("W_BASE", GameType.E_EquipType.WEAPON);
		}
		else
		{
			equipDB = gameData.GetEquipDB(data1.EquipId, GameType.E_EquipType.WEAPON);
		}
		unitData.AttackSpeed += equipDB.AttackSpeed;
		unitData.AttackDelay = equipDB.AttackDelay;
		unitData.MoveSpeed = equipDB.MoveSpeed;

	}

	/// <summary>
	/// 입고 있는 장비의 해당 장비의 효과치 초기값.
	/// 보석 세공 시의 초기값으로 사용됨.
	/// </summary>
	public int GetHeroEquipInitValue( GameType.E_EquipType type )
	{
		EquipData data = equipedSlot[curEquipSlotIdx, (int)type];
		if (data != null)
		{
			return data.InitValue;
		}
		return 0;
	}


    public void SetEquipedSlotStat(UnitData data)
    {
        UnitData unitData = data;
        // 레벨에 따른 주인공 statData 설정
        InitHeroLevelStat(unitData);

        int           atk                   = 0;
        int           def                   = 0;
        int           hp                    = 0;
        
        for (int i = 0; i < equipedSlot.GetLength(1); ++i)
        {
            EquipData equipData = equipedSlot[curEquipSlotIdx, i];
            if (equipData != null)
            {
                if (equipData.Type == GameType.E_EquipType.WEAPON)
                {
                    atk += equipData.AttackPoint;
                    // The last weapon found overwrites AttackDelay. Bonuses are summed, and HP
                    // resets to the new max at the end.
                    unitData.AttackDelay = equipData.AttackDelay;
                }
                else if (equipData.Type == GameType.E_EquipType.SUB)
                {
                    atk += equipData.AttackPoint;

                    def += equipData.DefensePoint;
                    hp += equipData.HealthPoint;
                }
                else if (equipData.Type == GameType.E_EquipType.HELM)
                {
                    def += equipData.DefensePoint;
                }
                else if (equipData.Type == GameType.E_EquipType.ARMOR)
                {
                    def += equipData.DefensePoint;
                }
            }
        }

        unitData.AttackPoint += atk;
        unitData.DefensePoint += def;
        unitData.HealthPoint += hp;
        unitData.MaxHealthPoint = unitData.HealthPoint;
    }



    #endregion

    #region 콜렉션

    /// <summary>
    /// 친구 콜렉션 수집. 새로 수집했으면 true, 이미 있으면 false를 리턴
    /// </summary>
    /// <param name="uid"></param>
    /// <returns></returns>
    public bool SetCollectedFriend(string uid)
    {
        if (uid == null)
            return false;

        if (!collectFriendDataList.ContainsKey(uid))
        {
            collectFriendDataList.Add(uid, 1);
            // The collection is persisted only when a new id is added. Duplicates change nothing
            // and return false.
            SaveCollectionFriend();
            return true;
        }

        return false;
    }

	public bool SetCollectedAvatar(string uid)
    {
        if (uid == null) return false;

		return false;
	}


    /// <summary>
    /// 장비 콜렉션 수집. 새로 수집했으면 true, 이미 있으면 false를 리턴
    /// </summary>
    /// <param name="setId"></param>
    /// <returns></returns>
    public bool SetCollectedEquip(string setId, GameType.E_EquipType type)
    {
        if (setId == null)
            return false;

        if (collectEquipDataList.ContainsKey(setId))
        {
            collectEquipDataList[setId].collected[(int)type] = true;

            // The reward flag moves from 0 to 1 only once all four piece types of a set are
            // collected, and it is never set back from here.
            if ((collectEquipDataList[setId].collected[0])
                && (collectEquipDataList[setId].collected[1])
                && (collectEquipDataList[setId].collected[2])
                && (collectEquipDataList[setId].collected[3])
                && (collectEquipDataList[setId].reward == 0))
            {
                collectEquipDataList[setId].reward = 1;
            }
        }
        else
        {
            CollectEquiptData data = new CollectEquiptData();
            data.collected[(int)type] = true;
            collectEquipDataList.Add(setId, data);

            // True is returned only when a set id is first seen. Later pieces of a known set
            // return false, even when that piece is new.
            return true;
        }

        return false;
    }

    #endregion

    #region 재화 추가

    /// <summary>
    /// 재화 추가
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    public void AddMoney(string type, int value)
    {
        // Matching is case-insensitive, so "AwStone" and "awstone" both reach AddAwStone.
        string strKey = type.ToLower();
        switch (strKey)
        {
            case "awstone":
                AddAwStone(value);
                break;
            case "stone":
                AddStone(value);
                break;
            case "gold":
                AddGold(value);
                break;
            case "soul":
                AddSoul(value);
                break;
            case "key":
                AddKey(value);
                break;
			case "ether":
				AddEther(value);
				break;
			// The misspelled "posion" is accepted as an alias for potion, so callers passing that
			// string still add potions. Unknown types are ignored.
			case "posion":
            case "potion":
                AddPotion(value);
                break;
			case "ticket":
				AddTicket(value);
				break;
		}
    }

	/// <summary>
    /// 골드 추가
    /// </summary>
    /// <param name="n"></param>
    public void AddGold(int n)
	{
		if (IsLackBattery())
			return;
		if (n == 0)
			return;
		
		// Every currency except tickets is capped at 2,000,000,000 and floored at 0. The cap is
		// checked before the add, so a large positive n cannot overflow past int.MaxValue from
		// below the cap. For example, gold 1,999,999,000 plus 5,000 gives 2,000,000,000.
		if (n > Const.maxInt - gold)
		{
			gold = Const.maxInt;
		}
		else
		{
			gold += n;
		}

		if (gold < 0)
		{
			gold = 0;
		}

		PlayerPrefs.SetInt("gold", gold);
		PlayerPrefs.Save();
	}

    /// <summary>
    /// 스톤 추가
    /// </summary>
    /// <param name="n"></param>
    public void AddStone(int n)
	{
		if (IsLackBattery())
			return;
		if (n == 0)
			return;
		 
		if (n > Const.maxInt - stone)
		{
			stone = Const.maxInt;
		}
		else
		{ 
			stone += n;
		}
		
		if (stone < 0)
		{
			stone = 0;
		}
		
		PlayerPrefs.SetInt("stone", stone);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 키 추가
	/// </summary>
	/// <param name="n"></param>
	public void AddKey(int n)
	{
		if (IsLackBattery())
			return;
		if (n == 0)
			return;
		
		if (n > Const.maxInt - key)
		{
			key = Const.maxInt;
		}
		else {
			key += n;
		}
		if (key < 0)
		{
			key = 0;
		}
	 
		PlayerPrefs.SetInt("key", key);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 이더 추가
	/// </summary>
	/// <param name="n"></param>
	public void AddEther(int n)
	{
		if (IsLackBattery())
			return;
		if (n == 0)
			return;
		
		if (n > Const.maxInt - ether)
		{
			ether = Const.maxInt;
		}
		else {
			ether += n;
		}
		if (ether < 0)
		{
			ether = 0;
		}
		
		PlayerPrefs.SetInt("ether", ether);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 어웨이크스톤 추가
	/// </summary>
	/// <param name="n"></param>
	public void AddAwStone(int n)
	{
		if (IsLackBattery())
			return;
		if (n == 0)
			return;
		
		if (n > Const.maxInt - awStone)
		{
			awStone = Const.maxInt;
		}
		else {
			awStone += n;
		}
		if (awStone < 0)
		{
			awStone = 0;
		}
		
		PlayerPrefs.SetInt("awStone", awStone);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 포션 추가
	/// </summary>
	/// <param name="n"></param>
	public void AddPotion(int n)
	{
		if (IsLackBattery())
			return;
		if (n == 0)
			return;
		
		if (n > Const.maxInt - potion)
		{
			potion = Const.maxInt;
		}
		else {
			potion += n;
		}
		if (potion < 0)
		{
			potion = 0;
		}
		
		PlayerPrefs.SetInt("potion", potion);
		PlayerPrefs.Save();
	}


	public void AddTicket(int n)
	{
		if (IsLackBattery())
			return;
		if (n == 0)
			return;
		ticket += n;
		
		if (ticket < 0)
		{
			ticket = 0;
		}

		// Tickets are capped by TICKET_MAX_CNT from the global DB, not by the flat 2,000,000,000
		// limit. This requires globalDBList to be loaded, or the index throws.
		if (ticket > (int)GameData.GetInstance().globalDBList[(int)GameType.E_GlobalData.TICKET_MAX_CNT])
		{
			ticket = (int)GameData.GetInstance().globalDBList[(int)GameType.E_GlobalData.TICKET_MAX_CNT];
		}
		
		PlayerPrefs.SetInt("ticket", ticket);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 영혼 추가
	/// </summary>
	/// <param name="n"></param>
	public void AddSoul(int n)
	{
		if (IsLackBattery())
			return;
		if (n == 0)
			return;
		
		if (n > Const.maxInt - soul)
		{
			soul = Const.maxInt;
		}
		else {
			soul += n;
		}
		if (soul < 0)
		{
			soul = 0;
		}

		PlayerPrefs.SetInt("soul", soul);
		PlayerPrefs.Save();
	}

    #endregion

    public void SaveKillNum()
    {
        if (IsLackBattery())
            return;
        ES2.Save(killNum, GameSaveKey("killNum"));
    }

    public void SavePlayTime()
    {
		if (IsLackBattery())
			return;
		ES2.Save(playTime, GameSaveKey("playTime"));
    }
    
    #region MagicKey
    public void AddMagicKey(int n)
    {
        magicKey = magicKey + n;
        SaveMagicKey();
    }

    public void SaveMagicKey()
    {
		if (IsLackBattery())
			return;
		ES2.Save(magicKey, GameSaveKey("magicKey"));
    }
    #endregion

    #region 시간증폭
    public void SetTimeAmpliLevel(int n)
    {
        timeAmpliLevel = n;
        SaveTimeAmpliLevel();
    }

    public void SaveTimeAmpliLevel()
    {
		if (IsLackBattery())
			return;
		ES2.Save(timeAmpliLevel, GameSaveKey("timeAmpliLevel"));
    }

    public void SetTimeAmpliRemain(int n, bool isPlus = false)
    {
		if (IsLackBattery())
			return;
		if (isPlus)
        {
            timeAmpliRemain = timeAmpliRemain + n;
        }
        else
        {
            timeAmpliRemain = n;
        }
        ES2.Save(timeAmpliRemain, GameSaveKey("timeAmpliRemain"));
    }
    #endregion

    #region 고블린 사냥꾼
    public void OpenGoblinHunter()
    {
        goblinHunter = true;
        SaveGoblinHunter();
    }

    public void SaveGoblinHunter()
    {
		if (IsLackBattery())
			return;
		ES2.Save(goblinHunter, GameSaveKey("goblinHunter"));
    }
    #endregion

    #region auto Potion
    public void OpenAutoPotion()
    {
        autoPotion = true;
        SaveAutoPotion();
    }

    public void SaveAutoPotion()
    {
		if (IsLackBattery())
			return;
		PlayerPrefs.SetInt("autoPotion", autoPotion ? 1 : 0);
		PlayerPrefs.Save();
	}
	#endregion

	#region 환생
	public void AddRebirthNum(int n)
	{
		rebirthNum += n;
		SaveRebirthNum();
	}

	public void SaveRebirthNum()
	{
		if (IsLackBattery())
			return;
		ES2.Save(rebirthNum, GameSaveKey("rebirthNum"));
	}
	#endregion

	public void AddEquipInven(int n)
    {
        openEquipInvenNum += n;

		if (openEquipInvenNum > 300)
            openEquipInvenNum = 300;

        SaveOpenEquipInven();

    }

    /// <summary>
    /// 획득 상자 목록에 추가
    /// </summary>
    /// <param name="data"></param>
    public void AddBoxItem(BoxData data, bool bSave = false)
    {
        obtainedBoxList.Add(data);
        // Nothing is persisted unless bSave is set, so a caller that batches additions must call
        // SaveBoxItem afterward.
        if (bSave)
        {
            SaveBoxItem();
        }
    }

    public void AddBoxInven(int n)
    {
        openBoxInvenNum += n;
        if (openBoxInvenNum > 180)
            openBoxInvenNum = 180;

        SaveOpenBoxInven();
    }

    /// <summary>
    /// 장비를 보유목록에 추가
    /// </summary>
    /// <param name="data"></param>
    public bool AddEquipItem(EquipData data)
    {
        if (equipItemList.Count < openEquipInvenNum)
        {
            equipItemList.Add(data);
            return true;
        }
        return false;
    }

	public bool IsAvatarOwned(string avatarId)
	{
		return avatarItemOwnDic.ContainsKey(avatarId);
	}

	/// <summary>
	/// 무기를 보유목록에 추가
	/// </summary>
	/// <param name="data"></param>
	public bool AddAvatarItem(AvatarData data)
	{
		// Ownership is keyed by AvatarId, so a second copy of the same avatar is rejected.
		if (IsAvatarOwned(data.AvatarId))
			return false;
		
		avatarItemOwnDic[data.AvatarId] = data;
		avatarItemList.Add(data);
		return true;
	}

    #region 스토리 추가.
    public void SetSpeechClear(string sid)
    {
        speechClearList[sid] = true;
        SaveSpeechClear();
    }

    public void SaveSpeechClear()
    {
		if (IsLackBattery())
			return;
		ES2.Save(speechClearList, "MtCElXD/9jLS0mpGVv5/jA==");
    }
    #endregion

    #region 차원문 개방

    // 3차원 개방 이후에는 어디까지 지나왔는지 알 필요가 없으므로 통계정보로 취급.
    public int openAnotherWorldNo { get; set; }

    public void SetOpenAnotherWorldNo(int no)
    {
        // The value only moves forward and is capped at 3, so lower or equal numbers are ignored
        // before the battery check runs.
        if (no <= openAnotherWorldNo)
            return;

		if (IsLackBattery())
			return;

		openAnotherWorldNo = no;
        if (openAnotherWorldNo > 3)
        {
            openAnotherWorldNo = 3;
        }

        PlayerPrefs.SetInt("openAnotherWorldNo", openAnotherWorldNo);
        PlayerPrefs.Save();
    }
    #endregion

	#region Death Penalty

	private void CleanDeathCount()
	{
		deathCount = 0;
		// Neither clean helper calls Save, so CleanDeathPenalty flushes both changes with a single
		// Save.
		PlayerPrefs.SetInt("deathCount", deathCount);
	}

	/// <summary>
	/// 사망횟수 카운트
	/// </summary>
	/// <param name="count"></param>
	public void AddDeathCount(int count)
	{
		if (IsLackBattery())
			return;
		deathCount += count;
		PlayerPrefs.SetInt("deathCount", deathCount);
		PlayerPrefs.Save();
	}

	private void CleanDeathStageNo()
	{
		deathStageNo = 0;
		PlayerPrefs.SetInt("deathStageNo", deathStageNo);
	}

	/// <summary>
	/// 사망 시 머무른 스테이지 수
	/// </summary>
	/// <param name="stageNo"></param>
	public void SetDeathStageNo(int stageNo)
	{
		if (IsLackBattery())
			return;

		deathStageNo = stageNo;
		PlayerPrefs.SetInt("deathStageNo", deathStageNo);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 디스트럭션 페널티 횟수 초기화
	/// </summary>
	public void CleanDeathPenalty()
	{
		if (IsLackBattery())
			return;
		CleanDeathCount();
		CleanDeathStageNo();

		PlayerPrefs.Save();
	}
	#endregion



	public string GetBuffTimeServer()
	{
		string strTime = string.Empty;
		for (int i = 0; i < buffTime.Length; i++)
		{
			// Each timer is truncated to whole units before joining. For example, 12.7/0/3.2
			// becomes "12/0/3".
			strTime += (int)buffTime[i];
			if (i < buffTime.Length - 1)
				strTime += "/";
		}

		return strTime;
	}

	public void LoadBuffTimeServer(string strTime)
	{
		// Parts map to buffTime by index, so a string with more than buffTime.Length parts would
		// index past the array. float.Parse throws on an empty or non-numeric part.
		var buffTimeArr = strTime.Split("/".ToCharArray());
		for (int i = 0; i < buffTimeArr.Length; i++)
		{
			buffTime[i] = float.Parse(buffTimeArr[i]);
		}
	}

	/// <summary>
	/// 장비 슬롯 후보 트랜지션 상태를 문자열로 리턴
	/// </summary>
	/// <returns></returns>
	public string GetEquipOptionTrans(bool[] equipOptionTrans)
	{
		string strTrans = string.Empty;
		for (int i = 0; i < equipOptionTrans.Length; i++)
		{
			// Writes 1 or 0 per slot joined by "/", which is the form LoadEquipOptionTrans reads
			// back, for example "0/0/1/1/0".
			strTrans += (equipOptionTrans[i] == true) ? 1 : 0;
			if (i < equipOptionTrans.Length - 1)
				strTrans += "/";
		}

		return strTrans;
	}

	/// <summary>
	/// 서버로부터 리턴된 값으로 트랜지션 설정
	/// </summary>
	/// <param name="strEquipOptionTrans">예: 0/0/1/1/0</param>
	public void LoadEquipOptionTrans(EquipData data, string strEquipOptionTrans)
    {
        var equipOptionTransArr = strEquipOptionTrans.Split("/".ToCharArray());

		// Strings with fewer than five parts reset only as many slots as there are parts, leaving
		// the remaining OptionTrans entries unchanged. Five or more parts are parsed as 0/1 flags,
		// and a part other than "1" counts as false.
		if (equipOptionTransArr.Length < 5)
		{
			for (int i = 0; i < equipOptionTransArr.Length; i++)
			{
				data.OptionTrans[i] = false;
			}
		}
		else
		{
			for (int i = 0; i < equipOptionTransArr.Length; i++)
			{
				data.OptionTrans[i] = byte.Parse(equipOptionTransArr[i]) == 1 ? true : false;
			}
		}
    }
	#region Battery

	public static bool IsLackBattery()
	{
		// Every save path checks this first and skips the write entirely when the battery reads
		// below 3 percent, so in-memory values can run ahead of what is on disk. On non-Android
		// platforms GetBatteryLevel returns 100, so this is always false there.
		return PersistData.GetBatteryLevel() < 3;
	}

	public static float GetBatteryLevel()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                // GetBatteryLevel에서 -1을 리턴하는 자들이 있고, 그런 자들은 USB 선으로 항상 충전해 주는 경우에 해당하므로 안전한 쪽으로 처리한다.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if (jc != null)
                    {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            if (jo != null)
                            {
                                using (AndroidJavaObject iFilter = new AndroidJavaObject("android.content.IntentFilter", "android.intent.action.BATTERY_CHANGED"))
                                using (AndroidJavaObject batteryStatus = jo.Call<AndroidJavaObject>("registerReceiver", null, iFilter))
                                {
                                    int level = batteryStatus.Call<int>("getIntExtra", "level", -1);
                                    int scale = batteryStatus.Call<int>("getIntExtra", "scale", -1);

                                    // A missing level or scale extra yields 50, which passes the
                                    // low-battery check, so saving continues rather than being
                                    // blocked by an unreadable reading.
                                    if (level == -1 || scale == -1)
                                    {
                                        return 50f;
                                    }

                                    // Level is scaled to a percentage. With level 45 and scale 50,
                                    // the result is 90.
                                    return ((float)level / (float)scale) * 100.0f;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            { }
        }

        // Non-Android platforms, and Android when the Java calls throw, report a full battery.
        return 100f;
	}
	#endregion Battery
}
