using UnityEngine;
using SmoothMoves;
using DG.Tweening;

/// <summary>
/// The player's hero: a bone animation that walks right and attacks on its own like the other
/// units, and that the battle buttons drive (attack, skill, magic, guard, dash, back step). Its
/// shots and clips come from the equipped weapon and sub gear, and it shares pd.heroData, so exp
/// and level go straight into the saved hero.
/// </summary>
public class HeroUnit : BaseUnit
{
	public BoneGuard cGuard;				// 방패 방어 표시...
	public SpeedUpEffect cSpeedUp;			// 속도 상승 표시...
	public LevelUpEffect cLevelUp;			// 레벨업 표시...

	public int counter_wp = 10;				// 반격으로 정예에게 주는 약화 포인트
	public int normal_wp = 1;				// 일반 공격으로 주는 약화 포인트
	public int dialogRate = 10;				// 피격시 대사 확율 (%)

	public float backStepCoolTime = 1.5f;
	public int backStepMaxCount = 2;		// 쿨타임 전에 연속으로 가능한 백스텝 수
	public float backStepDistance = 1.5f;
	public float backStepTime = 0.2f;
	public int posionCoolTime = 10;			// 물약 쿨타임 (초)

	public bool isGuard { get; set; }
	public bool canGuardAttack { get; set; }	// 방패 충전 완료 (가드 해제시 방패 공격)
	public bool isSkill { get; set; }
	public bool isEquipedShield { get; set; }
	public int blockDamageRate { get; set; }
	public AudioClip snd_block { get; set; }

	public float dashCoolTime { get; set; }
	public float skillCoolTime { get; set; }
	public float curAttackClipTime { get; set; }

	protected EquipWeapon cWeapon;
	protected BaseEquip cSubEquip;
	protected EquipShield cShield;
	protected EquipSub cSub;

	protected string clip_name_guard = "guard";
	protected string clip_name_back = "back";

	bool isDash;
	int attackIdx;
	int skillIdx;
	float elapsedGuardTime;

//------------------------------------
// 초기화
//------------------------------------
	protected override void InitAnimator()
	{
		bone_animation = transform.Find("bone_unit").GetComponent<BoneAnimation>();
		if (bone_animation != null)
		{
			// The attack clips' user triggers fire the shots, as tk2d clip events do for the other units.
			bone_animation.RegisterUserTriggerDelegate(BoneAnimationEventTrigger);
			clip_name_attack = "attack";
			clip_name_move = "move";
			clip_name_idle = "idle";
			clip_name_fall = "fall";
		}
	}

	public void BoneAnimationEventTrigger(UserTriggerEvent evt)
	{
		AnimationTrigger(evt.animationName);
	}

	void Start()
	{
		unitType = GameType.E_UnitType.HERO;

		SetDirection(1);

		groundPosY = transform.position.y;

		// The UI allows this many back steps before their cool time.
		gm.um.backstepMaxCount = backStepMaxCount;

		LoadEquip();
	}

	/// <summary>
	/// Loads the gear of the current equip slot: the weapon (W_BASE when the slot is empty) gives
	/// the clips, the attack combo, the skill combo and the dash; the sub is a shield (guard and
	/// shield attack) or a sub weapon (counter attack). Cool times come from the weapon's table
	/// row.
	/// </summary>
	public void LoadEquip()
	{
		EquipData data = pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.WEAPON];
		string weaponId = (data == null) ? "W_BASE" : data.EquipId;

		EquipDB weaponDB = gd.GetEquipDB(weaponId, GameType.E_EquipType.WEAPON);
		if (weaponDB != null)
		{
			dashCoolTime = weaponDB.DashCoolTime;
			skillCoolTime = weaponDB.CoolTime - gd.GetOptionValue(weaponDB.CoolTime, GameType.E_EquipOption.SKILL_COOL_DOWN)
				- gd.GetOptionValue(weaponDB.CoolTime, GameType.E_EquipOption.WEAPON_SKILL_COOL_DOWN);
		}

		if (cWeapon != null)
		{
			Destroy(cWeapon.gameObject);
		}
		cWeapon = AttachEquip("Weapon", weaponId).GetComponent<EquipWeapon>();

		clip_name_move = cWeapon.clip_name_move.ToString();
		clip_name_idle = cWeapon.clip_name_idle.ToString();
		clip_name_guard = cWeapon.clip_name_guard.ToString();
		clip_name_fall = cWeapon.clip_name_fall.ToString();
		clip_name_back = cWeapon.clip_name_back.ToString();
		stopRange = cWeapon.stopRange;

		if (cWeapon.pos_shot_attack != null)
		{
			pos_shot = cWeapon.pos_shot_attack;
		}
		if (cWeapon.pos_shot_skill != null)
		{
			pos_shot_skill = cWeapon.pos_shot_skill;
		}

		attackIdx = 0;
		SetAttackSet();
		if (prefab_shot != null)
		{
			shotRange = prefab_shot.GetComponent<ShotBase>().shotRange;
		}

		// 보조 장비: BaseEquip is the one component type of both kinds of sub gear.
		if (cSubEquip != null)
		{
			Destroy(cSubEquip.gameObject);
			cSubEquip = null;
		}

		data = pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.SUB];
		if (data != null)
		{
			cSubEquip = AttachEquip("Sub", data.EquipId).GetComponent<BaseEquip>();
		}
		cShield = cSubEquip as EquipShield;
		cSub = cSubEquip as EquipSub;

		isEquipedShield = (cShield != null);
		if (isEquipedShield)
		{
			blockDamageRate = cShield.blockDamageRate;
			snd_block = cShield.snd_block;
			clip_name_guard = cShield.clip_name_shield.ToString();
		}

		SetAniAttackSpeed();

		AniPlay(clip_name_idle);
	}

	// Gear prefabs are Resources/Prefabs/Equip/<Weapon|Sub>/<EquipId>, carried under the hero so
	// that their shot positions move with it.
	GameObject AttachEquip(string kind, string equipId)
	{
		GameObject obj = Instantiate(Resources.Load("Prefabs/Equip/" + kind + "/" + equipId)) as GameObject;
		obj.name = kind;
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;

		return obj;
	}

	// The next attack of the weapon's combo becomes the current clip and shot.
	void SetAttackSet()
	{
		if (cWeapon.shot_attack != null && cWeapon.shot_attack.Length > 0)
		{
			RefShotSet set = cWeapon.shot_attack[attackIdx % cWeapon.shot_attack.Length];
			clip_name_attack = set.clip_name.ToString();
			prefab_shot = set.prefab_shot;
		}
	}

	/// <summary>
	/// The attack clips play at unitData.AttackSpeed (1 is the clip's own speed).
	/// </summary>
	public void SetAniAttackSpeed()
	{
		if (cWeapon == null || cWeapon.shot_attack == null)
		{
			return;
		}

		for (int i = 0; i < cWeapon.shot_attack.Length; ++i)
		{
			bone_animation[cWeapon.shot_attack[i].clip_name.ToString()].speed = unitData.AttackSpeed;
		}
	}

//------------------------------------
// 갱신
//------------------------------------
	void Update()
	{
		if (CheckPause()) { return; }

		if (gd.isDefeat) { return; }

		if (CheckUnabled()) { return; }

		attackElapsedTime += Time.deltaTime;

		if (isSkill)
		{
			UpdateSkill();
			return;
		}

		if (isGuard)
		{
			UpdateGuard();
			return;
		}

		// A dash or a back step (or an attack's slide) runs to its end.
		if (tweenSlide != null) { return; }

		if (isDash)
		{
			if (AniIsPlaying(clip_name_attack)) { return; }

			// The dash clip is a move clip, so the attack clip is set back before walking again.
			isDash = false;
			SetAttackSet();
		}

		if (IsStop())
		{
			if (AniIsPlaying(clip_name_attack) == false)
			{
				attackDelayTime = unitData.AttackDelay + debufElectricValue;

				// 공격 대기 시간
				if (attackElapsedTime >= attackDelayTime)
				{
					AttackCombo(GameType.E_AttackStyle.ATTACK_NORMAL);
				}
				else
				{
					if (AniIsPlaying(clip_name_idle) == false && bHitedAni == false)
					{
						AniPlay(clip_name_idle);
					}
				}
			}
		}
		else
		{
			if (AniIsPlaying(clip_name_attack) == false && bHitedAni == false
				&& AniIsPlaying(clip_name_move) == false)
			{
				AniPlay(clip_name_move);
			}

			if (AniIsPlaying(clip_name_move))
			{
				Move(unitData.MoveSpeed);
			}
		}
	}

	// Buttons act only while the hero is free: not paused, dead, stunned, or in a skill, a guard or
	// a dash.
	bool IsAbleAction()
	{
		if (CheckPause() || gd.isDefeat || CheckUnabled())
		{
			return false;
		}

		if (isSkill || isGuard || isDash)
		{
			return false;
		}

		return true;
	}

	// Plays one clip with its shot through BaseUnit's attack path; the clip's trigger fires the shot.
	void PlayShotSet(string clipName, GameObject prefab, GameType.E_AttackStyle style)
	{
		attackElapsedTime = 0f;

		clip_name_attack = clipName;
		prefab_shot = prefab;

		AttackPlayStyle(style);
	}

	// The weapon's attacks play in turn, one per attack.
	void AttackCombo(GameType.E_AttackStyle style)
	{
		SetAttackSet();
		attackIdx++;

		PlayShotSet(clip_name_attack, prefab_shot, style);
	}

//------------------------------------
// 공격 (버튼)
//------------------------------------
	public void AttackManual()
	{
		if (IsAbleAction() == false || AniIsPlaying(clip_name_attack))
		{
			return;
		}

		AttackCombo(GameType.E_AttackStyle.ATTACK_NORMAL);

		// The button stays grey for this attack's clip.
		curAttackClipTime = bone_animation[clip_name_attack].length / bone_animation[clip_name_attack].speed;
		gm.um.SetAttackTime();
	}

	/// <summary>
	/// Plays the weapon's skill clips one after another; the hero ignores knockback meanwhile.
	/// </summary>
	public bool AttackSkillCombo()
	{
		if (IsAbleAction() == false)
		{
			return false;
		}

		if (cWeapon.shot_skill == null || cWeapon.shot_skill.Length == 0)
		{
			return false;
		}

		CancelSlide(0);

		isSkill = true;
		skillIdx = 0;
		PlaySkill();

		gm.um.PlaySkillEffect();

		return true;
	}

	void PlaySkill()
	{
		RefShotSet set = cWeapon.shot_skill[skillIdx];
		skillIdx++;

		PlayShotSet(set.clip_name.ToString(), set.prefab_shot, GameType.E_AttackStyle.ATTACK_SKILL);
	}

	void UpdateSkill()
	{
		if (AniIsPlaying(clip_name_attack)) { return; }

		if (skillIdx < cWeapon.shot_skill.Length)
		{
			PlaySkill();
		}
		else
		{
			isSkill = false;
		}
	}

	/// <summary>
	/// Casts the magic chosen in the main scene (GameManager.prefab_magicList by pd.curMagicType).
	/// The UI counts its cool time.
	/// </summary>
	public void AttackMagic()
	{
		if (CheckPause() || gd.isDefeat)
		{
			return;
		}

		GameObject prefab = gm.prefab_magicList[pd.curMagicType];

		StartMotionEffect(prefab);
		StartCoroutine(AttackShot(prefab));
	}

//------------------------------------
// 방어
//------------------------------------
	public bool SetGuard()
	{
		if (IsAbleAction() == false)
		{
			return false;
		}

		CancelSlide(0);

		isGuard = true;
		canGuardAttack = false;
		elapsedGuardTime = 0f;

		AniPlay(clip_name_guard);

		if (isEquipedShield)
		{
			cGuard.PlayGuard();
		}

		return true;
	}

	/// <summary>
	/// Ends the guard. A shield guard held for the shield's charge time leaves canGuardAttack set,
	/// so that the release can strike; a second stop (the release after a guard break) clears it.
	/// </summary>
	public void StopGuard()
	{
		canGuardAttack = isGuard && isEquipedShield && elapsedGuardTime >= cShield.chargeTime;

		isGuard = false;

		if (isEquipedShield)
		{
			cGuard.StopGuard();
		}
	}

	void UpdateGuard()
	{
		elapsedGuardTime += Time.deltaTime;

		if (AniIsPlaying(clip_name_guard) == false)
		{
			AniPlay(clip_name_guard);
		}
	}

	/// <summary>
	/// ATTACK_COUNTER: the sub weapon's attack, or else the weapon's next attack. ATTACK_SHIELD:
	/// the shield's attack.
	/// </summary>
	public void GuardAttack(GameType.E_AttackStyle style)
	{
		if (IsAbleAction() == false)
		{
			return;
		}

		PlayGuardAttack(style);
	}

	// 튜토리얼 전용... The tutorial has paused the game when it asks for the counter.
	public void Tutor_GuradAttack()
	{
		PlayGuardAttack(GameType.E_AttackStyle.ATTACK_COUNTER);
	}

	void PlayGuardAttack(GameType.E_AttackStyle style)
	{
		canGuardAttack = false;

		if (style == GameType.E_AttackStyle.ATTACK_SHIELD)
		{
			if (cShield != null)
			{
				PlayShotSet(cShield.clip_name_attack.ToString(), cShield.prefab_shot, style);
			}
		}
		else if (cSub != null)
		{
			PlayShotSet(cSub.clip_name_attack.ToString(), cSub.prefab_attack, style);
		}
		else
		{
			AttackCombo(style);
		}
	}

//------------------------------------
// 이동
//------------------------------------
	/// <summary>
	/// Dashes forward with the weapon's dash: its clip, and its shot's slide and hit.
	/// </summary>
	public bool Dash()
	{
		if (IsAbleAction() == false)
		{
			return false;
		}

		RefDashSet set = cWeapon.shot_dash;
		if (set == null || set.prefab_shot == null)
		{
			return false;
		}

		CancelSlide(0);

		isDash = true;
		PlayShotSet(set.clip_name.ToString(), set.prefab_shot, GameType.E_AttackStyle.ATTACK_NORMAL);

		return true;
	}

	public bool BackStep()
	{
		if (IsAbleAction() == false)
		{
			return false;
		}

		CancelSlide(0);

		Vector3 pos = transform.position;
		pos.x -= backStepDistance;
		// tweenSlide also keeps knockback and knockdown off the hero while it steps back.
		tweenSlide = transform.DOMove(pos, backStepTime).OnComplete(BackStepComplete);

		AniPlay(clip_name_back);

		return true;
	}

	void BackStepComplete()
	{
		tweenSlide = null;
	}

//------------------------------------
// 체력, 경험치
//------------------------------------
	public override void SetHealthPoint(long point)
	{
		// 데미지 발생
		if (point < 0)
			isDamageColor = true;

		prevHealthPoint = unitData.HealthPoint;
		unitData.HealthPoint += point;

		if (unitData.HealthPoint > unitData.MaxHealthPoint)
		{
			unitData.HealthPoint = unitData.MaxHealthPoint;
		}

		if (unitData.HealthPoint <= 0)
		{
			unitData.HealthPoint = 0;

			// The hero is not removed like the other units: it waits for the continue pop-up.
			if (isDead == false)
			{
				Defeat();
			}
		}
		else if (point < 0 && gm.um.useAutoPosion && unitData.HealthPoint * 2 < unitData.MaxHealthPoint)
		{
			// 포션 자동사용: below half health; the UI checks the count and the cool time.
			gm.um.UsePosion(true);
		}

		gm.um.CalcHpGage();
	}

	/// <summary>
	/// Adds the exp of a kill. Each MaxExp reached is a level of heroLevelDBList; at the last level
	/// the gauge stays full.
	/// </summary>
	public void SetExp(int exp)
	{
		int prevLevel = unitData.Level;

		unitData.Exp += exp;
		while (unitData.Exp >= unitData.MaxExp && unitData.Level < gd.heroLevelDBList.Count)
		{
			unitData.Exp -= unitData.MaxExp;
			unitData.Level++;
			unitData.MaxExp = gd.heroLevelDBList[unitData.Level - 1].Exp;
		}

		if (unitData.Exp > unitData.MaxExp)
		{
			unitData.Exp = unitData.MaxExp;
		}

		if (unitData.Level > prevLevel)
		{
			LevelUp(prevLevel);
		}

		gm.um.CalcExpGage();
	}

	void LevelUp(int prevLevel)
	{
		// The stats of the new level with the gear, as PopEquip.CalcStat makes them (full health),
		// become the base that the running buffs are worked out from again.
		pd.SetEquipedSlotStat(unitData);
		gd.ApplyEquipOption(unitData);

		gm.unitCamp.SetOriginHeroStat(unitData);
		if (gm.unitCamp.isStatUp)
		{
			gm.unitCamp.SetStatUp();
		}
		if (gm.unitCamp.isSpeedUp)
		{
			gm.unitCamp.SetSpeedUp();
		}
		SetAniAttackSpeed();

		gd.CheckUnlockFriendSlot(prevLevel, unitData.Level);
		gd.isGameLevelUp = true;
		pd.SaveHero();

		gm.um.SetLevel();
		gm.um.CalcHpGage();

		if (cLevelUp != null && pd.isAloneMode == false)
		{
			cLevelUp.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The hero has lost (no health left, or the dungeon's time is up): everything stops and the
	/// continue pop-up opens; its yes revives (UnitCamp.Revive), its no ends the stage
	/// (GameManager.GameOver). A death in a normal stage counts for the death penalty.
	/// </summary>
	public void Defeat()
	{
		isDead = true;
		gd.isDefeat = true;

		StopGuard();
		isSkill = false;
		isDash = false;

		AniPlay(clip_name_fall);
		OpenDialog(E_HeroDialog.Die);

		if (gd.stageMode == GameType.E_StageMode.NORMAL)
		{
			pd.AddDeathCount(1);
			pd.SetDeathStageNo(pd.curStageNo);
		}

		gm.um.OpenPopContinue();
	}

//------------------------------------
// 대사
//------------------------------------
	public void OpenDialog()
	{
		OpenDialog(E_HeroDialog.Normal);
	}

	void OpenDialog(E_HeroDialog type)
	{
		if (gd.heroDialogDBList.Count == 0)
		{
			return;
		}

		int dialogIdx = Random.Range(0, gd.heroDialogDBList.Count);
		gm.um.OpenDialog(this, gd.GetHeroDialogText(type, dialogIdx));
	}

	// The bone animation has no sprite to measure, so a debuff effect keeps its own size and only
	// faces the hero's way.
	public override void SetDebufScale(GameObject go, HitBuf hitBuf)
	{
		Vector3 v = go.transform.localScale;
		v.x = direction * Mathf.Abs(v.x);
		go.transform.localScale = v;
	}
}
