/*
 * Drives the in-battle HUD. Awake sets up gauges, buff slots, potions and the booster for the
 * stage mode from pd and gd, and ResetData rebuilds the HUD at each stage start. The remaining
 * public methods are called from outside to update gauges, popups and cooldowns as play goes on.
 * Most cooldown buttons share one pattern: a flag or an IsInvoking check blocks reuse, the
 * sprite's fillAmount drops to 0, and an Invoke or InvokeRepeating callback refills it and clears
 * the flag. Timed steps such as clear, defeat, stage name and boss warning are chained through
 * Invoke by method name, so each string must match its Co* or On* method exactly.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class UIManager : MonoBehaviour
{
	// 참조 UI
	private PersistData pd = PersistData.GetInstance();
	/// <summary>
	/// Both pd and gd are fetched through GetInstance when the component is constructed, so they
	/// are already set when Awake runs.
	/// </summary>
	private GameData gd = GameData.GetInstance();
	public GameObject dim;
	public DialogSystem dialogSystem;
	public TutorSystem tutorSystem;
	public FadeAlpha cInterfaceAlpha;
	
	/// <summary>
	/// Hidden offsets for the HUD slide. When hidden, ui_top sits at local y +250 and ui_bottom at
	/// -350; when shown, both sit at 0.
	/// </summary>
	const float if_top_y = 250f;
	const float if_bottom_y = 350f;

	public GameObject ui_top;
	public GameObject ui_bottom;
	
	public GameManager gm;
	public LineMsg cLineMsg;
	
	// 상단 인터페이스 UI
	public GameObject boxButtons;
	public GameObject obj_waveGage;
	public GameObject obj_challengeGage;
	public GameObject obj_BPGage;
	public GameObject obj_playTime;
	public UILabel txt_playTime;
	public UILabel txt_stageTime;
	
	// 하단 인터페이스 UI
	public UISprite spr_attack;
	public UISprite spr_guard;
	public UITexture spr_skill;
	public UISprite spr_magic;
	public UILabel txt_skill_time;
	public UILabel txt_magic_time;
	public UILabel txt_hp_time;
	/// <summary>
	/// Maps each of the three buff slots under t_buffList to the artifact type it shows, with -1
	/// marking a free slot. Slot i is also used as the child index in t_buffList.GetChild(i).
	/// </summary>
	private int[] buffSlotList = new int[] { -1, -1, -1 };
	/// <summary>
	/// Indexed by the E_ArtifactType value. Each entry is the label showing that type's remaining
	/// time, or null when the type has no visible buff. Any type value used here must be below 9.
	/// </summary>
	private UILabel[] buffArtifactTimeList = new UILabel[9];
	
	public GameObject btnAutoPosion;
	public GameObject autoOnOff;
	public UISprite spr_backstep;
	public UISprite spr_dash;
	// 개량부스터
	public GameObject btn_ampli;
	public UILabel txt_ampli_time;
	public UILabel txt_ampli_cool_time;
	public UISprite spr_ampli_fg;
	public TweenRotation tw_ampli_eff;
	public AudioClip snd_ampli;
	public GameObject prefab_ampliEff;
	
	public GameObject btn_rebirth;

	// 버프시간
	public GameObject buff_speed;
	public Transform t_buffList;
	public UILabel[] buffTimeList;
	public UILabel txt_buff_speedTime;
	
	// 몬스터 체력
	public UISprite spr_mon_hp_fg;
	public UISprite spr_mon_hp_mg;
	public UILabel txt_mon_hp;
	public UILabel txt_mon_name;
	public UILabel txt_mon_level;
	public GameObject mon_hp_bossEff;
	public GameObject monHp;
	// 몬스터 기력
	public UISprite spr_mon_sp_fg;
	public GameObject monSp;
	
	// 스테이지몬스터 웨이브수
	public UISprite spr_wave_gage;
	// 위협수치
	public UISprite spr_challenge_gage;
	// BP
	public UISprite spr_bp_gage;
	
	// 주인공 레벨
	public UILabel txt_level;
	// 경험치
	public UISprite spr_exp_fg;
	// 체력
	public UISprite spr_hp_fg;
	public UISprite spr_hp_mg;
	public UILabel txt_hp_num;
	public UILabel txt_exp_num;
	
	// 재화
	public UILabel txt_gold;
	public UILabel txt_stone;
	public UILabel txt_key;
	// 상자
	public UILabel txt_box;
	public UILabel txt_box_msg;
	
	// 스테이지명
	public UILabel txt_title;
	public UILabel txt_stageName;
	public UILabel txt_stage;
	public UILabel txt_quest_count;
	public TweenAlpha tw_stageNameAlpha;
	
	// 포션
	public UILabel txt_use_hp_num;
	public AudioClip snd_posion;
	public UISprite spr_hp_potion;
	public tk2dSpriteAnimator anm_light_hp;

	// 콤보
	public UILabel txt_hit_num;
	
	// 팝업
	public GameObject popContinue;
	public GameObject popPause;
	public GameObject popRebirth;
	public PopArtifact cPopArtifact;
	public GameObject popGoblinPotal;
	public GameObject descArtifact;
	public Transform t_dialog;
	public GameObject checkGoMain;
	public UILabel txt_reserveMain;
	public GameObject scene_clear;
	public GameObject scene_defeat;
	public GameObject scene_warning;
	public GameObject scene_combo;
	public GameObject scene_dieFade;
	public GameObject scene_skillEffect;
	public GameObject scene_counterEffect;
	public Scene_SpeedUp scene_speedUpEffect;
	public GameObject scene_rebirth;

	public GameObject clearFade;
	public StartFade cStartFade;
	public Loading cLoading;
	public PopTimeAmpli cPopTimeAmpli;
	
	public UILabel lb_UIGoMain;
	
	// 제한
	public GameObject obj_btnPenalty;
	public GameObject obj_penalty;
	public UILabel lb_penalty;
	
	// internal
	const float btnRotAngleStep = 45f;
	/// <summary>
	/// True while the HUD slide tween runs. It blocks pausing and the boss HP shake until
	/// OnPlayInterfaceCompleted clears it.
	/// </summary>
	private bool bPlayingInterface;
	public bool bInterfaceOn { get; set; }
	
	// 백스텝
	public int backstepMaxCount { get; set; }
	/// <summary>
	/// Backsteps used since the last refill. It is compared with backstepMaxCount, which is set
	/// from outside this class.
	/// </summary>
	private int backstep_count;

	private bool bSkillCool;
	private bool bPosionCool;
	private float elapsedSkillTime;
	private float elapsedMagicTime;
	private float elapsedPosionTime;
	
	/// <summary>
	/// Magic cooldown in whole seconds, loaded by SetMagic. CoMagicTime counts up to it once per
	/// tick.
	/// </summary>
	int magicCoolTime;
	bool bMagicCool;

	public DropArtifactBox cDropArtifactBox { get; set; }

	private bool isGuardCool;
	
	private float stageTime;
	
	// 개량 부스터
	public int ampliTime { get; set; }
	private int ampliCoolTime { get; set; }
	public float elapsedAmpliTime { get; set; }
	public bool isAmpliCool { get; set; }
	public bool isAmpliTime { get; set; }
	/// <summary>
	/// Unscaled seconds gathered in Update toward the next one-second drop of pd.timeAmpliRemain.
	/// </summary>
	float elapsedSec;
	
	// 포션 자동사용
	public int posionNum { get; set; }

	// 자동 포션 사용
	public bool useAutoPosion { get; set; }

	private bool isStartFading;

	// 조이스틱 방향
	public bool isPressedForward { get; set; }
	public bool isPressedBackward { get; set; }

	// 보스 HP
	Vector3 orgBossHpPos;

	/// <summary>
	/// Depth given to the next speech bubble. It cycles 0, 2, 4, 6 and then wraps to 0.
	/// </summary>
	int dialogDepth;

	bool canDash;
	bool canBackStep;
	
	/// <summary>
	/// Boss gauge maximum for the current dungeon tier, set in Awake. While it is zero, CalcBPGage
	/// leaves the gauge unchanged.
	/// </summary>
	int maxBossPoint;
	
	// Awake is called once at start.
	void Awake()
	{
		dialogSystem.SetSpeechData(gd.speechDBList);
		
		tutorSystem.RegistUIObjects();
		tutorSystem.gameObject.SetActive(false);
		
		// Stores the HP bar's home position. SetMonGage and the end of a shake both return the bar
		// to it.
		orgBossHpPos = monHp.transform.localPosition;
		
		// While the intro flag is 0 the top button box stays hidden. A player already at stage 4
		// or later is marked as past the intro, the flag is saved, and the box is shown again.
		if(pd.intro == 0)
		{
			boxButtons.SetActive(false);
			
			if(pd.curStageNo >= 4)
			{
				pd.intro = 1;
				pd.SaveIntro();
				
				boxButtons.SetActive(true);
			}
		}
		
		// Dungeon mode shows the play timer, the challenge gauge and the BP gauge, and hides the
		// wave gauge, the buff list and the go-to-main toggle. The boss gauge maximum comes from
		// the tier entry at gd.dungeonTierIdx. Every other mode first restores artifact buffs that
		// still have time in pd.buffTime.
		if(gd.stageMode == GameType.E_StageMode.DUNGEON)
		{
			gd.playSecTime = 0;
			
			obj_playTime.SetActive(true);
			checkGoMain.transform.parent.gameObject.SetActive(false);
			
			obj_waveGage.SetActive(false);
			obj_challengeGage.SetActive(true);
			obj_BPGage.SetActive(true);
			
			// Reverses the fill direction of this gauge only.
			spr_challenge_gage.invert = true;
			
			t_buffList.gameObject.SetActive(false);
			
			TierDB tbEntry = gd.challengeTierDBList[gd.dungeonTierIdx];
			maxBossPoint = tbEntry.BossGauge;
			CalcBPGage();
		}
		else
		{
			InitArtifactBuf();
			
			obj_playTime.SetActive(false);
			
			obj_waveGage.SetActive(true);
			obj_challengeGage.SetActive(false);
			obj_BPGage.SetActive(false);
			
			t_buffList.gameObject.SetActive(true);
			
			checkGoMain.transform.parent.gameObject.SetActive(true);
		}
		
		SetBox();
		
		SetPotion();
		
		InitTimeAmpli();
	}
	
	void SetPotion()
	{
		// The battle count is pd.potion capped at the value in gd.globalDBList[53]. For example,
		// 12 owned with a cap of 10 gives 10. UsePosion lowers this local count and pd separately.
		posionNum = pd.potion;
		
		if(posionNum > (int)gd.globalDBList[53])
		{
			posionNum = (int)gd.globalDBList[53];
		}
		
		// The auto button exists only when auto potion is enabled in pd, and in that case it
		// starts switched on.
		if(pd.autoPotion == true)
		{
			btnAutoPosion.SetActive(true);
			
			useAutoPosion = true;
			autoOnOff.SetActive(true);
		}
		else
		{
			btnAutoPosion.SetActive(false);
		}
	}
	
	/// <summary>
	/// Repeating 0.1 s tick started by ResetData in the timed modes. It adds nothing while paused,
	/// once the hero is dead, or once the monster camp is clear. InvokeRepeating follows scaled
	/// time, so the counter tracks game time. In dungeon mode each tick also lets the unit camp
	/// advance its stage timer.
	/// </summary>
	void CoCalcPlayTime()
	{
		if(gm.isPause == false)
		{
			if(gm.unitCamp.IsHeroDie() || gm.monCamp.IsClear()) return;

			gd.playSecTime += 0.1f;
			 
			SetPlayTime();
			
			if(gd.stageMode == GameType.E_StageMode.DUNGEON)
			{
				gm.unitCamp.CalcStageTime();
			}
		}
	}

	public void InitArtifactBuf()
	{
		// Starts at COMBODAMAGE, so enum values before it are never restored here. Each later type
		// with positive remaining time gets a slot or the speed badge through SetArtifactBuff.
		// gd.artifactDBList is indexed by the same enum value.
		for (int i = (int)GameType.E_ArtifactType.COMBODAMAGE; i < pd.buffTime.Length; ++i)
		{
			if(pd.buffTime[i] > 0)
			{
				ArtifactDB db = gd.artifactDBList[i];
				SetArtifactBuff(db, (GameType.E_ArtifactType)i);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// While paused, neither the booster drain nor the Escape key is handled.
		if(gm.isPause == true) return;

		if(isAmpliTime == true)
		{
			// Counted with unscaledDeltaTime, so the one-second booster drain runs in real time
			// whatever Time.timeScale is.
			elapsedSec += Time.unscaledDeltaTime;
			if(elapsedSec >= 1f)
			{
				// Resets to 0 instead of subtracting one second, so any overshoot past one second
				// is dropped.
				elapsedSec = 0;
				
				SubmitTimeAmpliRemain();
			}
		}
		

		// Escape, which Unity also raises for the Android back button, opens the pause popup. It
		// does nothing during the intro or a tutorial, or while the pause or rebirth popup is
		// already open.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(pd.intro == 0) return;
			if(gd.isTutor == true) return;

			if(popPause.activeSelf == false && scene_rebirth.activeSelf == false)
			{
				OnClickPause();
			}
		}
	}
	
	
	/// <summary>
	/// Rebuilds the HUD for a new stage: money, level, monster bars, potion count, rebirth button,
	/// skill and magic icons, the backstep, dash and guard visuals, and the hidden HUD position. It
	/// also clears the backstep count, the guard cooldown and camera following.
	/// </summary>
	public void ResetData()
	{
		SetUIMoney();
		
		SetLevel();
		
		SetMonGage();
		
		txt_use_hp_num.text = posionNum.ToString();
		btn_rebirth.SetActive(false);
		// The rebirth button shows only in normal mode, and only once the current stage reaches
		// pd.minRebirthStage.
		if(gd.stageMode == GameType.E_StageMode.NORMAL)
		{
			if(pd.curStageNo >= pd.minRebirthStage)
			{
				btn_rebirth.SetActive(true);
			}
		}
		else if(gd.stageMode == GameType.E_StageMode.GOBLIN)
		{
			if(checkGoMain.activeSelf == true)
			{
				checkGoMain.SetActive(true);
			}
			else
			{
				checkGoMain.SetActive(false);
			}
		}
		
		UnitData heroData = pd.heroData;
		
		if(heroData != null)
		{
			txt_hp_num.text = heroData.HealthPoint + "/" + heroData.MaxHealthPoint;
			txt_exp_num.text = heroData.Exp + "/" + heroData.MaxExp;
		}

		SetSkill();
		SetMagic();
		
		backstep_count = 0;
		
		spr_backstep.alpha = 1f;
		spr_backstep.fillAmount = 1f;
		
		spr_dash.alpha = 1f;
		spr_dash.fillAmount = 1f;
		
		dialogDepth = 0;
		
		isGuardCool = false;
		spr_guard.alpha = 1f;
		
		gm.isFollowCamera = false;
		
		InitInterface();
		
		// Play-time ticking starts 2 s after the reset and repeats every 0.1 s, but only in
		// dungeon, AW_DUNGEON and LIMIT_CASTLE modes. StopGame cancels it.
		if(gd.stageMode == GameType.E_StageMode.DUNGEON || gd.stageMode == GameType.E_StageMode.AW_DUNGEON || gd.stageMode == GameType.E_StageMode.LIMIT_CASTLE)
		{
			InvokeRepeating("CoCalcPlayTime", 2f, 0.1f);
		}
	}
	
	public void OpenQuest()
	{
		txt_quest_count.text = "0/1";
		txt_quest_count.transform.parent.gameObject.SetActive(true);
	}
	
	public void ClearQuest()
	{
		txt_quest_count.text = "1/1";
	}
	
	/// <summary>
	/// Hides the monster HP and stamina bars, puts the HP bar back at its home position, and resets
	/// the HP fill to full and the stamina fill to empty.
	/// </summary>
	private void SetMonGage()
	{
		mon_hp_bossEff.SetActive(false);
		
		monHp.SetActive(false);
		monHp.transform.localPosition = orgBossHpPos;
		
		monSp.SetActive(false);
		
		Vector3 fill = Vector3.one;
		spr_mon_hp_fg.transform.localScale = fill;
		
		fill.x = 0f;
		spr_mon_sp_fg.transform.localScale = fill;
	}
	
	public void SetSkill()
	{
		// The skill button is hidden first, so it stays hidden unless every check below passes.
		spr_skill.transform.parent.gameObject.SetActive(false);
		
		EquipData equipSlot = pd.equipedSlot[pd.curEquipSlotIdx, 0];
		
		// The check needs an item in column 0 of the current equip slot, with a grade other than 1
		// and an unlocked skill. The icon then loads from Resources at
		// Textures/IconSkill/skill_<EquipId>.
		if(equipSlot != null && equipSlot.Grade != 1)
		{
			if(gd.IsUnlockSkill(equipSlot))
			{
				spr_skill.mainTexture = Resources.Load("Textures/IconSkill/skill_" + equipSlot.EquipId) as Texture;
				spr_skill.transform.parent.gameObject.SetActive(true);
			}
		}
	}

	private void SetMagic()
	{
		// pd.curMagicType is used as the index into gd.magicDBList. When the list is empty, the
		// previous cooldown and icon stay in place.
		if(gd.magicDBList.Count > 0)
		{
			MagicDB db = gd.magicDBList[pd.curMagicType];
			magicCoolTime = db.Cool;
			spr_magic.spriteName = db.MagicId;
		}
	}

	public void SetPlayTime()
	{
		float secTime = gd.playSecTime;
		
		// Splits the seconds into hours, minutes and seconds. For example, 3725.3 s gives 1, 2 and
		// 5, which shows as 01:02:05.0.
		int hour = (int)(secTime / 3600f);
		int min = (int)((secTime % 3600f) / 60);
		int sec = (int)((secTime % 60));
		
		txt_playTime.text = string.Format("{0:00}:{1:00}:{2:00.0}", hour, min, sec);
	}
	
	public void SetStageTime(float time, float max)
	{
		// Shows the time left, max - time, as mm:ss.s and drains the challenge gauge by the
		// fraction already used. For example, time 45 of max 120 shows 01:15.0 with a fill of 1 -
		// 0.375 = 0.625.
		float times = max - time;
		
		int min = (int)(times / 60f);
		float sec = (times % 60);
		
		txt_stageTime.text = string.Format("{0:00}:{1:00.0}", min, sec);
				
		spr_challenge_gage.fillAmount = 1f - (time / max);
	}
	
	public void StopGame()
	{
		CancelInvoke("CoCalcPlayTime");
		
		scene_speedUpEffect.gameObject.SetActive(false);
	}
	
	
	
	public void FollowCamera(float time)
	{
		// The delay runs in scaled time. ResetData turns camera following off again.
		Invoke("CoMoveCamera", time);
	}
	
	void CoMoveCamera()
	{
		gm.isFollowCamera = true;
	}

	// 보스등장 씬
	public void PlayBoss(bool isLastBoss)
	{
		// In dungeon mode nothing happens here. The last boss only switches to boss music right
		// away; any other boss gets the music and the warning scene through CoBossWarning 2 s
		// later.
		if(gd.stageMode == GameType.E_StageMode.DUNGEON)
		{
		}
		else
		if(isLastBoss == true)
		{
			gm.PlayBossBGM();
		}
		else
		{
			Invoke("CoBossWarning", 2f);
		}
	}
	
	public void DungeonBossWarning()
	{
		// Puts the boss entry effect on the hero and the stage effect at local z 10 under the
		// camera. It then starts boss music, shows the warning scene and shakes the camera.
		GameObject prefab = Resources.Load("Prefabs/BossScene/boss_enter_eff") as GameObject;
		GameObject obj = Instantiate(prefab) as GameObject;
		obj.transform.parent = gm.cHero.transform;
		obj.transform.localPosition = Vector3.zero;
		
		prefab = Resources.Load("Prefabs/BossScene/boss_stage_eff") as GameObject;
		obj = Instantiate(prefab) as GameObject;
		obj.transform.parent = gm.tkCamera.transform;
		obj.transform.localPosition = new Vector3(0f, 0f, 10f);
		
		gm.PlayBossBGM();
		scene_warning.SetActive(true);
		
		gm.ShakeCamera(30);
	}
	
	void CoBossWarning()
	{
		gm.PlayBossBGM();
		
		scene_warning.SetActive(true);
	}
	
	public void ShowBossStatus(string name)
	{
		SetMonName(name);
		
		mon_hp_bossEff.SetActive(true);
		
		monHp.SetActive(true);
		
		monSp.SetActive(true);
	}
	
	public void ShakeBossHp()
	{
		if(gm.isPause == true) return;
		// Skipped while paused, while the HUD is sliding, or during the start fade.
		if(bPlayingInterface == true || isStartFading == true) return;
		
		// Moves the bar 10 units right over 0.05 s. The end callback restores orgBossHpPos instead
		// of moving back 10, so overlapping shakes cannot leave the bar shifted.
		Tweener tween = monHp.transform.DOLocalMoveX(monHp.transform.localPosition.x + 10f, 0.05f).OnComplete(OnShakeBossHpFinish);
	}
	
	void OnShakeBossHpFinish()
	{
		monHp.transform.localPosition = orgBossHpPos;
		
	}

	void InitInterface()
	{
		// Puts both bars at their hidden offsets instantly, with no tween.
		Vector3 pos = ui_top.transform.localPosition;
		pos.y = if_top_y;
		ui_top.transform.localPosition = pos;
		
		pos = ui_bottom.transform.localPosition;
		pos.y = -if_bottom_y;
		ui_bottom.transform.localPosition = pos;
	}
	
	/// <summary>
	/// Slides the HUD in or out over 0.5 s. Each direction first snaps both bars to its start
	/// position, so a slide always covers the full distance even if the last one was cut short.
	/// Only the bottom tween's completion clears bPlayingInterface; both tweens have the same
	/// length. cInterfaceAlpha is played only when sliding in.
	/// </summary>
	public void PlayInterface(bool bIn)
	{
		const float moveTime = 0.5f;
		
		bPlayingInterface = true;
		
		if(bIn)
		{
			bInterfaceOn = true;
			
			Vector3 pos = ui_top.transform.localPosition;
			pos.y = if_top_y;
			ui_top.transform.localPosition = pos;
			
			Tweener tween = ui_top.transform.DOLocalMoveY(0f, moveTime);
			
			pos = ui_bottom.transform.localPosition;
			pos.y = -if_bottom_y;
			ui_bottom.transform.localPosition = pos;
			
			tween = ui_bottom.transform.DOLocalMoveY(0f, moveTime).OnComplete(OnPlayInterfaceCompleted);
			
			cInterfaceAlpha.Play(0f, 1f, 1f);
		}
		else
		{
			bInterfaceOn = false;
			
			Vector3 pos = ui_top.transform.localPosition;
			pos.y = 0f;
			ui_top.transform.localPosition = pos;
			
			Tweener tween = ui_top.transform.DOLocalMoveY(if_top_y, moveTime);
			
			pos = ui_bottom.transform.localPosition;
			pos.y = 0f;
			ui_bottom.transform.localPosition = pos;
			
			tween = ui_bottom.transform.DOLocalMoveY(-if_bottom_y, moveTime).OnComplete(OnPlayInterfaceCompleted);
		}
	}
	
	void OnPlayInterfaceCompleted()
	{
		bPlayingInterface = false;
	}
	
	public void OpenDialogSystem(SpeechEntryDB entry)
	{
		// Pauses play, sets the units to idle and slides the HUD out before the speech starts.
		// OnFinishDialogSystem reverses these steps.
		gm.isPause = true;
		
		gm.unitCamp.PlayIdle();
		
		PlayInterface(false);
		
		
		dialogSystem.Show(entry);
	}

	public void OnAction()
	{
		// dialogSystem.actionNum picks the side effect. 1 spawns a BombPack with a time of 5, and
		// 2 adds the F_1_Archer friend to the unit camp. Any other value does nothing.
		if(dialogSystem.actionNum == 1)
		{
			GameObject prefab = Resources.Load("prefabs/Effect/BombPack") as GameObject;
			GameObject obj = Instantiate(prefab) as GameObject;
			BombPack bombPack = obj.GetComponent<BombPack>();
			bombPack.time = 5f;
		}
		else if(dialogSystem.actionNum == 2)
		{
			FriendData db = gd.MakeFriendData("F_1_Archer");
			gm.unitCamp.AddFriend(db);
		}
	}
	
	public void OnFinishDialogSystem()
	{
		// Speech ids 4, 31 and 201 each load MainScene. Unless PersistData.IsLackBattery returns
		// true, each first stores a matching speech key in PlayerPrefs, and id 4 also marks the
		// intro as done. The resume steps below still run after LoadLevel is called.
		if(dialogSystem.speechId == "4")
		{
			pd.intro = 1;
			pd.SaveIntro();
			
			if(PersistData.IsLackBattery() == false)
			{
				PlayerPrefs.SetString("speech", "장비획득4");
				PlayerPrefs.Save();
			}

			cLoading.LoadLevel("MainScene");
		}
		else if(dialogSystem.speechId == "31")
		{
			if(PersistData.IsLackBattery() == false)
			{
				PlayerPrefs.SetString("speech", "장비획득31");
				PlayerPrefs.Save();
			}
			
			cLoading.LoadLevel("MainScene");
		}
		else if(dialogSystem.speechId == "201")
		{
			if(PersistData.IsLackBattery() == false)
			{
				PlayerPrefs.SetString("speech", "장비획득201");
				PlayerPrefs.Save();
			}
			
			cLoading.LoadLevel("MainScene");
		}

		gm.isPause = false;

		FollowCamera(1f);

		PlayInterface(true);
		
		gm.FadeZoom();
		
		// After speech 1, the tutorial description event fires 1 s later.
		if(dialogSystem.speechId == "1")
		{
			Invoke("Tutor_Desc", 1f);
		}
	}
	
	void Tutor_Desc()
	{
		tutorSystem.CheckEvent("tutor_desc", true);
	}
	
	public void OpenPopClear()
	{
		// Ignored while paused. A dungeon clear, or every tenth stage (10, 20, ...), shows the
		// clear scene for 2 s; other stages show clearFade for 1.2 s. Both paths end in
		// CoPopClearFinish.
		if(gm.isPause == false)
		{
			if(gd.stageMode == GameType.E_StageMode.DUNGEON)
			{
				scene_clear.SetActive(true);
				
				Invoke("CoPopClearFinish", 2f);
			}
			else
			{
				if(pd.curStageNo % 10 == 0)
				{
					scene_clear.SetActive(true);
					
					Invoke("CoPopClearFinish", 2f);
				}
				else
				{
					// 문페이드
					clearFade.SetActive(true);
					
					Invoke("CoPopClearFinish", 1.2f);
				}
			}
		}
	}
	
	void CoPopClearFinish()
	{
		gm.bClear = false;
		
		gm.isPause = false;
		scene_clear.SetActive(false);
		
		clearFade.SetActive(false);

		// Resets the game only when gm.NextStage returns true.
		if(gm.NextStage())
		{
			gm.ResetGame();
		}
	}
	
	public void OpenPopContinue()
	{
		popContinue.SetActive(true);
	}
	
	public void OpenPopDefeat()
	{
		gm.isPause = true;
		scene_defeat.SetActive(true);
		
		Invoke("CoPopDefeatFinish", 2f);
	}
	
	void CoPopDefeatFinish()
	{
		// Saves the hero first. Dungeon and LIMIT_CASTLE defeats then return to main, while other
		// modes unpause and go back a stage, resetting only when gm.PrevStage returns true.
		pd.SaveHero();
		
		scene_defeat.SetActive(false);
		
		if(gd.stageMode == GameType.E_StageMode.DUNGEON || gd.stageMode == GameType.E_StageMode.LIMIT_CASTLE)
		{	
			gm.GoMain();
		}
		else
		{
			gm.isPause = false;
			if(gm.PrevStage())
			{
				gm.ResetGame();
			}
		}
	}
	
	public void OnClickGoMain()
	{
		gm.GoMain();
	}

	public void OnClickReservMain()
	{
		// Ignored during the intro. The active state of checkGoMain is itself the reserved flag,
		// and the label turns grey while the flag is set.
		if(pd.intro == 0) return;

		if(checkGoMain.activeSelf == true)
		{
			checkGoMain.SetActive(false);
			txt_reserveMain.color = Color.white;
			cLineMsg.SetMsg(gd.GetTxt("TXT_CANCEL_GOMAIN"), 1f);
		}
		else
		{
			checkGoMain.SetActive(true);
			txt_reserveMain.color = Color.gray;
			cLineMsg.SetMsg(gd.GetTxt("TXT_PRESERV_GOMAIN"), 1f);
		}
	}

	public void SetLevel()
    {
		if(pd.heroData != null)
		{
			txt_level.text = pd.heroData.Level.ToString();
		}
	}
	
	public void SetUIMoney()
	{
		txt_gold.text = pd.gold.ToString();
		txt_stone.text = pd.stone.ToString();
		txt_key.text = pd.key.ToString();
	}
	
	public void SetBox()
	{
		// Shows boxes held against inventory capacity, and turns red with a warning once full. For
		// example, 5 held with 5 slots shows 5/5 in red.
		int num = pd.obtainedBoxList.Count;
		
		txt_box.text = num + "/" + pd.openBoxInvenNum;
		
		if(num >= pd.openBoxInvenNum)
		{
			txt_box.color = Color.red;
			txt_box_msg.gameObject.SetActive(true);
		}
		else
		{
			txt_box.color = Color.white;
			txt_box_msg.gameObject.SetActive(false);
		}
	}
	
	public void ShowStageName()
	{
		StageEntryDB entry = null;
		
		// Goblin mode uses its own stage entry and translated name. Dungeon mode shows a tier
		// label only on the boss stage, and it is 1-based, so index 0 reads as 1; otherwise it
		// hides the labels. Other modes show Stage.<n> alone.
		if(gd.stageMode == GameType.E_StageMode.GOBLIN)
		{
			entry = gd.GetGoblinStageEntry();
			
			if(entry != null)
			{
				txt_stage.text = "Stage." + pd.curStageNo;
				txt_stageName.gameObject.SetActive(true);
				txt_stageName.text = gd.ChangeLanguage(entry.Name);
				
				txt_title.text = entry.Name + "." + pd.curStageNo;
			}
		}
		else if(gd.stageMode == GameType.E_StageMode.DUNGEON)
		{
			if(gd.isDungeonBoss == true)
			{
				txt_stage.gameObject.SetActive(true);
				txt_stageName.gameObject.SetActive(true);
				txt_title.gameObject.SetActive(true);
				
				entry = gd.GetChallengeEntry(gd.curDungeonNo);
				if(entry != null)
				{
					txt_stage.text = "Boss";
					txt_stageName.text = "균열 " + (gd.dungeonTierIdx + 1) + "단계";
					txt_title.text = txt_stageName.text;
				}
			}
			else
			{
				txt_stage.gameObject.SetActive(false);
				txt_stageName.gameObject.SetActive(false);
				txt_title.gameObject.SetActive(false);
			}
		}
		else
		{
			entry = gd.GetStageEntry(pd.curStageNo);
			
			if(entry != null)
			{
				txt_stage.text = "Stage." + pd.curStageNo;
				txt_stageName.gameObject.SetActive(false);
				txt_title.text = txt_stage.text;
			}
		}

		// The name tween plays in every mode, and OnStageNameComplete resets it 1.5 s later.
		tw_stageNameAlpha.gameObject.SetActive(true);
		tw_stageNameAlpha.PlayForward();
		
		Invoke("OnStageNameComplete", 1.5f);
	}
	
	void OnStageNameComplete()
	{
		tw_stageNameAlpha.gameObject.SetActive(false);
		tw_stageNameAlpha.ResetToBeginning();
	}
	
	public void CalcBPGage()
	{
		// The fill is gd.dungeonPoint / maxBossPoint, so 30 of 120 gives 0.25. A negative or NaN
		// ratio becomes 0, and values above the maximum are not capped here.
		float now = gd.dungeonPoint;
		float max = maxBossPoint;
		
		if(max > 0)
		{
			float ratio = now / max;
			
			if(ratio <= 0 || float.IsNaN(ratio))
			{
				ratio = 0;
			}
			
			spr_bp_gage.fillAmount = ratio;
		}
	}

	public void CalcWaveGage()
	{
		// Both counts drop by one, so the first wave reads as empty and the last as full. For
		// example, wave 3 of 5 gives (3-1)/(5-1) = 0.5. A single-wave stage makes max 0, and the
		// gauge is then left unchanged.
		float now = gm.monCamp.curWave - 1;
		float max = gm.monCamp.maxWave - 1;
		
		if(max > 0)
		{
			float ratio = now / max;
			
			if(ratio <= 0 || float.IsNaN(ratio))
			{
				ratio = 0;
			}
			
			spr_wave_gage.fillAmount = ratio;
		}
	}

	public void CalcMonHpGage(BaseUnit cUnit)
	{		
		//몬스터 체력 정보 봉인
		if(pd.isAloneMode == true) return;
		
		if(cUnit != null)
		{
			// The stamina bar shows only for elite monsters.
			if(cUnit.monType == GameType.E_MonType.ELITE)
			{
				if(monSp.activeSelf == false)
				{
					monSp.SetActive(true);
				}
			}
			else
			{
				if(monSp.activeSelf == true)
				{
					monSp.SetActive(false);
				}
			}
			
			// The hit that reveals the bar also schedules CoHideMonHpBar 3 s later. That call
			// hides the bar again unless a boss is present.
			if(monHp.activeSelf == false)
			{
				monHp.SetActive(true);
				Invoke("CoHideMonHpBar", 3f);
			}
			
			SetMonName(cUnit.unitData.Name);
			
			double previous = cUnit.prevHealthPoint;
			double now = cUnit.unitData.HealthPoint;
			double max = cUnit.unitData.MaxHealthPoint;
			
			if(max > 0)
			{
				txt_mon_hp.text = "[ff0000]" + now + "[-]/" + max;

				float ratio = (float)(now / max);
				 
				if(ratio <= 0 || float.IsNaN(ratio))
				{
					ratio = 0;
				}
				
				// Both bars first jump to the previous HP ratio. The front bar then tweens to the
				// current ratio in 0.05 s, and the back bar catches up 0.2 s later, leaving a
				// trailing chunk for the damage. For example, 800 to 600 of 1000 sets both bars to
				// 0.8, and the front shrinks to 0.6.
				Vector3 local = Vector3.one;
				local.x = (float)(previous / max);
				
				spr_mon_hp_mg.transform.localScale = local;
				spr_mon_hp_fg.transform.localScale = local;
				spr_mon_hp_fg.transform.DOScaleX(ratio, 0.05f);
				
				// The IsInvoking check keeps rapid hits from stacking catch-up calls. The pending
				// call reads the front bar's scale when it fires.
				if(!IsInvoking("CoCalcMonHpMgGage"))
				{
					Invoke("CoCalcMonHpMgGage", 0.2f);
				}
			}
		}
	}

	void CoCalcMonHpMgGage()
	{
		spr_mon_hp_mg.transform.DOScaleX(spr_mon_hp_fg.transform.localScale.x, 0.2f);
	}
	
	void CoHideMonHpBar()
	{
		if(gm.monCamp.cBoss == null)
		{
			monSp.SetActive(false);
			monHp.SetActive(false);
		}
	}
	
	public void CalcMonSpGage(float num, float max)
	{
		if(max > 0)
		{
			// Sets the x scale to num/max, with negative or NaN becoming 0. The y and z scales
			// keep their values.
			float ratio = (float)(num / max);
			
			if(ratio <= 0 || float.IsNaN(ratio))
			{
				ratio = 0;
			}
			
			Vector3 fill = spr_mon_sp_fg.transform.localScale;
			fill.x = ratio;
			fill.y = spr_mon_sp_fg.transform.localScale.y;
			fill.z = spr_mon_sp_fg.transform.localScale.z;
			
			spr_mon_sp_fg.transform.localScale = fill;
		}
	}
	
	/// <summary>
	/// Uses the same two-bar trailing update as CalcMonHpGage. Unlike it, this ignores alone mode,
	/// always shows the stamina bar and never schedules the auto-hide.
	/// </summary>
	public void CalcBossHpGage(BaseUnit cUnit)
	{		
		if(cUnit != null)
		{	
			if(monSp.activeSelf == false)
			{
				monSp.SetActive(true);
			}
			
			if(monHp.activeSelf == false)
			{
				monHp.SetActive(true);
			}
			
			SetMonName(cUnit.unitData.Name);
			
			double previous = cUnit.prevHealthPoint;
			double now = cUnit.unitData.HealthPoint;
			double max = cUnit.unitData.MaxHealthPoint;
			
			if(max > 0)
			{
				txt_mon_hp.text = "[ff0000]" + now + "[-]/" + max;

				float ratio = (float)(now / max);
				if(ratio <= 0 || float.IsNaN(ratio))
				{
					ratio = 0;
				}
				
				Vector3 local = Vector3.one;
				local.x = (float)(previous / max);
				
				spr_mon_hp_mg.transform.localScale = local;
				spr_mon_hp_fg.transform.localScale = local;
				spr_mon_hp_fg.transform.DOScaleX(ratio, 0.05f);
				
				if(!IsInvoking("CoCalcBossHpMgGage"))
				{
					Invoke("CoCalcBossHpMgGage", 0.2f);
				}
			}
		}
	}

	void CoCalcBossHpMgGage()
	{
		spr_mon_hp_mg.transform.DOScaleX(spr_mon_hp_fg.transform.localScale.x, 0.2f);
	}
	
	public void CalcHpGage()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			float now = hero.unitData.HealthPoint;
			float max = hero.unitData.MaxHealthPoint;
			
			if(max > 0)
			{
				float ratio = now / max;
				if(ratio <= 0 || float.IsNaN(ratio))
				{
					ratio = 0;
				}
				
				// The front bar is set straight to the HP ratio, and the back bar tweens to match
				// it 0.2 s later. Each call queues its own catch-up invoke.
				Vector3 fill = spr_hp_fg.transform.localScale;
				fill.x = ratio;
				fill.y = spr_hp_fg.transform.localScale.y;
				fill.z = spr_hp_fg.transform.localScale.z;
				
				spr_hp_fg.transform.localScale = fill;
				
				txt_hp_num.text = now + "/" + max;
				
				Invoke("CoCalcHpMgGage", 0.2f);
			}
		}
	}
	
	void CoCalcHpMgGage()
	{
		spr_hp_mg.transform.DOScaleX(spr_hp_fg.transform.localScale.x, 0.2f);
	}
	
	public void CalcExpGage()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			double now = hero.unitData.Exp;
			double max = hero.unitData.MaxExp;
			
			if(max > 0)
			{
				// Sets the exp fill to Exp / MaxExp, with negative or NaN becoming 0. The label
				// shows both raw values.
				float ratio = (float)(now / max);
				if(ratio <= 0 || float.IsNaN(ratio))
				{
					ratio = 0;
				}
				
				spr_exp_fg.fillAmount = ratio;
				
				txt_exp_num.text = now + "/" + max;
			}
		}
	}

	public void HitCombo(int count)
	{
		//콤보 이펙트 봉인
		if(pd.isAloneMode == true) return;
		
		if(scene_combo.activeSelf == false)
		{
			scene_combo.SetActive(true);
		}
		
		txt_hit_num.text = count.ToString();
		
		// The count pops from 0.2 scale to 1 over 0.2 s. ResetCombo hides the combo scene.
		Vector3 scale = txt_hit_num.transform.localScale;
		scale.x = 0.2f;
		scale.y = 0.2f;
		txt_hit_num.transform.localScale = scale;
		
		txt_hit_num.transform.DOScale(1f, 0.2f);
	}
	
	public void OnPressHeroGuard()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			//튜토리얼에서 챕터 1일때. 
			if(pd.curStageNo == 1 && gm.um.tutorSystem.gameObject.activeSelf == true && pd.speechClearList.ContainsKey("tutor_counter") == false)
			{
				hero.StopGuard();
				hero.Tutor_GuradAttack();
				PlayCounterEffect();
				
				gm.um.tutorSystem.Finish_Counter();
				gm.um.tutorSystem.ClickEvent();
				
				return;
			}
			
			if(isGuardCool == true) return;
			
			if(hero.SetGuard() == false) return;
			
			// A guard that lands while the monster camp's mark window is open turns into a counter
			// attack at once.
			if(gm.monCamp.IsMarkTime() == true)
			{
				hero.StopGuard();
				hero.GuardAttack(GameType.E_AttackStyle.ATTACK_COUNTER);
				PlayCounterEffect();
			}
			
			// The cooldown starts here but only ends 0.3 s after release, so it covers the whole
			// time the guard is held.
			isGuardCool = true;
			spr_guard.alpha = 0.5f;
		}
	}

	public void OnReleaseHeroGuard()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			hero.StopGuard();
			
			if(hero.canGuardAttack == true)
			{
				hero.GuardAttack(GameType.E_AttackStyle.ATTACK_SHIELD);
			}

			// Restarting CoGuardCool on each release makes the 0.3 s run from the most recent
			// release. A shield attack follows only when the hero reports canGuardAttack.
			if(IsInvoking("CoGuardCool"))
			{
				CancelInvoke("CoGuardCool");
			}
			
			Invoke("CoGuardCool", 0.3f);
		}
	}

	void CoGuardCool()
	{
		spr_guard.alpha = 1f;
		isGuardCool = false;
	}
	
	
	public void OnPressForward()
	{	
		OnPressDash();
	}
	
	void CoCanDashTime()
	{
		canDash = false;
	}
	
	public void OnPressBackward()
	{
		OnPressBackStep();
	}

	void CoCanBackstep()
	{
		canBackStep = false;
	}
	
	public void OnPressBackStep()
	{
		// Refused when the hero is left of world x 0.5. The refusal message is not repeated while
		// one is already showing.
		if(gm.cHero.transform.position.x < 0.5f)
		{
			if(cLineMsg.IsShowing() == false)
			{
				cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_MOVE_BACK"), 1f);
			}
			
			return;
		}
		
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			// Each successful backstep counts toward backstepMaxCount. Reaching it greys the
			// button and starts a 45-step refill over hero.backStepCoolTime, and CoBackStepTime
			// then resets the count. With a maximum of 2, two backsteps are allowed before the
			// wait.
			if(backstep_count >= backstepMaxCount) return;
			
			if(hero.BackStep() == false) return;
			
			backstep_count++;
			
			if(backstep_count == backstepMaxCount)
			{
				spr_backstep.alpha = 0.5f;
				spr_backstep.fillAmount = 0f;
				
				InvokeRepeating("CoBackStepTime", 0f, (hero.backStepCoolTime / btnRotAngleStep));
			}
		}
	}
	
	void CoBackStepTime()
	{
		spr_backstep.fillAmount += (1f / btnRotAngleStep);
		
		if(spr_backstep.fillAmount >= 1f)
		{
			backstep_count = 0;
			
			spr_backstep.alpha = 1f;
			spr_backstep.fillAmount = 1f;
			
			CancelInvoke("CoBackStepTime");
		}
	}
	
	public void OnPressDash()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			// Dash has no count. It is blocked for as long as its refill invoke is running.
			if(IsInvoking("CoDashTime")) return;
		
			if(hero.Dash())
			{
				spr_dash.alpha = 0.5f;
				spr_dash.fillAmount = 0f;
				
				InvokeRepeating("CoDashTime", 0f, (hero.dashCoolTime / btnRotAngleStep));
			}
		}
	}
	
	void CoDashTime()
	{
		spr_dash.fillAmount += (1f / btnRotAngleStep);
		
		if(spr_dash.fillAmount >= 1f)
		{
			spr_dash.alpha = 1f;
			spr_dash.fillAmount = 1f;
			
			CancelInvoke("CoDashTime");
		}
	}
	
	
	public void OnPressHeroAttack()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			hero.AttackManual();
		}
	}
	
	public void SetAttackTime()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			spr_attack.alpha = 0.5f;
			spr_attack.fillAmount = 0f;
			
			// Greys the attack button and refills it over the current attack clip time.
			// CancelInvoke by name in CoAttackTime stops every pending CoAttackTime at once.
			float time = hero.curAttackClipTime / btnRotAngleStep;
			InvokeRepeating("CoAttackTime", 0f, time);
		}
	}
	
	void CoAttackTime()
	{
		spr_attack.fillAmount += (1f / btnRotAngleStep);
		
		if(spr_attack.fillAmount >= 1f)
		{
			spr_attack.alpha = 1f;
			spr_attack.fillAmount = 1f;
	
			CancelInvoke("CoAttackTime");
		}
	}

	void InitTimeAmpli()
	{
		btn_ampli.SetActive(true);

		// The booster resumes when its level is above 1 and time remains. The button stays hidden
		// until tutor_gspeed_buy_ok is in pd.speechClearList.
		if(pd.timeAmpliLevel > 1 && pd.timeAmpliRemain > 0)
		{
			SetTimeAmpli(true);
		}
		else
		{
			SetTimeAmpli(false);
		}
		
		if(pd.speechClearList.ContainsKey("tutor_gspeed_buy_ok") == false)
		{
			btn_ampli.SetActive(false);
		}
	}

	public void OnClickAmpli()
	{
		// Tapping while the booster runs stops it. Otherwise, before that tutorial key is cleared,
		// the tap also advances the tutorial. Then the booster starts, with sound and effect, when
		// level > 1 and time remains; if not, the purchase popup opens. gm.ResetTimeScale is
		// called after each start or stop.
		if(isAmpliTime)
		{
			StopAmpliTime();
		}
		else
		{
			if(pd.speechClearList.ContainsKey("tutor_gspeed_buy_ok") == false)
			{
				gm.um.tutorSystem.ClickEvent();
				gm.um.tutorSystem.CheckEvent("tutor_gspeed_buy", false);
			}
		
			if(pd.timeAmpliLevel > 1 && pd.timeAmpliRemain > 0)
			{
				if(snd_ampli != null) NGUITools.PlaySound(snd_ampli, pd.sfxVolume);
				
				CreateTimeAmpliEffect();
				
				SetTimeAmpli(true);
				
				gm.ResetTimeScale();
			}
			else
			{
				cPopTimeAmpli.SetData();
			}
		}
	}
	
	void CreateTimeAmpliEffect()
	{
		// The effect is parented under the button at 100x scale and destroyed after 1 s.
		GameObject obj = Instantiate(prefab_ampliEff);
		obj.transform.parent = btn_ampli.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one * 100;
		
		Destroy(obj, 1f);
	}
	
	void StopAmpliTime()
	{
		SetTimeAmpli(false);
		
		gm.ResetTimeScale();
	}

	void SubmitTimeAmpliRemain()
	{
		// Called once per real second from Update. The remaining seconds in pd drop by one, and
		// the booster stops at 0.
		pd.timeAmpliRemain--;
		if(pd.timeAmpliRemain <= 0)
		{
			StopAmpliTime();
		}
		else
		{
			SetUITimeAmpliRemain();
		}
	}

	void SetTimeAmpli(bool isActive)
	{
		isAmpliTime = isActive;
		SetUIActiveTimeAmpli(isAmpliTime);
		
		if(isAmpliTime)
		{
			SetUITimeAmpliRemain();
		}
	}

	void SetUIActiveTimeAmpli(bool isActive)
	{
		if(isActive)
		{
			spr_ampli_fg.fillAmount = 1f;
			tw_ampli_eff.gameObject.SetActive(true);
			txt_ampli_time.gameObject.SetActive(true);
		}
		else
		{
			spr_ampli_fg.fillAmount = 0f;
			tw_ampli_eff.gameObject.SetActive(false);
			txt_ampli_time.gameObject.SetActive(false);
		}
	}
	
	void SetUITimeAmpliRemain()
	{
		float now = pd.timeAmpliRemain;
		float max = gd.gameSpeedDBList[pd.timeAmpliLevel].Time;

		// Shows the remaining seconds as mm:ss and fills the icon by remaining over the level's
		// total. For example, 90 of 300 shows 01:30 with a fill of 1 - 210/300 = 0.3.
		int min = (int)(now / 60f);
		int sec = (int)(now % 60);
		txt_ampli_time.text = string.Format("{0:00}:{1:00}", min, sec);

		spr_ampli_fg.fillAmount = 1f - ((max - now) / max);
	}

	public void OnClickMagic()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			if(bMagicCool) return;
			
			// The cooldown starts whenever the magic attack is issued; there is no success check
			// like the skill's.
			hero.AttackMagic();

			txt_magic_time.gameObject.SetActive(true);
			
			bMagicCool = true;
			spr_magic.fillAmount = 0f;
			InvokeRepeating("CoMagicTime", 0f, 1f);
		}
	}
	
	void CoMagicTime()
	{
		// Counts whole seconds, and the first tick fires at once. With magicCoolTime 5, the label
		// shows 4, 3, 2, 1 and the magic resets on the fifth tick, 4 s after use.
		elapsedMagicTime += 1;
		if(elapsedMagicTime >= magicCoolTime)
		{
			ResetMagic();
		}
		else
		{
			spr_magic.fillAmount = elapsedMagicTime / magicCoolTime;
			txt_magic_time.text = (magicCoolTime - (int)elapsedMagicTime).ToString();
		}
	}
	
	public void ResetMagic()
	{
		elapsedMagicTime = 0;
		
		txt_magic_time.gameObject.SetActive(false);
		
		bMagicCool = false;
		spr_magic.alpha = 1f;
		spr_magic.fillAmount = 1f;
	
		CancelInvoke("CoMagicTime");
	}
	
	
	
	public void OnClickHeroSkill()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			if(gm.cHero.isDead) return;
			
			if(bSkillCool == true) return;
			
			if(hero.AttackSkillCombo() == false) return;
			
			txt_skill_time.gameObject.SetActive(true);
			
			bSkillCool = true;
			spr_skill.fillAmount = 0f;
			InvokeRepeating("CoSkillTime", 0f, 1f);
		}
	}

	void CoSkillTime()
	{
		// Ticks are skipped while paused, so a pause lengthens the wait. The first tick counts a
		// second at once, as in CoMagicTime.
		if(gm.isPause == true) return;
		
		elapsedSkillTime += 1f;
		if(elapsedSkillTime >= gm.cHero.skillCoolTime)
		{
			ResetSkill();
		}
		else
		{
			spr_skill.fillAmount = elapsedSkillTime / gm.cHero.skillCoolTime;
			txt_skill_time.text = ((int)gm.cHero.skillCoolTime - (int)elapsedSkillTime).ToString();
		}
	}

	public void ResetSkill()
	{
		elapsedSkillTime = 0f;
		
		txt_skill_time.gameObject.SetActive(false);
		
		bSkillCool = false;
		spr_skill.alpha = 1f;
		spr_skill.fillAmount = 1f;
	
		CancelInvoke("CoSkillTime");
	}
	
	// 포션 자동사용
	public void OnClickAutoPosion()
	{
		// Toggles only when auto potion is enabled in pd. The visibility of autoOnOff mirrors
		// useAutoPosion.
		if(pd.autoPotion == true)
		{
			if(autoOnOff.activeSelf == true)
			{
				useAutoPosion = false;
				
				autoOnOff.SetActive(false);
			}
			else
			{
				useAutoPosion = true;
				
				autoOnOff.SetActive(true);
			}
		}
	}
	
	public void OnClickUseHp()
	{
		HeroUnit hero = gm.cHero;
		if(hero != null)
		{
			if(gm.cHero.isDead) return;
			if(gm.unitCamp.IsFullHp()) return;
			
			UsePosion();
		}
	}
	
	public void UsePosion(bool bAuto = false)
	{
		// Does nothing when out of potions or still cooling down. bAuto chooses SetHpAuto over
		// SetHpUp. Both the stored count in pd and the local capped count drop by one.
		if(posionNum > 0)
		{
			if(bPosionCool == true) return;
			
			if(snd_posion != null) NGUITools.PlaySound(snd_posion, pd.sfxVolume);
			
			txt_hp_time.gameObject.SetActive(true);
			
			bPosionCool = true;
			
			if(bAuto == true)
			{
				gm.unitCamp.SetHpAuto();
			}
			else
			{
				gm.unitCamp.SetHpUp();
			}
			
			pd.AddPotion(-1);
			posionNum--;
			txt_use_hp_num.text = posionNum.ToString();
			
			spr_hp_potion.fillAmount = 0f;
			
			anm_light_hp.gameObject.SetActive(true);
			anm_light_hp.Play();
			
			InvokeRepeating("CoFinishHpUpTime", 0f, 0.5f);
		}
	}
	
	void CoFinishHpUpTime()
	{
		// For example, with posionCoolTime 3 the ticks at 0, 0.5, ... each add 0.5. The label
		// shows 3 minus whole elapsed seconds, and the cooldown ends when elapsed reaches 3, which
		// is 2.5 s after use.
		elapsedPosionTime += 0.5f;
		if(elapsedPosionTime >= gm.cHero.posionCoolTime)
		{
			elapsedPosionTime = 0;
			
			txt_hp_time.gameObject.SetActive(false);

			anm_light_hp.StopAndResetFrame();
			anm_light_hp.gameObject.SetActive(false);
			
			bPosionCool = false;
			
			spr_hp_potion.fillAmount = 1f;
			
			CancelInvoke("CoFinishHpUpTime");
		}
		else
		{
			spr_hp_potion.fillAmount = elapsedPosionTime / gm.cHero.posionCoolTime;
			txt_hp_time.text = (gm.cHero.posionCoolTime - (int)elapsedPosionTime).ToString();
		}
	}
	
	public void OnClickPause()
	{
		// Refused during a HUD slide or without a living hero. A running speed-up effect is
		// stopped before pausing.
		if(bPlayingInterface == true) return;
		if(gm.cHero == null || gm.cHero.isDead) return;
		
		if(scene_speedUpEffect.isActiveAndEnabled)
		{
			scene_speedUpEffect.Stop();
		}
		
		gm.isPause = true;
		popPause.SetActive(true);
	}
	
	public void OnClickRebirth()
	{
		if(gm.cHero == null || gm.cHero.isDead) return;
		
		popRebirth.SetActive(true);
	}
	
	public void SceneRebirthResult()
	{	
		gm.ClearRewardLayer();
		
		cLoading.LoadLevel("MainScene");
	}
	
	public DropArtifactBox Tutor_GenArtifactBox()
	{
		// Takes a box from gm.pool and puts it under the reward layer, 5 units right of the camera
		// with y and z set to 0.4. Its type is forced to LIGHTING. If the pool returns null, the
		// previously stored cDropArtifactBox is returned.
		GameObject obj = gm.pool.Load("ARTIFACT_BOX");
		if(obj != null)
		{
			obj.transform.parent = gm.rewardLayer.transform;
		
			Vector3 cpos = gm.t_cam.position;
			cpos.x += 5f;
			cpos.y = 0.4f;
			cpos.z = 0.4f;
			
			obj.transform.position = cpos;
			
			cDropArtifactBox = obj.GetComponent<DropArtifactBox>();
			cDropArtifactBox.SetData(gm, false);
			cDropArtifactBox.artiType = GameType.E_ArtifactType.LIGHTING;
		}
		
		return cDropArtifactBox;
	}
	
	public void DropArtifactBox(bool isAd)
	{
		// Places a box the same way as Tutor_GenArtifactBox, but passes isAd through and keeps the
		// type that SetData gives.
		GameObject obj = gm.pool.Load("ARTIFACT_BOX");
		if(obj != null)
		{
			obj.transform.parent = gm.rewardLayer.transform;
			
			Vector3 cpos = gm.t_cam.position;
			cpos.x += 5f;
			cpos.y = 0.4f;
			cpos.z = 0.4f;
			
			obj.transform.position = cpos;
			
			cDropArtifactBox = obj.GetComponent<DropArtifactBox>();
			cDropArtifactBox.SetData(gm, isAd);
		}
	}
	
	public void SetArtifactTime(GameType.E_ArtifactType type)
	{
		// Formats pd.buffTime for the type as mm:ss on its registered label, so 125 s shows 02:05.
		// Types with no registered label are skipped.
		int min = ((int)pd.buffTime[(int)type] / 60);
		int sec = ((int)pd.buffTime[(int)type] % 60);
		
		UILabel label = buffArtifactTimeList[(int)type];
		if(label != null)
		{
			label.text = string.Format("{0:00}:{1:00}", min, sec);
		}
	}

	public void ClearArtifactBuff(GameType.E_ArtifactType type)
	{
		// Unregisters the time label first. The two ad speed types hide the shared speed badge;
		// any other type frees the first slot that holds it.
		buffArtifactTimeList[(int)type] = null;
		
		if(type == GameType.E_ArtifactType.GSPEED_2X_ADS || type == GameType.E_ArtifactType.GSPEED_3X_ADS)
		{
			buff_speed.SetActive(false);
		}
		else
		{
			for(int i = 0; i < buffSlotList.Length; i++)
			{
				if(buffSlotList[i] == (int)type)
				{
					Transform parent = t_buffList.GetChild(i).Find("Active");
					parent.gameObject.SetActive(false);
				
					buffSlotList[i] = -1;
				
					break;
				}
			}
		}
	}
	
	// type : GameType.E_ArtifactType
	// idx : buff column index
	public void SetAwBuff(int type, int idx)
	{
		// Unlike SetArtifactBuff, the caller chooses the slot, and the remaining time is always
		// set to 60 s. The label shows db.Sec until SetArtifactTime overwrites it.
		float[] buffTime = { 60, 60, 60 };

		ArtifactDB db = gd.artifactDBList[type];
		
		pd.buffTime[type] = buffTime[idx];
		
		Transform parent = t_buffList.GetChild(idx).Find("Active");
		parent.gameObject.SetActive(true);
		
		UISprite sprite = parent.Find("spr_icon").GetComponent<UISprite>();
		sprite.spriteName = db.IconName;
		
		UILabel label = parent.Find("txt_time").GetComponent<UILabel>();
		label.text = db.Sec.ToString();
			
		label = parent.Find("txt_name").GetComponent<UILabel>();
		gd.SetLabelLanguage(label, db.Name);
		
		buffSlotList[idx] = type;
		
		buffArtifactTimeList[type] = buffTimeList[idx];
	}
	
	
	public void SetArtifactBuff(ArtifactDB db, GameType.E_ArtifactType type)
	{
		// Both ad speed types share the single speed badge and show either 2x or 3x. Other types
		// take the first free slot of the three; when all three are taken, the buff gets no slot
		// and no time label.
		if(type == GameType.E_ArtifactType.GSPEED_2X_ADS || type == GameType.E_ArtifactType.GSPEED_3X_ADS)
		{
			buff_speed.SetActive(true);
			
			if(type == GameType.E_ArtifactType.GSPEED_2X_ADS)
			{
				buff_speed.transform.Find("2x").gameObject.SetActive(true);
				buff_speed.transform.Find("3x").gameObject.SetActive(false);
			}
			else
			{
				buff_speed.transform.Find("2x").gameObject.SetActive(false);
				buff_speed.transform.Find("3x").gameObject.SetActive(true);
			}
			
			buffArtifactTimeList[(int)type] = txt_buff_speedTime;
		}
		else
		{
			for(int i = 0; i < buffSlotList.Length; i++)
			{
				if(buffSlotList[i] < 0)
				{
					Transform parent = t_buffList.GetChild(i).Find("Active");
					parent.gameObject.SetActive(true);
					
					UISprite sprite = parent.Find("spr_icon").GetComponent<UISprite>();
					sprite.spriteName = db.IconName;
					
					UILabel label = parent.Find("txt_time").GetComponent<UILabel>();
					label.text = db.Sec.ToString();
						
					label = parent.Find("txt_name").GetComponent<UILabel>();
					gd.SetLabelLanguage(label, db.Name);
					
					buffSlotList[i] = (int)type;
					
					buffArtifactTimeList[(int)type] = buffTimeList[i];
					
					break;
				}
			}
		}
	}
	
	
	public void ShowDescArtifact(ArtifactDB db, GameType.E_ArtifactType type)
	{
		descArtifact.SetActive(true);
		
		UISprite sprite = descArtifact.transform.Find("spr_icon").GetComponent<UISprite>();
		sprite.spriteName = db.IconName;

		UILabel label = descArtifact.transform.Find("txt_name").GetComponent<UILabel>();
		gd.SetLabelLanguage(label, db.Name);

		label = descArtifact.transform.Find("txt_desc").GetComponent<UILabel>();
		gd.SetLabelLanguage(label, db.Desc);
		
		// The description panel hides itself 3 s later.
		Invoke("CoDescArtifactFinish", 3f);
	}

	void CoDescArtifactFinish()
	{
		descArtifact.SetActive(false);
	}

	public void ResetCombo()
	{
		scene_combo.SetActive(false);
	}
	
	public void OpenDialog(BaseUnit cUnit, string text)
	{
		//말풍선 봉인
		if(pd.isAloneMode == true) return;
		
		// Allows one bubble per unit type: an existing child named DialogBox_<unitType> under
		// t_dialog blocks a new one. Each bubble starts with a 1.5 s time.
		if(cUnit == null) return;
		
		Transform find = t_dialog.Find("DialogBox_" + cUnit.unitType);
		if(find != null) return;
		
		string strDialogBase = "DialogBox";
		
		float time = 1.5f;
		
		GameObject obj = Rsc.Instance(strDialogBase);
		if(obj != null)
		{
			obj.name = "DialogBox_" + cUnit.unitType;
			
			DialogBox db = obj.GetComponent<DialogBox>();
			db.transform.parent = t_dialog;
			db.transform.localScale = Vector3.one;
			db.SetDepth(dialogDepth);
			db.StartDialogTime(cUnit, text, time);
			
			dialogDepth += 2;
			if(dialogDepth >= 8)
			{
				dialogDepth = 0;
			}
		}
	}
	
	public void PlayDieFade()
	{
		scene_dieFade.SetActive(true);
	}
	
	public void PlaySkillEffect()
	{
		scene_skillEffect.SetActive(true);
	}

	public void PlayCounterEffect()
	{
		scene_counterEffect.SetActive(true);
	}

	public void SetMonName(string name)
	{
		// The level shown is the monster camp's level, not a value from the unit itself.
		txt_mon_level.text = "LV." + gm.monCamp.monLevel;
		gd.SetStringLanguage(txt_mon_name, name);
	}

	// 전체 페이드
	public void StartFade()
	{
		ShowStageName();
		
		// isStartFading blocks the boss HP shake until StartFadeFinish clears it.
		isStartFading = true;
		cStartFade.gameObject.SetActive(true);
	}
	
	public void StartFadeFinish()
	{
		isStartFading = false;
		
		// If something paused the game during the fade, the camera follow, HUD slide and zoom are
		// all skipped.
		if(gm.isPause == false)
		{
			FollowCamera(0.5f);
			PlayInterface(true);
			gm.FadeZoom();
		}
	}
	
	public void OnClickAlone(GameObject go)
	{
		// go's active state is the toggle. pd.isAloneMode also turns off the monster HP bar, the
		// combo display and speech bubbles elsewhere in this class.
		if(go.activeSelf == true)
		{
			go.SetActive(false);
			pd.isAloneMode = false;
			cLineMsg.SetMsg(gd.GetTxt("TXT_RESET_BURNIN_MODE"), 2f);
		}
		else
		{
			go.SetActive(true);
			pd.isAloneMode = true;
			cLineMsg.SetMsg(gd.GetTxt("TXT_SET_BURNIN_MODE"), 2f);
		}
		
		SetAloneMode(pd.isAloneMode);
	}
	
	void SetAloneMode(bool bIdle)
	{
		Vector3 cpos = gm.tkCamera.transform.position;
		// Turning it on moves the camera to y -20 and hides the bottom HUD behind dim. Turning it
		// off restores y 0.56, shows the HUD and reactivates gm.curMap.
		if(bIdle == true)
		{
			cpos.y = -20f;
			dim.SetActive(true);
			ui_bottom.SetActive(false);
		}
		else
		{
			cpos.y = 0.56f;
			dim.SetActive(false);
			ui_bottom.SetActive(true);
			gm.curMap.SetActive(true);
		}
		
		gm.tkCamera.transform.position = cpos;
	}
	
	
	
	
	public void OnClickPenalty()
	{
		if(obj_penalty.activeSelf == true)
		{
			obj_penalty.SetActive(false);
		}
		else
		{
			obj_penalty.SetActive(true);
		}
	}
	
	public void SetUIButtonPenalty(bool bActive)
	{
		// The penalty popup closes whenever the button state is set.
		obj_btnPenalty.SetActive(bActive);
		
		obj_penalty.SetActive(false);
		if(bActive == true)
		{
			SetUIPenalty();
		}
	}

	void SetUIPenalty()
	{
        // Fills the text with the exp and gold percentages from gm and the step values stored in
        // gd.globalDBList[49] and [51].
        lb_penalty.text = string.Format("동일한 스테이지 반복 플레이시 패널티 적용\n" +
                                        "[FFD465FF]경험치[-]\n" +
										"{0} % 획득({1} % 씩 감소)\n" +
                                        "[FFD465FF]골드[-]\n" +
                                        "{2} % 획득({3} % 씩 감소)\n" +
                                        "[FFD465FF]보상[-]\n" +
                                        "한번 지급되면 더 이상 지급 되지 않음",
											gm.GetExpPenaltyRatioPercent(), gd.globalDBList[49],
											gm.GetGoldPenaltyRatioPercent(), gd.globalDBList[51]);
	}
}
