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
}
