namespace GameType
{
	public enum E_MonDropType
	{
		NORMAL,		/// 일반 몬스터 (지속시간이 있는 몬스터)
		ELITE,
		BOSS,		/// 보스몬스터
		BOSS_CHALLENGE,	/// 보스몬스터 도전
		BOSS_DEVIL,	/// 악마 보스몬스터
	}

	public enum E_MonType
	{
		NORMAL,		//! 일반 몬스터
		ELITE,		//! 중보스 몬스터
		BOSS,		//! 보스 몬스터
	}

	public enum E_OptionKind
	{
		NORMAL,		/// 필드 배치 옵션
		TRANS,		/// 트랜지션 옵션()
		ENHANCE,	/// 능력 옵션()
	}

	public enum E_PassiveOption
	{
		DIVINE,		/// 신의 용사 버프 장착: 강함
		ELITE_DAMAGE,	/// 정예의 피해량 장착: 강함
		DASH,		/// 용사의 추진력 장착: 강함
		
		/// <summary>
		/// LEN sits after the real options, so it equals the option count; keep it last when adding
		/// options.
		/// </summary>
		LEN
	}

	public enum E_PopupState
	{
		/// <summary>
		/// MAIN is -1 so the popups start at 0 and can index arrays; MAIN means no popup is open.
		/// </summary>
		MAIN = -1,
		POP_EQUIP,
		POP_FRIEND,
		POP_PUB,
		POP_COLLECTION,
		POP_BOX,
		POP_SHOP,
		POP_MAGIC,
		POP_OPTION,
		POP_DUNGEON,
		POP_MAIL,
		POP_AVATAR,
		POP_MONTH,
	}	

	public enum E_PopupSubState
	{
		/// <summary>
		/// POP_NONE is -1 so it sits below POP_SUB, which is 0.
		/// </summary>
		POP_NONE = -1,
		POP_SUB = 0,
	}

	public enum E_PotionType
	{
		HP,		/// HP 포션
		STAT,		/// 스텟 포션
		SPEED,		/// 시간 포션
	}

	public enum E_Rank
	{
		/// <summary>
		/// NO is 0, the default for an unset rank; the ranks after it rise from C to S in declared
		/// order.
		/// </summary>
		NO,
		C,		/// C
		B,		/// B
		A,		/// A
		AA,		/// A+
		S,		/// S
	}

	public enum E_RewardType
	{
		/// <summary>
		/// NONE is -1 so GOLD starts at 0; a default-initialized field therefore reads GOLD, not
		/// NONE.
		/// </summary>
		NONE = -1,
		GOLD,		/// 골드
		STONE,		/// 스톤
		POTION,		/// 포션
		EQUIP_NORMAL,	/// 노말 장비
		EQUIP_RARE,	/// 레어 장비
		EQUIP_LEGEND,	/// 전설 장비
		TICKET,		/// 배틀 티켓
		KEY,		/// 열쇠
	}

	public enum E_SceneType
	{
		INTRO,		/// 인트로 씬.
		MAIN,		/// 메인 씬.
		GAME_PLAY,	/// 게임 플레이 씬.
		ENDING,		/// 엔딩 씬.
		TEST,		/// 테스트 씬.
		GAME_PRE_SELECT,	/// 게임 전 선택 씬 (no scene sets it yet).
	}

	/// <summary>
	/// Values follow declaration order, so inserting a slot in the middle renumbers every slot
	/// after it.
	/// </summary>
	public enum E_ShopSlot
	{
		BOX_2,		/// 상자 2개.
		BOX_3,		/// 상자 3개.
		ETC_TIME_AMPLI_1,	/// 배수 증폭
		ETC_TIME_AMPLI_2,	/// 배수 증폭
		ETC_AUTO_POTION,	/// 일회용 자동포션
		ETC_RICH,	/// 리치 (L/Long time)
		ETC_POTION,	/// 5분 리치(무료)
		GOLD_0,		/// 골드 0
		GOLD_1,		/// 골드 1
		GOLD_2,		/// 골드 2
		STONE_MONTHLY,	// 월정액 돌 선물
		AWSTONE_MONTHLY,	// 월정액 각성 돌 선물
		STONE_0,	/// 돌 0
		STONE_1,	/// 돌 1
		STONE_2,	/// 돌 2
		STONE_3,	/// 돌 3
		AWSTONE_0,	/// 각성 돌 0
		AWSTONE_1,	/// 각성 돌 1
		AWSTONE_2,	/// 각성 돌 2
	}

	public enum E_ShopState
	{
		MAIN,
		OBTAINED,
	}

	public enum E_ShopTab
	{
		BOX,		/// 상자.
		ETC,		/// 보급품.
		GOLD,		/// 골드.
		STONE,		/// 돌.
		AWSTONE,	/// 각성의 돌.
	}

	public enum E_ShotType
	{
		ATTACK_INSTANT,	// 직선 즉사 [충돌 판정은 0.1] [탄 없음]
		ATTACK_CURVE,	// 곡사 공격
		ATTACK_LINE,	// 날아가는 기본 공격
		ATTACK_PASS,	// 통과하는 공격
		ATTACK_FALL,	// 위에서 아래로 내리꽂는 공격
		ATTACK_SUMMON,	// 소환해서 날아가는 공격
		ATTACK_SUMMON_FRIEND,	// 소환해서 날아가는 공격
		RECOVERY_INSTANT,	// 아군을 즉사 회복 시킴

		/// <summary>
		/// DASH is set apart from the attacks; it dodges and also hits enemies.
		/// </summary>
		DASH,		// 대쉬 (회피 + 적군 공격)
		SELECT_ONE,	// 적 하나를 골라 공격, 대상이 없으면 발사 안 함
	}

	public enum E_StageAbility
	{
		HP,		/// 체력.
		ATT,		/// 공격력.
		DEF,		/// 방어력.
		MON_LV,		/// 몬스터 레벨.
		SOUL,		/// 소울 배수.
	}

	public enum E_StageMode
	{
		NORMAL,		/// 일반 모드.
		DUNGEON,	/// 던전 (어비스).
		AW_DUNGEON,	/// 각성 던전 (Obelisk)
		LIMIT_CASTLE,	/// 한정 게임성 (공략)
		GOBLIN,		/// 고블린 던전
	}

	public enum E_SupportHitType
	{
		SELF,		/// 나.
		HERO,		/// 용사.
		FRIENDS,	/// 용사 제외 친구들.
		ALL,		/// 모두.
	}

	public enum E_UnitType
	{
		HERO,		/// 용사.
		FRIEND,		/// 동료.
		MONSTER,	/// 몬스터.
	}

	public enum E_UnitType2
	{
		NONE,		/// 미지정.
		FIXED_OBJECT,	/// 공격효과 범위에 상관없이 무조건 적중하는 유닛.
		BOSS_KING,	/// 2. 흑마왕의 분기점 관련 변수
	}

	public enum HitedType
	{
		DAMAGE,		/// 데미지
		HEAL,		/// 회복
	}

	/// <summary>
	/// Indexes equipedSlot/equipedAvatarSlot and every per-type table column (Weapon, Sub, Helm,
	/// Armor); ALL is the filter for every type.
	/// </summary>
	public enum E_EquipType
	{
		WEAPON,		/// 무기
		SUB,		/// 보조무기
		HELM,		/// 투구
		ARMOR,		/// 갑옷
		ALL,		/// 전체
	}

	public enum E_EquipState
	{
		MAIN,
		ENHANCE,
		DISASSEMBLE,
		DISASSEMBLE_RESULT,
		AVATAR,
		AVATAR_SHOP,
	}

	public enum E_FriendState
	{
		MAIN,
		INFO,
		SELECT_PARTY,
		SELL,
		SELL_RESULT,
	}

	/// <summary>
	/// Table grade minus 1 (GameData.GetGrade), in the tables' Normal, Rare, Legend, Ancient, Divine
	/// order.
	/// </summary>
	public enum E_GRADE
	{
		NORMAL,		/// 일반
		RARE,		/// 레어
		LEGEND,		/// 전설
		ANCIENT,	/// 고대
		DIVINE,		/// 신성
		SDIVINE,	/// 초월 신성
		HELL,		/// 지옥
	}

	/// <summary>
	/// Indexes optionList/addOptionList (float[34]); names are parsed from the option tables.
	/// 0-20 are the set-bonus slots of GameData.MakeEquipSetOption.
	/// </summary>
	public enum E_EquipOption
	{
		ATTACK_POINT,		/// 공격력증가
		CRITICAL_RATE,		/// 치명확률증가
		ATTACK_SPEED,		/// 공격속도증가
		CRITICAL_POINT,		/// 치명타피해증가
		SKILL_POINT,		/// 스킬피해량증가
		SKILL_COOL_DOWN,	/// 스킬쿨타임감소
		DEFENSE_POINT,		/// 방어력증가
		HEALTH_POINT,		/// 생명력증가
		AVOID_RATE,		/// 회피율증가
		EXP_AMOUNT,		/// 경험치획득량증가
		GOLD_AMOUNT,		/// 골드드랍량증가
		LEGEND_DROP_RATE,	/// 전설상자드랍확률증가
		GOBLIN_RATE,		/// 고블린등장확률증가
		FRIEND_ATTACK_POINT,	/// 동료공격력증가
		FRIEND_DEFENSE_POINT,	/// 동료방어력증가
		FRIEND_HEALTH_POINT,	/// 동료생명력증가
		DASH_DISTANCE,		/// 대쉬거리증가
		POTION_RATE,		/// 치유의물약효과증가
		ELITE_BOSS_ATTACK_POINT,	/// 정예및보스피해증가
		FRIEND_EVOLUTION,	/// 동료진화
		DEC_ATTACK_DELAY,	/// 공격시간감소
		PIERCE_POINT,		/// 관통
		RUNE_SLOT,		/// 룬 슬롯
		ATTACK_POINT_ADD,	/// 공격력 +
		DEFENSE_POINT_ADD,	/// 방어력 +
		POTION_ADD,		/// 물약 +
		ELITE_ATTACK_POINT,	/// 정예 피해
		BOSS_ATTACK_POINT,	/// 보스 피해
		SKILL_OPEN,		/// 스킬 개방 (flag only)
		FIXED_DAMAGE,		/// 고정 피해 (PopEquip: index 29)
		DAMAGE_REDUCTION,	/// 피해 감소 (PopEquip: index 30)
		HEALTH_POINT_ADD,	/// 생명력 +
		CRITICAL_POINT_ADD,	/// 치명타피해 +
		WEAPON_SKILL_COOL_DOWN,	/// 무기 스킬 쿨타임 감소
	}

	public enum E_EquipPoolType
	{
		BOX_BASE,
		BOX_DEVIL_LIMIT,
	}

	public enum E_DropType
	{
		GOLD,
		STONE,
		KEY,
		AW_STONE,
		ETHER,
		TICKET,
	}

	/// <summary>
	/// Row of ArtifactData. 0-8 are the timed buffs and index pd.buffTime (float[9]); 0-3 end with
	/// the scene, 4-8 (the ad buffs) are restored on load from COMBODAMAGE up.
	/// </summary>
	public enum E_ArtifactType
	{
		SPEED_UP,	/// 이동속도 증가
		STAT_UP,	/// 능력치 증가
		LIGHTING,	/// 번개
		METEOR,		/// 메테오
		BLESS_ADS,	/// 축복 (광고)
		GSPEED_2X_ADS,	/// 게임속도 2배 (광고)
		GSPEED_3X_ADS,	/// 게임속도 3배 (광고)
		EXP_2X_ADS,	/// 경험치 2배 (광고)
		GOLD_2X_ADS,	/// 골드 2배 (광고)
		STONE_ADS,	/// 돌 (광고)
		ETHER_ADS,	/// 에테르 (광고)
		STONE,		/// 돌
		ETHER,		/// 에테르
		GOLD,		/// 골드
		NO_ARTIFACT,	/// 꽝
		COMBODAMAGE = BLESS_ADS,
	}

	public enum E_AttackType
	{
		NORMAL,			/// 일반 공격
		ATTACK_STRONG,		/// 강한 공격
		ATTACK_UNABLE_GUARD,	/// 막을 수 없는 공격
	}

	public enum E_AttackStyle
	{
		ATTACK_NORMAL,	/// 일반 공격
		ATTACK_SKILL,	/// 스킬 공격
		ATTACK_COUNTER,	/// 반격
		ATTACK_SHIELD,	/// 방패 공격
	}

	/// <summary>
	/// Names are prefab names (Rsc.Instance(option.ToString())).
	/// </summary>
	public enum E_HitOption
	{
		DAMAGE,
		DIE,
		BLOODSUCKING,
		BLEEDING,
		BURN,
		ELECTRIC_SHOCK,
		FREEZING,
		KNOCKBACK,
		KNOCKDOWN,
		POISONING,
		SLOW,
		STUN,
	}

	public enum E_HitType
	{
		MELEE,		/// 0 = melee
		EXPLOSION,	/// 1 = explosion
	}

	public enum E_HitPosition
	{
		CENTER,
		FOOT,
	}

	/// <summary>
	/// Indexes BaseUnit.debufList (9 slots).
	/// </summary>
	public enum E_BufState
	{
		STUN,
		FREEZING,
		KNOCKDOWN,
		KNOCKBACK,
		SLOW,
		BURN,
		POISONING,
		BLEEDING,
		ELECTRIC_SHOCK,
	}

	public enum E_CampType
	{
		UNIT,
		MONSTER,
	}

	/// <summary>
	/// Compared with the int PairType of the tables; 5 is the neutral pair (PopEquip.SetCurPairType).
	/// </summary>
	public enum E_PairType
	{
		RIGHT = 1,
		NONE = 5,
	}

	public enum E_DivineTarget
	{
	}

	/// <summary>
	/// Row of GlobalData (gd.globalDBList). The rows the code reads by number are left out except
	/// 26, 49 and 51, which are the same values read under these names.
	/// </summary>
	public enum E_GlobalData
	{
		SFX_Volume = 0,
		Rebirth_Min_Stage = 1,
		StartGold = 2,
		StartStone = 3,
		StartKey = 4,
		StartEther = 5,
		StartSoul = 6,
		StartPotion = 7,
		StartAwStone = 8,
		TICKET_MAX_CNT = 9,
		BLOCK_DAMAGE_REDUCE_RATE = 10,
		ADD_FRIEND_LEVEL_ATTACK = 13,
		DEFENSE_PER_LEVEL = 15,
		MAX_DEFENSE_MIGATION = 18,
		MAX_FRIEND_LEVEL = 20,
		INVEN_EXTEND_STONE = 26,
		EXP_PENAL_DECRE_RATIO_PER_COUNT = 49,
		EXP_PENAL_MIN_RATIO = 50,
		GOLD_PENAL_DECRE_RATIO_PER_COUNT = 51,
		GOLD_PENAL_MIN_RATIO = 52,
	}

	/// <summary>
	/// Animation clip names (value.ToString() is played); the one member is the default clip.
	/// </summary>
	public enum ClipAttackType
	{
		attack,
	}

	public enum ClipGuardType
	{
		guard,
	}

	public enum ClipMoveType
	{
		move,
	}

	public enum ClipIdleType
	{
		idle,
	}

	public enum ClipFallType
	{
		fall,
	}

	public enum ClipBackType
	{
		back,
	}
}
