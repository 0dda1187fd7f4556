/*
 * Drives a stationary monster that has no movement step. It idles until its delay elapses, then
 * plays one of up to three weighted attacks from attack_set. Boss units also get a randomised
 * delay, a top status bar, attack marks raised on the first animation event of each attack, and a
 * delayed explosion sequence on death. Marks register with the monster camp and are cleared after
 * markTime through Invoke. Hits apply only DAMAGE and FREEZING options.
 */
using UnityEngine;

public class FixedUnit : BaseUnit
{
	/// <summary>
	/// Holds the weights, clip names, prefabs and attack types that SetAttackStyle draws from.
	/// </summary>
	public BossShotSet attack_set = new BossShotSet();
	
	GameObject mark;	// 마크 개체
	tk2dSprite spr_mark_a;
	tk2dSprite spr_mark_b;
	/// <summary>
	/// Limits SetAttackMark to one call per boss attack cycle. ResetAttackTime clears it.
	/// </summary>
	bool bMarkedOnce;
	bool bAttackMarked;

	/// <summary>
	/// Overridden with an empty body, so no base data setup runs here.
	/// </summary>
	protected override void InitData()
	{	
	}

//------------------------------------
// 초기화
//------------------------------------
	void Start() 
	{
		// 초기 동작
		if (animator != null)
		{
			attackDelayTime = unitData.AttackDelay;
			
			animator.Play(clip_name_idle);
		}

		unitType = GameType.E_UnitType.MONSTER;
		
		SetDirection(-1);
		
		// 그라운들 위치 Y
		groundPosY = transform.position.y;
		
		// 캐릭터 HP/SP게이지
		if (gm.sceneType == GameType.E_SceneType.GAME_PLAY)
		{
			AttachHpBar("HpBar", false);

			// 보스 체력 표시	
			if (monType == GameType.E_MonType.BOSS)
			{
				AttachMark();
				
				// 상단 Hp 바만...
				gm.um.ShowBossStatus(unitData.Name);
			}
		}
		
		unitType2 = GameType.E_UnitType2.FIXED_OBJECT;
	}

//------------------------------------
// 애니매이션 체크
//------------------------------------
	protected override void InitAnimator()
	{
		animator = transform.GetComponentInChildren<tk2dSpriteAnimator>();
		
		if (animator != null)
		{
			customColor = animator.GetComponent<CustomColor>();
			render = animator.GetComponent<Renderer>();
			
			// Routes the animator's event and completion callbacks to this unit's overrides.
			animator.AnimationEventTriggered = AnimationEventTriggered;
			
			animator.AnimationCompleted = AnimationCompleted;
			
			clip_name_attack = "attack";clip_name_move = "move";
			clip_name_idle = "idle";
			clip_name_fall = "fall";
			
			
			// 강제로 wrapMode가 loop 모드로 들어가는 버그때문에 코드로 처리...
			animator.GetClipByName(clip_name_attack).wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
			animator.GetClipByName(clip_name_idle).wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		}
	}

//------------------------------------
// 갱신
//------------------------------------
	void Update()
	{	
		// 일시 정지
		if (CheckPause()) { return; }
		
		
		if (gd.isDefeat) { return; }
		
		// 뒤로 물러서지 않음...
		BackStepCollsion();
		
		
		if(CheckUnabled()) { return; }
		
		attackElapsedTime += Time.deltaTime;

		
		// 상대 진영이 없어졌다면, 정지...
		
		// 공격 한계 지점 도달...
		if (IsStop())
		{
			// Nothing happens while IsStop is false, because this unit has no walking branch.
			if (AniIsPlaying(clip_name_attack) == false)
			{	clip_name_attack = "attack";
				
				if (monType == GameType.E_MonType.BOSS)
				{
					// Boss delays vary between AttackDelay − 0.5 and AttackDelay. With AttackDelay
					// 3 that is 2.5–3 s, before the debuff is added.
					attackDelayTime = UnityEngine.Random.Range(unitData.AttackDelay - 0.5f, unitData.AttackDelay);
					attackDelayTime += debufElectricValue;
					
					if (attackElapsedTime >= attackDelayTime)
					{
						attackElapsedTime = 0;
						
						// Chooses the clip, prefab and type first, so the attack plays with them.
						SetAttackStyle();
						AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
					}
					else
					{
						// 대기 Loop
						if (AniIsPlaying(clip_name_idle) == false && bHitedAni == false)
						{
							AniPlay(clip_name_idle);
						}
					}
				}
				else
				{
					attackDelayTime = unitData.AttackDelay + debufElectricValue;
					
					if (attackElapsedTime >= attackDelayTime)
					{
						attackElapsedTime = 0;
						
						SetAttackStyle();
						AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
					}
					else
					{
						// 대기 Loop
						if (AniIsPlaying(clip_name_idle) == false && bHitedAni == false)
						{
							AniPlay(clip_name_idle);
						}
					}
				}
			}
		}

	}
	
	/// <summary>
	/// Makes a weighted pick. With weights 5, 3 and 2, the total is 10 and rand is 0–9: 0–4 picks
	/// a, 5–7 picks b, 8–9 picks c. If the chosen prefab is null, the previous values stay. If all
	/// weights are 0, rand is 0 and the c branch is taken.
	/// </summary>
	void SetAttackStyle()
	{
		int total_rate = (attack_set.shot_rate_attack_a + attack_set.shot_rate_attack_b + attack_set.shot_rate_attack_c);
		int rand = UnityEngine.Random.Range(0, total_rate);

		if (rand < attack_set.shot_rate_attack_a)
		{
			if (attack_set.prefab_attack_a != null)
			{
				clip_name_attack = attack_set.clip_name_attack_a;
				
				prefab_shot = attack_set.prefab_attack_a;
				attackType = attack_set.attack_type_a;
			}
		}
		else if (rand < (attack_set.shot_rate_attack_a + attack_set.shot_rate_attack_b))
		{
			if (attack_set.prefab_attack_b != null)
			{
				clip_name_attack = attack_set.clip_name_attack_b;
				
				prefab_shot = attack_set.prefab_attack_b;
				attackType = attack_set.attack_type_b;
			}
		}
		else
		{
			if (attack_set.prefab_attack_c != null)
			{
				clip_name_attack = attack_set.clip_name_attack_c;
				
				prefab_shot = attack_set.prefab_attack_c;
				attackType = attack_set.attack_type_c;
			}
		}			
	}
	
	
	/// <summary>
	/// Reuses an existing "Mark" child or creates one 0.2 above the HP bar, then hides both
	/// sprites.
	/// </summary>
	void AttachMark()
	{
		// 마크 부착...
		Transform markTr = transform.Find("Mark");
		if (markTr == null)
		{
			float posY = GetHpLocalPosY();
			mark = Rsc.Instance("Mark");
			
			if (mark != null)
			{
				mark.name = "Mark";
				
				markTr = mark.transform;
				markTr.parent = transform;
				
				Vector3 pos = Vector3.zero;
				pos.y = posY + 0.2f;
				markTr.localPosition = pos;
			}
		}
		else
		{				
			Vector3 scale = Vector3.one;
			scale.x = direction;
			markTr.transform.localScale = scale;
		}
		
		spr_mark_a = markTr.Find("spr_mark_a").GetComponent<tk2dSprite>();
		
		spr_mark_b = markTr.Find("spr_mark_b").GetComponent<tk2dSprite>();
		
		spr_mark_a.gameObject.SetActive(false);
		
		spr_mark_b.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Same rules as the elite version: STRONG shows sprite a, UNABLE_GUARD shows sprite b, any
	/// other type clears. Raising a mark registers with monCamp and schedules a clear after
	/// markTime.
	/// </summary>
	void SetAttackMark(GameType.E_AttackType type)
	{
		// 공격 Marked...
		
		if (gm.sceneType == GameType.E_SceneType.GAME_PLAY)
		{
			if (type == GameType.E_AttackType.ATTACK_STRONG)
			{
				if (bAttackMarked == false)
				{
					spr_mark_a.gameObject.SetActive(true);
					spr_mark_b.gameObject.SetActive(false);
					
					bAttackMarked = true;
					
					gm.monCamp.SetMarked(true, this);
					
					Invoke("CoMarkTimeFinished", gm.monCamp.markTime);
				}
			}
			else if (type == GameType.E_AttackType.ATTACK_UNABLE_GUARD)
			{
				if (bAttackMarked == false)
				{
					spr_mark_a.gameObject.SetActive(false);
					spr_mark_b.gameObject.SetActive(true);
					
					bAttackMarked = true;
					
					gm.monCamp.SetMarked(true, this);
					
					Invoke("CoMarkTimeFinished", gm.monCamp.markTime);
				}
			}
			else
			{
				if (bAttackMarked)
				{
					spr_mark_a.gameObject.SetActive(false);
					spr_mark_b.gameObject.SetActive(false);
					
					bAttackMarked = false;
					
					gm.monCamp.SetMarked(false, this);
				}
			}
		}
	}

	/// <summary>
	/// Called through Invoke by name. Passing NORMAL clears the mark.
	/// </summary>
	void CoMarkTimeFinished()
	{
		// 마커 중지
		SetAttackMark(GameType.E_AttackType.NORMAL);
	}

	public override void AnimationEventTriggered(tk2dSpriteAnimator animator,  
		tk2dSpriteAnimationClip clip, int frame)
	{
		// 보스인 경우, 타격 마크 표시
		if (monType == GameType.E_MonType.BOSS)
		{
			if(bMarkedOnce == false)
			{
				bMarkedOnce = true;
				
				SetAttackMark(attackType);
			}
		}

		// 공격, 이동, 피격 트리거
		AnimationTrigger(clip.name);
	}
	
	/// <summary>
	/// Clearing the flag lets the next boss attack raise a mark again.
	/// </summary>
	void ResetAttackTime()
	{
		bMarkedOnce = false;
		attackElapsedTime = 0;
		attackType = GameType.E_AttackType.NORMAL;
	}

	public override void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
	{
		// 보스인 경우만...
		if (monType == GameType.E_MonType.BOSS)
		{
			// Non-boss units never reset here. Their timer is zeroed when each attack starts.
			if (clip.name == clip_name_attack)
			{
				ResetAttackTime();
			}
			else if (clip.name == clip_name_fall)
			{
				ResetAttackTime();
			}
		}
	}

	/// <summary>
	/// Negative points are damage and positive points heal, capped at the maximum. The long is
	/// narrowed to int before it is added.
	/// </summary>
	public override void SetHealthPoint(long point)
	{
		// 데미지 발생
		if (point < 0)
			isDamageColor = true;

		prevHealthPoint = unitData.HealthPoint;
		
		unitData.HealthPoint += (int)point;
			
		if(unitData.HealthPoint > unitData.MaxHealthPoint)
		{
			unitData.HealthPoint = unitData.MaxHealthPoint;
		}		
		
		// 체력바
		if(unitData.HealthPoint <= 0)
		{
			// 일시적 영웅 파티 모두 죽었다면...
			if (gm.unitCamp.IsHeroDie())
			{
				// When the hero party is all dead, this returns before the unit is marked dead and
				// before any gauge refresh. Health is left at its non-positive value.
				return;
			}
			
			isDead = true;
			unitData.HealthPoint = 0;
			
			// 보스 폭파 처리...
			if (monType == GameType.E_MonType.BOSS)
			{
				// A boss stops the music, fades the UI, blows up the monster list and shakes the
				// camera. It then dies after 0.2 × 1.5 = 0.3 s.
				float bombDelay = 0.2f;
				
				gm.StopBGM();
				
				gm.um.PlayDieFade();
				
				gm.monCamp.BombMonList();
				
				gm.ShakeCamera(10);


				Invoke("CoDie", (bombDelay * 1.5f));
			}
			else
			{
				// Non-boss units play the death effect and die at once.
				gm.DieEffect(prefab_dieEff, transform.position, direction);

				Die();
			}
		}
		
		CalcHpGage();


		// 보스 HP 갱신
		if (gm.um != null)
		{
			gm.um.CalcMonHpGage(this);
		}
	}

	/// <summary>
	/// Called through Invoke by name from the boss death branch.
	/// </summary>
	void CoDie()
	{
		gm.DieEffect(prefab_dieEff, transform.position, direction);
		
		Die();
	}
	
	public override void Hited(GameObject shot)
	{
		HitOptionBase[] options = shot.GetComponents<HitOptionBase>();
		
		if (options == null)
			return;

		ShotBase shotBase = shot.GetComponent<ShotBase>();
			
		// Group units forward the hit to the group first.
		if (isGroup)
			GroupHited(shot);

		HitOptionBase opt = null;
		for (int i = 0; i < options.Length; ++i)
		{
			// Remaining options are skipped once a hit has killed the unit.
			if (isDead)
				return;

			opt = options[i];

			// Only DAMAGE and FREEZING options take effect. Other option types are ignored.
			if (opt.type == GameType.E_HitOption.DAMAGE)
			{
				((HitOptionDamage)opt).Hited(this, shotBase.owner);
			}
			else if (opt.type == GameType.E_HitOption.FREEZING)
			{
				((HitOptionFreezing)opt).Hited(this, shotBase.owner);
			}
		}
	}
}
