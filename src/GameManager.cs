/*
 * Runs one gameplay scene: Awake loads resources, prepares the pool and, in the play scene, copies
 * artifact and magic attack rates onto prefabs, and Start then calls ResetGame to clear the
 * layers, load a map, restart both camps, play stage music and fade the UI in. Each frame, Update
 * eases the camera toward the followed unit, counts down the buff timers kept in
 * PersistData.buffTime and adds play time. Stage moves (NextStage, PrevStage, GoMain, GameClear,
 * GameOver) change the stage number and mode held in the shared GameData and PersistData
 * singletons and save them. SetArtifact and ClearArtifact switch the buff flags, time scale and UI
 * that this component exposes as public properties, and reward drops are spawned into rewardLayer
 * from the pool or as new instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Game manager
/// </summary>
public class GameManager : MonoBehaviour
{
	// Auto property
    public bool bClear { get; set; }
    /// <summary>
    /// When true and no shake is running, Update eases the camera toward t_camUnit; GameClear turns
    /// it off on a boss dungeon clear.
    /// </summary>
    public bool isFollowCamera { get; set; }
    public Transform t_cam { get; set; }
    /// <summary>
    /// Set only through SetCamUnit, which ignores null; while it is null Update returns early, so
    /// buff timers and play time do not advance either.
    /// </summary>
    public Transform t_camUnit { get; set; }
    public HeroUnit	cHero { get; set; }
    /// <summary>
    /// While true, Update does nothing and OpenGoblinPotal is ignored; OpenAds sets it, and the ad
    /// callbacks, ResetGame and ResetDungeon clear it.
    /// </summary>
    public bool isPause { get; set; }
    /// <summary>
    /// Time scale granted by a game-speed artifact; 0 means none, which lets ResetTimeScale fall
    /// through to the amplifier speed or 1.
    /// </summary>
    public float artiTimeScale { get; set; }
    /// <summary>
    /// Bonus percentages from artifacts; GetGoldAfterStageClear adds originGold * arti_gold_per /
    /// 100, so 1000 gold with a value of 100 adds another 1000.
    /// </summary>
    public int arti_exp_per { get; set; }
    public int arti_gold_per { get; set; }
    /// <summary>
    /// Set by SetArtifact or SetAwBuff and cleared by ClearArtifact.
    /// </summary>
    public bool arti_lighting { get; set; }
    public bool arti_meteor { get; set; }
    public bool arti_bless { get; set; }
    public int summonMonCount { get; set; }

    // Inspector property
    public ResourcePool pool;

    /// <summary>
    /// Parent objects for spawned content: bgLayer holds the map, shotLayer holds die effects,
    /// rewardLayer holds drops, and the Clear methods empty them between stages.
    /// </summary>
    public GameObject bgLayer;
	public GameObject unitLayer;
	public GameObject monsterLayer;
	public GameObject actingLayer;
	public GameObject shotLayer;
	public GameObject rewardLayer;

	public UIManager um;
	public UnitCamp unitCamp;
	public MonCamp monCamp;

	/// <summary>
	/// The live map instance, replaced by ChangeMap; prevMapNo records its number so that asking
	/// for the same number reuses it.
	/// </summary>
	public GameObject curMap;
	public GameObject[] mapList;
	/// <summary>
	/// Prefabs whose HitOptionDamage.attackRate InitArtifactData overwrites from the artifact
	/// table.
	/// </summary>
	public GameObject prefab_lighting;
	public GameObject prefab_meteor;

	/// <summary>
	/// Indexed by pd.curMagicType, the same index used for gd.magicDBList.
	/// </summary>
	public GameObject[] prefab_magicList;

    // audio
	private AudioSource au;
	private string bgmName;
	/// <summary>
	/// True while CoShakeCamera runs; it blocks a second shake and stops Update from moving the
	/// camera, so the position the shake restores stays correct.
	/// </summary>
	private bool bShake;

	public tk2dCamera tkCamera;
	public float elapsedBuffTime;
	/// <summary>
	/// Accumulates unscaled seconds; each time it reaches 1 it is reset to 0 and pd.playTime gains
	/// one.
	/// </summary>
	private float elapsedPlayTime;

    /// <summary>
    /// Counts GC calls so that only every fifth one unloads assets.
    /// </summary>
    private int	gc_count;

    /// <summary>
    /// Only GAME_PLAY loads artifact and magic data, resets the game on Start, and clears and saves
    /// buffs on disable.
    /// </summary>
    public GameType.E_SceneType sceneType = GameType.E_SceneType.GAME_PLAY;

    /// <summary>
    /// Shared singletons; almost every method here reads or writes stage and buff state through
    /// them.
    /// </summary>
    private GameData gd = GameData.GetInstance();
	private PersistData pd = PersistData.GetInstance();

	//to check if already showned map in prev stage
	private int prevMapNo = -1;

	/// <summary>
	/// Saves when the application is paused; resuming does nothing here.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if ( pause )
		{
			SaveGame();
		}
	}

	// Use this for initialization
	private void Awake()
	{
		// Keeps the screen on during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		useGUILayout = false;

		Rsc.LoadDefault();
		pool.InitPool();
		// ResetTimeScale reads curScene to decide whether artifact and amplifier speeds apply.
		gd.curScene = sceneType;
		// The dungeon point counter starts from 0 on every load of this scene.
		gd.dungeonPoint = 0;
		au = GetComponent<AudioSource>();
		t_cam = tkCamera.transform;
		pd.isAloneMode = false;

		if ( sceneType == GameType.E_SceneType.GAME_PLAY )
		{
			InitArtifactData();
			InitMagicData();
		}
	}

    /// <summary>
    /// Returns early when the artifact table is empty, so the prefabs keep their rates and no bonus
    /// or speed is restored.
    /// </summary>
    private void InitArtifactData()
    {
        if (gd.artifactDBList.Count == 0)
        {
            return;
        }

        // Table rows are read by fixed index: rows 2 and 3 feed the lighting and meteor prefabs,
        // and rows 5 to 8 supply the speed and bonus values below.
        ArtifactDB db = gd.artifactDBList[2];
        HitOptionDamage option = prefab_lighting.GetComponent<HitOptionDamage>();
        option.attackRate = db.Param2;

        db = gd.artifactDBList[3];
        option = prefab_meteor.GetComponent<HitOptionDamage>();
        option.attackRate = db.Param2;


        // Bonuses start at 0 and are restored only in NORMAL mode while their saved timers are
        // still above 0, so a restart keeps running ad buffs.
        arti_exp_per = 0;
        arti_gold_per = 0;

        if (gd.stageMode == GameType.E_StageMode.NORMAL)
        {
            if (pd.buffTime[(int)GameType.E_ArtifactType.GOLD_2X_ADS] > 0f)
            {
                db = gd.artifactDBList[8];
                arti_gold_per = (int)db.Param1;
            }
            if (pd.buffTime[(int)GameType.E_ArtifactType.EXP_2X_ADS] > 0f)
            {
                db = gd.artifactDBList[7];
                arti_exp_per = (int)db.Param1;
            }

            // The 3x timer is checked first, so it wins when both speed timers run; with neither
            // running, artiTimeScale keeps its prior value.
            if (pd.buffTime[(int)GameType.E_ArtifactType.GSPEED_3X_ADS] > 0f)
            {
                db = gd.artifactDBList[6];
                artiTimeScale = db.Param1;
                SetTimeScale(artiTimeScale);
            }
            else if (pd.buffTime[(int)GameType.E_ArtifactType.GSPEED_2X_ADS] > 0f)
            {
                db = gd.artifactDBList[5];
                artiTimeScale = db.Param1;
                SetTimeScale(artiTimeScale);
            }
        }
    }

    /// <summary>
    /// Prefab and table row are both picked by pd.curMagicType; with an empty prefab list nothing
    /// happens, and with an empty magic table the prefab keeps its rate.
    /// </summary>
    private void InitMagicData()
    {
        if (prefab_magicList.Length > 0)
        {
            GameObject magicPrefab = prefab_magicList[pd.curMagicType];
            if (gd.magicDBList.Count > 0)
            {
                MagicDB magicDB = gd.magicDBList[pd.curMagicType];
                HitOptionDamage option = magicPrefab.GetComponent<HitOptionDamage>();
                option.attackRate = magicDB.AttackRate;
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Runs after Awake, so the pool, camera and artifact data are ready before the first
        // reset.
        if (sceneType == GameType.E_SceneType.GAME_PLAY)
        {
            ResetGame();
        }
    }

    private void OnDisable()
    {
        Rsc.RemoveAll();
        if (sceneType == GameType.E_SceneType.GAME_PLAY)
        {
            // The first four buff timers are zeroed before SaveGame, so only the remaining timers
            // carry over to the next load.
            pd.buffTime[0] = 0;
            pd.buffTime[1] = 0;
            pd.buffTime[2] = 0;
            pd.buffTime[3] = 0;
            // Saving is skipped when game data never finished loading.
            if (gd.isLoaded)
            {
                SaveGame();
            }
        }
    }

    /// <summary>
    /// Called on application pause and on disable; writes buff timers, amplifier time, kill count
    /// and play time.
    /// </summary>
    private void SaveGame()
    {
        pd.SaveBuffTime();
        pd.SetTimeAmpliRemain(pd.timeAmpliRemain,false);
        pd.SaveKillNum();
        pd.SavePlayTime();
    }

    private void Update()
    {
        if (isPause)
        {
            return;
        }
        if (t_camUnit == null)
        {
            return;
        }

        // Only x is eased: each frame the camera covers 10% of the gap to the unit's x plus 1, so
        // with the camera at 0 and the unit at 9 the target is 10 and the new x is 1.
        Vector3 pos = t_cam.position;		
		if ( !bShake && isFollowCamera )
        {
            Vector3 posLerp = pos;
            posLerp.x = Mathf.Lerp(posLerp.x, t_camUnit.position.x + 1f, 0.1f);
            t_cam.position = posLerp;
        }

        // Buff timers do not run down in dungeon mode.
        if (gd.stageMode != GameType.E_StageMode.DUNGEON)
        {
            CheckBuffTime();
        }

        // Unscaled time makes play time count real seconds at any Time.timeScale.
        elapsedPlayTime += Time.unscaledDeltaTime;
        if (elapsedPlayTime >= 1f)
        {
            elapsedPlayTime = 0f;
            pd.playTime++;
        }
    }

    public void SetCamUnit(Transform t_unit)
    {
        if (t_unit != null)
        {
            t_camUnit = t_unit;
        }
    }

    /// <summary>
    /// Uses the same AudioSource as the music, so a sound replaces the current BGM clip.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume, bool loop = false)
    {
        au.volume = volume;
        au.clip = clip;
        au.loop = loop;
        au.Play();
    }

    public void StopSound()
    {
        au.Stop();
    }

    /// <summary>
    /// Does nothing at zero BGM volume or on the last wave of a boss stage; the stage entry is
    /// picked by stage mode.
    /// </summary>
    public void PlayBGM()
    {
        if (pd.bgmVolume > 0f)
        {
            if (monCamp.isLastWave && monCamp.isBossStage)
            {

            }
            else
            {
                StageEntryDB stageDB = null;
                if (gd.stageMode == GameType.E_StageMode.GOBLIN)
                {
                    stageDB = gd.GetGoblinStageEntry();
                }
                else if (gd.stageMode == GameType.E_StageMode.DUNGEON)
                {
                    stageDB = gd.GetChallengeEntry(gd.curDungeonNo);
                }
                else
                {
                    stageDB = gd.GetStageEntry(pd.curStageNo);
                }
                if (stageDB != null)
                {
                    // The clip is loaded only when the track name differs from bgmName, so calling
                    // this each stage does not restart music that is already playing; StopBGM
                    // clears the name to force a reload.
                    if (bgmName != stageDB.BgmNormal)
                    {
                        bgmName = stageDB.BgmNormal;
                        AudioClip clip = Resources.Load("Sounds/BGM/" + stageDB.BgmNormal) as AudioClip;
                        if (clip != null)
                        {
                            PlayBGM(clip);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike PlayBGM, this always restarts, and it stores the boss track name so a later PlayBGM
    /// switches back to the normal track.
    /// </summary>
    public void PlayBossBGM()
    {
        if (pd.bgmVolume > 0f)
        {
            StageEntryDB stageDB = null;
            if (gd.stageMode == GameType.E_StageMode.GOBLIN)
            {
                stageDB = gd.GetGoblinStageEntry();
            }
            else if (gd.stageMode == GameType.E_StageMode.DUNGEON)
            {
                stageDB = gd.GetChallengeEntry(gd.curDungeonNo);
            }
            else
            {
                stageDB = gd.GetStageEntry(pd.curStageNo);
            }
            if (stageDB != null)
            {
                bgmName = stageDB.BgmBoss;
                AudioClip clip = Resources.Load("Sounds/BGM/" + stageDB.BgmBoss) as AudioClip;
                if (clip != null)
                {
                    PlayBGM(clip);
                }
            }
        }
    }

    /// <summary>
    /// Plays at the saved BGM volume with looping on.
    /// </summary>
    private void PlayBGM(AudioClip clip)
    {
        au.volume = pd.bgmVolume;
        au.clip = clip;
        au.loop = true;
        au.Play();
    }

    public void StopBGM()
    {
        bgmName = null;
        au.Stop();
    }

    // Mag Effect
    public void ZoomCamera(float s)
    {
        tkCamera.ZoomFactor = s;
    }

	// Set TimeScale
	public void SetTimeScale(float scale)
	{
		Time.timeScale = scale;
	}

	/// <summary>
	/// Priority in the play scene: artifact speed, then the amplifier speed for pd.timeAmpliLevel,
	/// then 1; other scenes always get 1.
	/// </summary>
	public void ResetTimeScale()
	{
		if ( gd.curScene == GameType.E_SceneType.GAME_PLAY )
		{
			if ( artiTimeScale != 0f )
			{
				Time.timeScale = artiTimeScale;
			}
			else if ( um.isAmpliTime )
			{
				Time.timeScale = gd.gameSpeedDBList[pd.timeAmpliLevel].Speed;
			}
			else if ( Time.timeScale != 1f )
			{
				Time.timeScale = 1f;
			}
		}
		else
		{
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so childCount and the child indices stay
	/// stable while this loop runs.
	/// </summary>
	public void ClearMonLayer()
	{
		if ( monsterLayer != null )
		{
			for ( int i = 0; i < monsterLayer.transform.childCount; i++)
			{
				Transform t = monsterLayer.transform.GetChild(i);
				if ( t != null )
				{
					Destroy(t.gameObject);
				}
			}
		}
	}

	private void ClearActingLayer()
	{
		for ( int i = 0; i < actingLayer.transform.childCount; i++)
		{
			Transform t = actingLayer.transform.GetChild(i);
			if ( t != null )
			{
				Destroy(t.gameObject);
			}
		}
	}

	/// <summary>
	/// Children are sent Clear rather than destroyed, so each reward object handles its own
	/// removal; objects with no Clear receiver are skipped.
	/// </summary>
	public void ClearRewardLayer()
	{
		for ( int i = 0; i < rewardLayer.transform.childCount; i++)
		{
			Transform t = rewardLayer.transform.GetChild(i);
			if ( t != null )
			{
				t.gameObject.SendMessage("Clear", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

    public void ClearShotLayer()
    {
        for (int i = 0; i < shotLayer.transform.childCount; i++)
        {
            Transform t = shotLayer.transform.GetChild(i);
            if (t != null)
            {
                Destroy(t.gameObject);
            }
        }
    }

	/// <summary>
	/// NextStage and PrevStage switch the mode back to NORMAL.
	/// </summary>
	public void PlayGoblinStage()
	{
		gd.stageMode = GameType.E_StageMode.GOBLIN;
		ResetGame();
	}

	/// <summary>
	/// Saves first and resets the time scale to 1, so the main scene does not inherit a speed buff.
	/// </summary>
	public void GoMain()
	{
		pd.SaveHero();
		pd.SaveStage();
		pd.SaveBuffTime();

		SetTimeScale(1f);
		ClearRewardLayer();
		ClearMonLayer();
		um.cLoading.LoadLevel("MainScene");
	}

	// Next Stage
	public bool NextStage()
	{
		// Returns false when it has sent the player to the main scene and true when play
		// continues. Goblin mode returns to NORMAL without advancing, and dungeon mode leaves only
		// after a boss.
		if ( gd.stageMode == GameType.E_StageMode.GOBLIN )
		{
			gd.stageMode = GameType.E_StageMode.NORMAL;
		}
		else if ( gd.stageMode == GameType.E_StageMode.DUNGEON )
		{
			if ( gd.isDungeonBoss )
			{
				gd.dungeonPoint = 0;
				GoMain();
				return false;
			}
		}
		else
		{			
			// Stage 50000 becomes 50001, which hits the cap, stays at 50001 and goes to main.
			pd.curStageNo++;
			if ( pd.curStageNo >= 50001 )
			{
				pd.curStageNo = 50001;
				GoMain();
				return false;
			}
			gd.CheckUnlockDungeonSlot(pd.maxStage, pd.curStageNo);
		}

		// When this UI object is active, the game goes to main after the stage change; GoMain
		// saves the new stage.
		if ( um.checkGoMain.activeSelf )
        {
            GoMain();
			return false;
		}
		pd.SaveStage();
		pd.SaveHero();
		pd.SaveBuffTime();

        return true;
	}

	// Prev Stage
	public bool PrevStage()
	{
		// At a stage ending in 1 (1, 11, 21...) the number is kept and the stage is replayed
		// through ResetGame; otherwise it drops by one, so 15 becomes 14, with a floor of 1.
		if ( gd.stageMode == GameType.E_StageMode.GOBLIN )
		{
			gd.stageMode = GameType.E_StageMode.NORMAL;
		}
		else if ( pd.curStageNo % 10 == 1 )
		{
			ResetGame();
		}
		else
		{
			pd.curStageNo--;
			if ( pd.curStageNo < 1 )
			{
				pd.curStageNo = 1;
			}
		}

		if ( um.checkGoMain.activeSelf )
        {
            GoMain();
			return false;
		}
		pd.SaveHero();
		pd.SaveStage();
		pd.SaveBuffTime();

        return true;
	}

	/// <summary>
	/// Rebuilds the current stage in order: state flags, dungeon stage or penalty button, time
	/// scale, map, layer cleanup, camps, music and UI fade.
	/// </summary>
	public void ResetGame()
	{
        // Only every fifth reset triggers the unload and collection.
        GC();

        summonMonCount = 0;
        isPause = false;
		bClear = false;
		gd.isDefeat = false;

		if ( gd.stageMode == GameType.E_StageMode.DUNGEON )
		{
			if ( gd.isDungeonBoss )
			{
				um.obj_BPGage.SetActive(false);
			}
			// Must come before ResetMap, because GetCurMapNum reads curDungeonNo to choose the
			// map.
			gd.curDungeonNo = gd.GetRandomChallengeStage();
		}
		else
		{
			if ( IsDeathPenaltyOn() )
			{
				um.SetUIButtonPenalty(true);
			}
			else
			{
				um.SetUIButtonPenalty(false);
			}
		}

        // Reapplies any artifact or amplifier speed after the previous stage.
        ResetTimeScale();

		// The SPEED_UP buff never survives a reset, even if time is left on it.
		if ( pd.buffTime[(int)GameType.E_ArtifactType.SPEED_UP] > 0f )
		{
			ClearArtifact(GameType.E_ArtifactType.SPEED_UP);
		}

		// ResetMap resets the zoom to 3 before the new map is shown.
		ResetMap();

        ClearMonLayer();
		ClearRewardLayer();
		ClearActingLayer();
        ClearShotLayer();

		if ( unitCamp != null )
		{
			unitCamp.PlayGame();
		}
		if ( monCamp != null )
		{
			monCamp.PlayGame();
		}
		PlayBGM();

		if ( um != null )
		{
			um.ResetData();
			um.StartFade();
		}

		// The stage dialog is checked 2 seconds after the reset, and only in NORMAL mode.
		if ( gd.stageMode == GameType.E_StageMode.NORMAL )
		{
			Invoke("CheckDialogSystem", 2f);
		}
	}

    /// <summary>
    /// A lighter reset that keeps the map, layers, time scale and unit camp; it only picks a new
    /// random challenge stage and restarts the monster camp and music.
    /// </summary>
    public void ResetDungeon()
    {
        GC();

        summonMonCount = 0;
        isPause = false;
        bClear = false;
        gd.isDefeat = false;

        if (gd.isDungeonBoss)
        {
            um.obj_BPGage.SetActive(false);
        }
        gd.curDungeonNo = gd.GetRandomChallengeStage();

        if (monCamp != null)
        {
            monCamp.PlayGame();
        }
        PlayBGM();
    }

	/// <summary>
	/// Dialogs are keyed by the stage number as a string and shown once: SetSpeechClear marks the
	/// stage, so later visits return early.
	/// </summary>
	private void CheckDialogSystem()
	{
		string stageNo = pd.curStageNo.ToString();
		if ( gd.speechEntryDBList.ContainsKey(stageNo) )
		{
			if (pd.speechClearList.ContainsKey(stageNo) && pd.speechClearList[stageNo] == true)
			{
				return;
			}
			SpeechEntryDB speechEntry = gd.speechEntryDBList[stageNo];
			um.OpenDialogSystem(speechEntry);
			pd.SetSpeechClear(stageNo);
		}
	}

    /// <summary>
    /// The 5th, 10th and later calls unload unused assets and force a collection; resetting the
    /// counter to 0 keeps it small.
    /// </summary>
    private void GC()
    {
        gc_count++;
        if (gc_count % 5 == 0)
        {
            gc_count = 0;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }

	/// <summary>
	/// Clears drops, stops both camps and the UI, then opens the defeat popup.
	/// </summary>
	public void GameOver()
	{
		ClearRewardLayer();
		unitCamp.StopGame();
		monCamp.StopGame();
		um.StopGame();
		um.OpenPopDefeat();
	}

	// Game clear
	public void GameClear()
	{
		// bClear stops a second clear in the same stage from granting rewards twice; ResetGame and
		// ResetDungeon reset it.
		if ( bClear )
		{
			Debug.Log("Check Multi Clear!");
			return;
		}
		bClear = true;

        unitCamp.StopGame();
        monCamp.StopGame();
        um.StopGame();

        // 1. calculate equip reward money in every StageEnd
        if ( gd.stageMode == GameType.E_StageMode.GOBLIN )
		{
			// A goblin stage pays only the gold its monsters gathered, with no boxes, and opens
			// the clear popup after 2 seconds.
			int totGold = monCamp.stageGold;
			ShowClearReward(null, totGold);
			Invoke("CoGameClear", 2f);
		}
		else if ( gd.stageMode == GameType.E_StageMode.DUNGEON )
		{
            um.ClearQuest();
            List<BoxData> dungeonBoxData;
            int[] dungeonMoneyData;
            // Boss rewards are looked up by tier index plus 1 and normal ones by curDungeonNo;
            // only the first three money values are shown.
            if (gd.isDungeonBoss)
            {
                dungeonBoxData = RewardMgr.Instance.GetBoxRewardBossDungeon(gd.dungeonTierIdx + 1);
                dungeonMoneyData = RewardMgr.Instance.GetMoneyBossDungeon(gd.dungeonTierIdx + 1);
                isFollowCamera = false;
                monCamp.isLastBoss = true;
            }
            else
            {
                dungeonBoxData = RewardMgr.Instance.GetBoxRewardDungeon(gd.curDungeonNo);
                dungeonMoneyData = RewardMgr.Instance.GetMoneyDungeon(gd.curDungeonNo);
            }

            if (PLogger.Instance._isLogStageGold)
            {
                PLogger.Log($"gold final: {monCamp.stageGold}");
            }

            int totalGold = monCamp.stageGold;
			ShowClearReward(dungeonBoxData, totalGold, dungeonMoneyData[0], dungeonMoneyData[1], dungeonMoneyData[2]);
            Invoke ("CoGameClear", 7f);
        }
        else
		{
            // Box and money rewards come from the stage tables, but gold comes from
            // GetGoldAfterStageClear with bonuses and penalty applied.
            List<BoxData> boxData = RewardMgr.Instance.GetBoxRewardStage(pd.curStageNo);
            int[] moneyData = RewardMgr.Instance.GetMoneyStage(pd.curStageNo);
			int totalGold = GetGoldAfterStageClear();

			// The penalty is removed only after totalGold has been computed, so clearing the death
			// stage is itself still penalized.
			if ( pd.curStageNo == pd.deathStageNo )
			{
				pd.CleanDeathPenalty();
			}

			ShowClearReward(boxData, totalGold, moneyData[0], moneyData[1], moneyData[2], moneyData[3]);
            // Every tenth stage waits 5 seconds if the last boss was reached and 2 otherwise;
            // other stages wait 1 second.
            if ( pd.curStageNo % 10 == 0 )
            {
                Invoke("CoGameClear", (monCamp.isLastBoss)? 5f:2f);
            }
            else
            {
                Invoke("CoGameClear", 1f);
            }
		}
	}

	private void CoGameClear()
	{
        ClearRewardLayer();
		um.OpenPopClear();
	}

	/// <summary>
	/// Returns the first band whose StageMin..StageMax range holds the stage, or null when none
	/// does.
	/// </summary>
	private StageWeightDB GetStageWeightDB(int stageNo)
	{
		for ( int i = 0; i < gd.stageWeightDBList.Count; i++ )
		{
			StageWeightDB db = gd.stageWeightDBList[i];
			if ( db.StageMin <= stageNo && stageNo <= db.StageMax )
			{
				return db;
			}
		}
		return null;
	}

	private int GetGoldWeightOfStageWeight(int stageNo)
	{
		for ( int i = 0; i < gd.stageWeightDBList.Count; i++ )
		{
			StageWeightDB db = gd.stageWeightDBList[i];
			if ( db.StageMin <= stageNo && stageNo <= db.StageMax )
			{
				return db.GoldWeight;
			}
		}
		return 0;
	}

	/// <summary>
	/// Stages up to 1000 read their row directly; later stages reuse the rows in cycles of 1000,
	/// scaled by a global value and the band weight, plus the band's flat add.
	/// </summary>
	public int GetGoldByStage()
	{
		int gold = 0;

		if ( pd.curStageNo <= 1000 )
        {
            gold = gd.stageEntryDBList[pd.curStageNo-1].Gold;
		}
		else
        {
                // For stage 1234, the row index is 1233 % 1000 = 233, and its Gold is multiplied
                // by globalDBList[35] * GoldWeight before GoldWeightAdd is added.
                StageWeightDB db = GetStageWeightDB(pd.curStageNo);
                float weight = gd.globalDBList[35] * db.GoldWeight;
                gold = (int)(gd.stageEntryDBList[(pd.curStageNo - 1) % 1000].Gold * weight) + db.GoldWeightAdd;
        }
        return gold;
	}

    /// <summary>
    /// Any recorded death turns on the exp and gold penalties.
    /// </summary>
    public bool IsDeathPenaltyOn()
    {
        return pd.deathCount > 0;
    }

    // profit loss percentage
    public float GetExpPenaltyRatioPercent()
    {
        // For example, 3 deaths at a decrement of 10 give 70; 6 deaths give 40, which is raised to
        // the minimum if that is higher, such as 50.
        int percent = 100 - (int)(pd.deathCount * gd.globalDBList[(int)GameType.E_GlobalData.EXP_PENAL_DECRE_RATIO_PER_COUNT]);
        if (percent < gd.globalDBList[(int)GameType.E_GlobalData.EXP_PENAL_MIN_RATIO])
        {
            percent = (int)gd.globalDBList[(int)GameType.E_GlobalData.EXP_PENAL_MIN_RATIO];
        }
        return percent;
    }

    private float GetExpPenaltyRatio()
    {
        return GetExpPenaltyRatioPercent() / 100.0f;
    }

    /// <summary>
    /// Applies the ratio from GetExpPenaltyRatioPercent to an exp amount while the penalty is on.
    /// </summary>
    public int GetExpAdjustingDeathPenalty(int originExp)
    {
        int exp = originExp;

        if (IsDeathPenaltyOn())
        {
            float ratio = GetExpPenaltyRatio();
            // Truncates the result, so 999 exp at 70% gives 699.
            exp = (int)(originExp * ratio);

            if (PLogger.Instance._isLogDeathPenalty)
            {
                PLogger.Log($"death(count:{pd.deathCount},stage:{pd.deathStageNo}), exp: {exp}, originExp: {originExp}, magnification: {ratio}");
            }
        }
        else
        {
            if (PLogger.Instance._isLogDeathPenalty)
            {
                PLogger.Log("no death count exp: " + exp);
            }
        }
        return exp;
    }

    // profit loss percentage
    public float GetGoldPenaltyRatioPercent()
    {
        // Same clamped formula as the exp version, with the gold table entries.
        int percent = 100 - (int)(pd.deathCount * gd.globalDBList[(int)GameType.E_GlobalData.GOLD_PENAL_DECRE_RATIO_PER_COUNT]);
        if (percent < gd.globalDBList[(int)GameType.E_GlobalData.GOLD_PENAL_MIN_RATIO])
        {
            percent = (int)gd.globalDBList[(int)GameType.E_GlobalData.GOLD_PENAL_MIN_RATIO];
        }
        return percent;
    }
    private float GetGoldPenaltyRatio()
    {
        return GetGoldPenaltyRatioPercent() / 100.0f;
    }

    /// <summary>
    /// Applies the gold ratio the same way, truncating the result.
    /// </summary>
    private int GetGoldAdjustingDeathPenalty(int originGold)
    {
        int gold = originGold;

        if (IsDeathPenaltyOn())
        {
            float ratio = GetGoldPenaltyRatio();
            gold = (int)(originGold * ratio);

            if (PLogger.Instance._isLogDeathPenalty)
            {
                PLogger.Log($"death(count:{pd.deathCount},stage:{pd.deathStageNo}), gold: {gold}, originGold: {originGold}, magnification: {ratio}");
            }
        }
        else
        {
            if (PLogger.Instance._isLogDeathPenalty)
            {
                PLogger.Log("no death count gold: " + gold);
            }
        }
        return gold;
    }

    /// <summary>
    /// The stage gold is computed once; the artifact and equipment bonuses are both based on that
    /// base value.
    /// </summary>
    private int GetGoldAfterStageClear()
    {
        int originGold = GetGoldByStage();
        int goldByArti = (originGold * arti_gold_per) / 100;
        int goldByEquip = (int)gd.GetOptionValue(originGold, GameType.E_EquipOption.GOLD_AMOUNT);
        // The bonuses are summed before the penalty, so the penalty also cuts them: 1000 base plus
        // 1000 from artifacts plus 200 from equipment gives 2200, which becomes 1540 at 70%.
        int totalGold = originGold + goldByArti + goldByEquip;

        if (PLogger.Instance._isLogStageGold)
        {
            PLogger.Log($"gold final: {totalGold}, original: {originGold}, byAds: {goldByArti}, byEquip: {goldByEquip}");
        }

        totalGold = GetGoldAdjustingDeathPenalty(totalGold);
        return totalGold; 
    }

	/// <summary>
	/// Ignored while paused; with goblinHunter set the stage starts directly, otherwise a popup
	/// asks first.
	/// </summary>
	public void OpenGoblinPotal()
	{
		if ( isPause == false )
		{
			if ( pd.goblinHunter )
			{
				PlayGoblinStage();
			}
			else
            {
                um.popGoblinPotal.SetActive(true);
			}
		}
	}

	// Change Map
	public void ResetMap()
	{
        // The zoom starts at 3 each time, and FadeZoom later tweens it to the stage's value.
        tkCamera.ZoomFactor = 3;

		int mapNo = GetCurMapNum();
		ChangeMap(mapNo);

        // In alone mode the map is hidden after ChangeMap has shown it.
        if (pd.isAloneMode == true)
        {
            curMap.SetActive(false);
        }
    }

	/// <summary>
	/// Returns 0 when no stage entry exists; int.Parse throws if the entry is not a number.
	/// </summary>
	private int GetCurMapNum()
	{
		int mapNo = 0;
		StageEntryDB stageEntryDB = null;
		if ( gd.stageMode == GameType.E_StageMode.GOBLIN )
		{
			stageEntryDB = gd.GetGoblinStageEntry();
		}
		else if ( gd.stageMode == GameType.E_StageMode.DUNGEON )
		{
			stageEntryDB = gd.GetChallengeEntry(gd.curDungeonNo);
		}
		else
		{
			stageEntryDB = gd.GetStageEntry(pd.curStageNo);
		}
		if ( stageEntryDB != null )
		{
			// A value such as "3/7/9" lists several maps; Random.Range with int bounds excludes
			// the upper one, so any of the three may be picked.
			string[] maps = stageEntryDB.MapNo.Split("/".ToCharArray());
			if ( maps.Length > 1 )
			{
				int randomIndex = Random.Range(0, maps.Length);
				mapNo = int.Parse(maps[randomIndex]);
			}
			else
			{
				mapNo = int.Parse(stageEntryDB.MapNo);
			}
		}
		return mapNo;
	}

    /// <summary>
    /// When the same number is asked for again, the existing instance is moved back to the origin
    /// and its parallax is reset instead of being reloaded.
    /// </summary>
    public void ChangeMap(int no)
	{
		if ( prevMapNo == no )
		{
			curMap.transform.localPosition = Vector3.zero;
			curMap.transform.localScale = Vector3.one;
			ParallaxMap map = curMap.GetComponent<ParallaxMap>();
			map.ResetMap ();
		}
		else
		{
			// If no prefab exists for the number, the old map and prevMapNo stay as they are.
			Object map = Resources.Load("Prefabs/Map/Map" + no );
			if ( map != null )
			{
				if ( curMap != null )
				{
					Destroy (curMap);
				}
				curMap = Instantiate(map) as GameObject;
				curMap.transform.parent = bgLayer.transform;
				curMap.transform.localPosition = Vector3.zero;
				curMap.transform.localScale = Vector3.one;
				ParallaxMap curMapComponent = curMap.GetComponent<ParallaxMap>();
				curMapComponent.ResetMap ();
				prevMapNo = no;
			}
		}
        // Reactivates the map in case alone mode hid it on an earlier reset.
        curMap.SetActive(true);
	
    }

	public void FadeZoom()
	{
		StageEntryDB stageEntryDB = null;
		if ( gd.stageMode == GameType.E_StageMode.GOBLIN )
		{
			stageEntryDB = gd.GetGoblinStageEntry();
		}
		else if ( gd.stageMode == GameType.E_StageMode.DUNGEON )
		{
			stageEntryDB = gd.GetChallengeEntry(gd.curDungeonNo);
		}
		else
		{
			stageEntryDB = gd.GetStageEntry(pd.curStageNo);
		}
		if ( stageEntryDB != null )
		{
			float zoom = stageEntryDB.ZoomFactor; 
			float duration = 1f;
			// Tweens the zoom from its current value, 3 after ResetMap, to the stage's value in
			// duration seconds.
			DOTween.To(()=> tkCamera.ZoomFactor, x=> tkCamera.ZoomFactor = x, zoom, duration);
		}
	}

    /// <summary>
    /// Splits the amount into small, medium and large drop objects; an amount of 0 spawns nothing.
    /// </summary>
    public void CreateItem(GameObject objPos, int itemNum, GameType.E_DropType type, float delay)
    {
        if (itemNum == 0)
        {
            return;
        }

        string itemName = type.ToString();
        Vector3 pos = new Vector3(objPos.transform.position.x, objPos.transform.position.y, objPos.transform.position.z - 1);
        bool bCreateFirst = false;

        // The medium and large counts are itemNum/10 and itemNum/100 capped at 5, not single
        // digits: 347 gives 7 small, 5 medium (34 capped) and 3 large, or 15 objects in all.
        int[] digits = new int[3];
        digits[0] = itemNum % 10;
        digits[1] = Mathf.Min(itemNum / 10, 5);
        digits[2] = Mathf.Min(itemNum / 100, 5);
        Vector3 scale = Vector3.one;

        for (int i = 0; i < digits.Length; i++)
        {
            if (i == 0)
            {
                scale = Vector3.one * 0.7f;
            }
            else if (i == 1)
            {
                scale = Vector3.one * 1f;
            }
            else
            {
                scale = Vector3.one * 1.3f;
            }

            for (int j = 0; j < digits[i]; j++)
            {
                // Takes an object from the pool and otherwise creates a new one named after the
                // drop type.
                GameObject obj = pool.Load(itemName);
                if (obj == null)
                {
                    obj = Rsc.Instance(itemName);
                    obj.name = itemName;
                }

                if (obj != null)
                {
                    obj.transform.parent = rewardLayer.transform;
                    obj.transform.position = pos;
                    obj.transform.localScale = scale;
                    DropItem item = obj.GetComponent<DropItem>();
                    // Only the first object spawned carries the full amount and the rest carry 0,
                    // so the reward is passed on once however many objects appear.
                    if (bCreateFirst == false)
                    {
                        item.SetData(itemNum, this, delay + j * 0.2f);
                        bCreateFirst = true;
                    }
                    else
                    {
                        item.SetData(0, this, delay + j * 0.2f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows each positive reward, then the boxes, all at the drop monster's position.
    /// </summary>
    public void ShowClearReward(List<BoxData> list, int gold = 0, int stone = 0, int awStone = 0, int ether = 0, int ticket = 0)
    {
        int[] rewards = new int[5];
        rewards[0] = gold;
        rewards[1] = stone;
        rewards[2] = awStone;
        rewards[3] = ether;
        rewards[4] = ticket;

        // Each reward shown increases the index, so gold appears at 0.5 s and the next shown
        // reward at 1.0 s.
        float displayIdx = 1;
        for (int i = 0; i < rewards.Length; i++)
        {
            if (rewards[i] > 0)
            {
                if (i == 0)
                {
                    CreateItem(monCamp.cDropMon.gameObject, rewards[i], GameType.E_DropType.GOLD, displayIdx * 0.5f);
                }
                else if (i == 1)
                {
                    CreateItem(monCamp.cDropMon.gameObject, rewards[i], GameType.E_DropType.STONE, displayIdx * 0.5f);
                }
                else if (i == 2)
                {
                    CreateItem(monCamp.cDropMon.gameObject, rewards[i], GameType.E_DropType.AW_STONE, displayIdx * 0.5f);
                }
                else if (i == 3)
                {
                    CreateItem(monCamp.cDropMon.gameObject, rewards[i], GameType.E_DropType.ETHER, displayIdx * 0.5f);
                }
                else
                {
                    CreateItem(monCamp.cDropMon.gameObject, rewards[i], GameType.E_DropType.TICKET, displayIdx * 0.5f);
                }
                displayIdx++;
            }
        }

        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Boxes follow the currency drops: with gold and stone shown the index is 3, so
                // the boxes appear at 0.9 s, 1.2 s and so on.
                CreateDropBox(monCamp.cDropMon.transform, list[i], (i + displayIdx) * 0.3f);
            }
        }
    }

    /// <summary>
    /// Same pool-then-instance pattern as CreateItem, with one box and normal scale.
    /// </summary>
    public void CreateDropBox(Transform transform, BoxData boxData, float delay)
    {
        string boxName = "BOX";
        Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
        GameObject obj = pool.Load(boxName);
        if (obj == null)
        {
            obj = Rsc.Instance(boxName);
            obj.name = boxName;
        }

        if (obj != null)
        {
            obj.transform.parent = rewardLayer.transform;
            obj.transform.position = pos;
            obj.transform.localScale = Vector3.one;
            DropBox box = obj.GetComponent<DropBox>();
            box.SetData(boxData, this, delay);
        }
    }

	private void CheckBuffTime()
	{
		for ( int i = 0; i < pd.buffTime.Length; i++ )
		{
			if ( pd.buffTime[i] > 0f )
			{
				// skip frames longer than 1.0 sec
                if (Time.unscaledDeltaTime < 1)
                {
                    pd.buffTime[i] -= Time.unscaledDeltaTime;
                }
				// ClearArtifact also sets the timer to 0, so an expired buff is handled once;
				// running timers only refresh the UI.
				if ( pd.buffTime[i] <= 0f )
				{
					ClearArtifact((GameType.E_ArtifactType)i);
				}
				else
				{
					um.SetArtifactTime((GameType.E_ArtifactType)i);
				}
			}
		}
	}

	/// <summary>
	/// Slot i in gd.buffList maps to type i + 1; types 1 to 3 also get an effect here, and any
	/// other type only updates the UI.
	/// </summary>
	public void SetAwBuff()
	{
		for ( int i = 0; i < gd.buffList.Length; i++ )
		{
			if ( gd.buffList[i] )
			{
				int typeIdx = 1 + i;
				um.SetAwBuff(typeIdx, i);

                if (typeIdx == 1)
                {
                    unitCamp.SetStatUp();
                } else if (typeIdx == 2)
                {
                    arti_lighting = true;
                }
                else if (typeIdx == 3)
                {
                    arti_meteor = true;
                }
            }
		}
	}

	/// <summary>
	/// The artifact type is read from the drop box before the box is opened.
	/// </summary>
	public void OkArtifactResult()
	{
		GameType.E_ArtifactType type = um.cDropArtifactBox.artiType;
		um.cDropArtifactBox.Open();

        SetArtifact(type);
	}

	/// <summary>
	/// Timed types, those at or below GOLD_2X_ADS in the enum, show their description and set a
	/// timer; the rest act at once.
	/// </summary>
	public void SetArtifact(GameType.E_ArtifactType artiType)
	{
		bool bLastBuff = false;
		ArtifactDB db = gd.artifactDBList[((int)artiType)];

		if ( (int)artiType <= (int)GameType.E_ArtifactType.GOLD_2X_ADS )
		{
			um.ShowDescArtifact(db, artiType);

			if ( pd.buffTime[(int)artiType] > 0f )	// if already exist buffTime -> last for more buffTime
			{
				bLastBuff = true;
			}
			// The timer is set to db.Sec and not added to, and bLastBuff records that a UI entry
			// already exists, so it is not added again.
			pd.buffTime[(int)artiType] = db.Sec;
		}

		if ( artiType == GameType.E_ArtifactType.SPEED_UP )
		{
			um.scene_speedUpEffect.gameObject.SetActive(true);
			unitCamp.SetSpeedUp();	//speedUp
            if (!bLastBuff)
            {
                um.SetArtifactBuff(db, artiType);
            }
        }
		else if ( artiType == GameType.E_ArtifactType.STAT_UP )
        {
			unitCamp.SetStatUp();
            if (!bLastBuff)
            {
                um.SetArtifactBuff(db, artiType);
            }
        }
        else if (artiType == GameType.E_ArtifactType.LIGHTING)
        {
			arti_lighting = true;
            if (!bLastBuff)
            {
                um.SetArtifactBuff(db, artiType);
            }
        }
        else if (artiType == GameType.E_ArtifactType.METEOR)
        {
			arti_meteor = true;
            if (!bLastBuff)
            {
                um.SetArtifactBuff(db, artiType);
            }
        }
        else if (artiType == GameType.E_ArtifactType.BLESS_ADS)
        {
			arti_bless = true;
			if ( !bLastBuff )
			{
				um.SetArtifactBuff(db, artiType);
			}
        }
		else if ( artiType == GameType.E_ArtifactType.GSPEED_2X_ADS )
		{
			// Taking one speed buff while the other runs clears the other and always applies the
			// new scale, even when the new one was already running.
			if ( pd.buffTime[(int)GameType.E_ArtifactType.GSPEED_3X_ADS] > 0f )
			{
				ClearArtifact(GameType.E_ArtifactType.GSPEED_3X_ADS);
				artiTimeScale = db.Param1;
				SetTimeScale(artiTimeScale);
				um.SetArtifactBuff(db, artiType);
			}
			else
			{
				if ( !bLastBuff )
				{
					artiTimeScale = db.Param1;
					SetTimeScale(artiTimeScale);
					um.SetArtifactBuff(db, artiType);
				}
			}
		}
		else if ( artiType == GameType.E_ArtifactType.GSPEED_3X_ADS )
		{
			if ( pd.buffTime[(int)GameType.E_ArtifactType.GSPEED_2X_ADS] > 0f )
			{
				ClearArtifact(GameType.E_ArtifactType.GSPEED_2X_ADS);
				artiTimeScale = db.Param1;
				SetTimeScale(artiTimeScale);
				um.SetArtifactBuff(db, artiType);
			}
			else
			{
				if ( !bLastBuff )
				{
					artiTimeScale = db.Param1;
					SetTimeScale(artiTimeScale);
					um.SetArtifactBuff(db, artiType);
				}
			}
		}
		else if ( artiType == GameType.E_ArtifactType.EXP_2X_ADS )
		{
			arti_exp_per = (int)db.Param1;
			if ( !bLastBuff )
			{
				um.SetArtifactBuff(db, artiType);
			}
		}
		else if ( artiType == GameType.E_ArtifactType.GOLD_2X_ADS )
		{
			arti_gold_per = (int)db.Param1;
			if ( !bLastBuff )
			{
				um.SetArtifactBuff(db, artiType);
			}
		}
		else if ( artiType == GameType.E_ArtifactType.STONE_ADS || artiType == GameType.E_ArtifactType.STONE )
		{
			// Currency artifacts drop their amount right away through the drop box.
			int money = (int)db.Param1;
            um.cDropArtifactBox.CreateItem(money, GameType.E_DropType.STONE);
		}
		else if ( artiType == GameType.E_ArtifactType.ETHER_ADS || artiType == GameType.E_ArtifactType.ETHER )
		{
			int money = (int)db.Param1;
            um.cDropArtifactBox.CreateItem((int)db.Param1, GameType.E_DropType.ETHER);
        }
		else if ( artiType == GameType.E_ArtifactType.GOLD )
		{
			// Gold is a percentage of the stage's gathered gold, so 500 with Param1 20 gives 100.
			int money = (int)((monCamp.stageGold * db.Param1) / 100f);
            um.cDropArtifactBox.CreateItem(money, GameType.E_DropType.GOLD);
		}
    }

    /// <summary>
    /// Zeroes the timer, removes the UI entry and undoes the effect that SetArtifact applied.
    /// </summary>
    public void ClearArtifact( GameType.E_ArtifactType type )
	{
		pd.buffTime[(int)type] = 0;
		um.ClearArtifactBuff(type);

		if ( type == GameType.E_ArtifactType.SPEED_UP )
		{
			um.scene_speedUpEffect.gameObject.SetActive(false);
			unitCamp.RestoreSpeedUp();
        }
		else if ( type == GameType.E_ArtifactType.STAT_UP )
        {
			unitCamp.RestoreStatUp();
        }
        else if (type == GameType.E_ArtifactType.LIGHTING)
        {
			arti_lighting = false;
        }
		else if ( type == GameType.E_ArtifactType.METEOR )
        {
			arti_meteor = false;
        }
        else if (type == GameType.E_ArtifactType.BLESS_ADS)
        {
			arti_bless = false;
        }
		else if ( type == GameType.E_ArtifactType.GSPEED_2X_ADS )
		{
			// With artiTimeScale at 0, ResetTimeScale falls back to the amplifier speed or 1.
			artiTimeScale = 0f;
			ResetTimeScale();
		}
		else if ( type == GameType.E_ArtifactType.GSPEED_3X_ADS )
		{
			artiTimeScale = 0f;
			ResetTimeScale();
		}
		else if ( type == GameType.E_ArtifactType.EXP_2X_ADS )
		{
			arti_exp_per = 0;
		}
		else if ( type == GameType.E_ArtifactType.GOLD_2X_ADS )
		{
			arti_gold_per = 0;
		}
	}

	/// <summary>
	/// Pauses while the ad shows; a finished ad grants the artifact, and a cancelled one only
	/// unpauses.
	/// </summary>
	public void OpenAds()
	{
		isPause = true;
		ADManager.Instance.Show(AdsFinished, AdsCanceld);
	}

	public void AdsCanceld()
	{
		isPause = false;
	}

	public void AdsFinished()
	{
		isPause = false;
		OkArtifactResult();
	}

	public void OkRebirthResult()
	{
		// The soul reward is read for the stage the player is leaving; a better rebirth spends
		// stones and adds a percentage, so 200 soul with a bonus of 50 gives 300.
		int rewardSoul = (int)gd.GetStageAbility(pd.curStageNo, GameType.E_StageAbility.SOUL);
		if ( gd.isRebirthBetter )
		{
			pd.AddStone( -(int)gd.globalDBList[43] );
			pd.AddSoul( rewardSoul + (int)( rewardSoul * (gd.globalDBList[42]/100f)) );
		}
		else
		{
			pd.AddSoul( rewardSoul );
		}
		// The stage is recorded before it is set back to 1.
		gd.rebirthStage = pd.curStageNo;

		pd.curStageNo = 1;					//go back to 1stage
		pd.heroData.Exp = 0;				//to zero
		pd.SaveStage();
		pd.SaveHero();
		pd.SaveBuffTime();
		pd.AddRebirthNum(1);

		pd.CleanDeathPenalty();
	}

	/// <summary>
	/// Skipped in alone mode or when there is no prefab; the effect is destroyed after 1 second.
	/// </summary>
	public void DieEffect(GameObject prefab, Vector3 targetPos, int dir)
	{
		if ( prefab == null )
		{
			return;
		}
        if (pd.isAloneMode == true)
        {
            return;
        }

        GameObject obj = Instantiate(prefab);
		obj.transform.parent = shotLayer.transform;
		obj.transform.position = targetPos;

		Vector3 scale = obj.transform.localScale;
		// A negative dir mirrors the effect horizontally.
		scale.x = scale.x * dir;
		obj.transform.localScale = scale;

		int childCount = obj.transform.childCount;
		for ( int i = 0; i < childCount; i++ )
		{
			Transform child = obj.transform.GetChild(i);
			if ( child != null )
			{
				tk2dSpriteAnimator anim = child.GetComponent<tk2dSpriteAnimator>();
				if ( anim != null )
				{
					anim.Play();
				}
			}
		}
		Destroy(obj, 1f);
	}

	/// <summary>
	/// Only one shake runs at a time; later calls are dropped until it ends.
	/// </summary>
	public void ShakeCamera(int count = 1)
	{
		if ( bShake )
		{
			return;
		}
		bShake = true;

		StartCoroutine(CoShakeCamera(count, 0.03f));
	}

	public void ShakeCameraDelay(int count, float delay)
	{
		if ( bShake )
		{
			return;
		}
		bShake = true;

		StartCoroutine(CoShakeCamera(count, delay));
	}

	/// <summary>
	/// Each step moves the camera 0.1 units in a random direction and moves it back after the
	/// delay, which uses scaled time, so a faster game speed makes the shake shorter.
	/// </summary>
	IEnumerator CoShakeCamera(int count, float delay)
	{
		// Update does not move the camera while bShake is set, so this saved position stays valid
		// for the final restore.
		Vector3 orgCamPos = t_cam.position;
		for (int i = 0; i < count; i++)
        {
			float radius = 0.1f;
			int ang = Random.Range(0,360);
			float rx = radius * Mathf.Cos(Mathf.Deg2Rad * ang);
			float ry = radius * Mathf.Sin(Mathf.Deg2Rad * ang);
			Vector3 pos = orgCamPos;
			pos.x += rx;
			pos.y += ry;
			t_cam.position = pos;

			yield return new WaitForSeconds(delay);
			t_cam.position = orgCamPos;
		}
		t_cam.position = orgCamPos;
		bShake = false;
        yield return null;
    }
}
