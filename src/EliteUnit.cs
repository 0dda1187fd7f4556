/*
 * Drives an elite monster. Start loads weaken settings from the monster DB and, in gameplay
 * scenes, attaches the HP bar and attack mark. Each Update either walks forward or, when stopped
 * or while a mark is raised, cycles idle and attack clips on the attack timer. The first animation
 * event of each attack cycle raises a mark that the monster camp tracks until markTime runs out. A
 * finished attack or fall clip resets the cycle. Weaken points build toward a timed stun whose
 * countdown shares the SP gauge fields with the UI.
 */
using UnityEngine;
using DG.Tweening;

public class EliteUnit : BaseUnit
{
	protected GameObject mark;	// 마크 개체
	protected tk2dSprite spr_mark_a;
	protected tk2dSprite spr_mark_b;
	/// <summary>
	/// Keeps SetAttackMark to one call per attack cycle. ResetAttackTime clears it.
	/// </summary>
	protected bool bMarkedOnce;
	/// <summary>
	/// True while a mark sprite is shown. Update also treats it like a stop, so the unit attacks
	/// instead of moving.
	/// </summary>
	protected bool bAttackMarked;
	protected float blinkElapsedTime;				// 경과 시간
	/// <summary>
	/// True while the weaken bar is visible, either during CalcWpGage's 3-second pop-up or for the
	/// whole of weaken mode.
	/// </summary>
	protected bool isShownWpBar;
	
	public bool isWeakenMode { get; set; }			// 약화 상태
	public float weakenTime = 4f;					// 약화 지속 시간
	public int maxWeakenPoint = 50;
	protected int weakenPoint;
	
//------------------------------------
// 초기화
//------------------------------------
	void Start()
	{
		// 초기 동작
		if (animator != null)
		{
			attackDelayTime = unitData.AttackDelay;
			
			animator.Play(clip_name_move);
		}

		monType = GameType.E_MonType.ELITE;
		unitType = GameType.E_UnitType.MONSTER;
		
		SetDirection(-1);
		
		// The DB values replace the inspector defaults (4 s and 50 points) only when a record
		// exists for this unit id.
		MonDB dbData = gd.GetUnitMonDB(unitData.UnitId);

		if (dbData != null)
		{
			weakenTime = dbData.WeakenTime;
			maxWeakenPoint = dbData.MaxWeakenPoint;
		}

		
		// 그라운들 위치 Y
		groundPosY = transform.position.y;
		
		// 캐릭터 HP게이지
		if (gm.sceneType == GameType.E_SceneType.GAME_PLAY)
		{
			AttachHpBar("HpBar", false);
		
			AttachMark();
		}
		
		
		// A unit without an appearance component gets its start dialog right away.
		BaseApear apear = GetComponent<BaseApear>();
		
		if (apear == null)
		{
			ApearComplete();
		}
	}
	
	/// <summary>
	/// Reuses an existing child named "Mark" and only mirrors its x scale to the facing direction.
	/// Otherwise it creates one 0.2 above the HP bar's local height. Both sprites start hidden
	/// either way.
	/// </summary>
	protected void AttachMark()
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

//------------------------------------
// 등장 이벤트
//------------------------------------
	public override void ApearComplete()
	{
		// The start dialog opens only in gameplay scenes and only when the elite dialog table
		// holds this unit id.
		if (gm.sceneType == GameType.E_SceneType.GAME_PLAY)
		{
			if (gd.eliteDialogDBList.Count > 0)
			{
				if (gd.eliteDialogDBList.ContainsKey(unitData.UnitId))
				{
					gm.um.OpenDialog(this, gd.GetEliteDialogText(E_UnitDialog.Start, unitData.UnitId));
				}
			}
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
		

		// 약화 모드
		if (isWeakenMode)
		{
			// Counts the weaken time down and shows what remains on the SP gauge. This sits before
			// the CheckUnabled return, so the countdown keeps running on frames where that check
			// stops the rest of Update.
			curSpTime -= Time.deltaTime;
			gm.um.CalcMonSpGage(curSpTime, maxSpTime);
			if (curSpTime <= 0f)
			{
				WeakenModeFinish();
			}
		}
		
		
		if(CheckUnabled()) { return; }
		
		attackElapsedTime += Time.deltaTime;


		// 상대 진영이 없어졌다면, 정지...
		
		if (IsStop() || bAttackMarked)
		{
			// Stopping cancels any slide tween so the unit holds its place while attacking.
			if (tweenSlide != null)
			{
				tweenSlide.Kill(false);
				tweenSlide = null;
			}

			// 공격 방식 결정
			if (attackType == GameType.E_AttackType.NORMAL)
			{
				// A type is chosen only while it is NORMAL. ResetAttackTime sets it back to NORMAL
				// after each attack or fall clip, so each cycle chooses once.
				SetAttackType();
			}
			
			if (AniIsPlaying(clip_name_attack) == false)
			{
				clip_name_attack = "attack";

				// The electric debuff lengthens the wait. For example, AttackDelay 2 plus 0.5
				// means 2.5 s between attacks.
				attackDelayTime = unitData.AttackDelay + debufElectricValue;
				
				if (attackElapsedTime >= attackDelayTime)
				{
					attackElapsedTime = 0f;


					if (gm.sceneType == GameType.E_SceneType.GAME_PLAY)
					{
						AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
					}
					else
					{
						AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
					}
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
		else
		{			
			// The walk clip restarts only when no attack, hit reaction or walk is already playing,
			// so a running walk is not restarted every frame.
			if (AniIsPlaying(clip_name_attack) == false && bHitedAni == false && 
				AniIsPlaying(clip_name_move) == false)
			{					
						AniPlay(clip_name_move);
			}
	
			if (AniIsPlaying(clip_name_move))
			{
				Move(unitData.MoveSpeed);
			}
		}
	}


	
	void LateUpdate()
	{
		if(render != null)
		{
			// 데미지 칼라 처리
			if(isDamageColor)
			{
				DamagedColor();
				elapsedDamageTime += Time.deltaTime;
				// Keeps the damage tint for 0.1 s, then restores the original color.
				if(elapsedDamageTime > 0.1f)
				{
					elapsedDamageTime = 0f;
					isDamageColor = false;
					OriginColor();
				}
			}
			
			// 죽음 칼라 처리
			if(isDead)
			{
				DeadColor();
			}
			
			
			// 공격 준비 표시
			if (attackType == GameType.E_AttackType.ATTACK_UNABLE_GUARD)
			{
				AttackBlinkColor();
			}
		}
	}

	/// <summary>
	/// The blink period is half the remaining attack delay, never below 0.1 s, so blinking speeds
	/// up as the attack nears. With delay 3 and elapsed 1, the period is 1 s: red for 0.5 s, then
	/// white. At elapsed 2.9 the result is 0.05, which is raised to 0.1.
	/// </summary>
	protected void AttackBlinkColor()
	{
		// 공격시 눈에 띄도록 깜박임
		
		float attackTime = Mathf.Max((attackDelayTime - attackElapsedTime) * 0.5f, 0.1f);
		
		blinkElapsedTime += Time.deltaTime;
		 
		Color rate;
		
		if ((blinkElapsedTime % attackTime) < (attackTime * 0.5f))
		{
			rate = Color.red;
		}
		else
		{
			rate = Color.white;
		}

		// The color goes to the CustomColor component when present, otherwise to the material's
		// _MultColor.
		if (customColor != null)
		{
			customColor.SetMultiColor(rate);
		}
		else
		{
			render.material.SetColor("_MultColor", rate);
		}
	}


	public override void AttackPlayStyle(GameType.E_AttackStyle style)
	{
		attackStyle = style;
		
		if (attackType == GameType.E_AttackType.ATTACK_UNABLE_GUARD)
		{
			// Clears the blink tint so the attack does not play in red.
			OriginColor();
		}

		AttackPlay(prefab_shot);
	}


	public override void AnimationEventTriggered(tk2dSpriteAnimator animator,  
		tk2dSpriteAnimationClip clip, int frame)
	{
		// Any event from any clip can raise the mark, using the attack type chosen in Update.
		if(bMarkedOnce == false)
		{
			bMarkedOnce = true;

			SetAttackMark(attackType);
		}

		// 공격, 이동, 피격 트리거
		AnimationTrigger(clip.name);
	}
	
	
	// 약화 게이지 증가
	public void IncreaseWeakenPoint(int point)
	{
		// Points are ignored during weaken mode. With max 50, points at 45 plus 10 gives 55, which
		// starts weaken mode, and the value is clamped back to 50.
		if (isWeakenMode == true)
		{
			return;
		}
		
		weakenPoint += point;
		gm.um.CalcMonSpGage(weakenPoint, maxWeakenPoint);
		
		if (weakenPoint >= maxWeakenPoint)
		{
			WeakenModeStart();
		}
	}

	
	protected void WeakenModeStart()
	{
		isWeakenMode = true;
		
		// 보스용 변경
		CancelInvoke("CoHideWpBar");
		isShownWpBar = true;
		
		weakenPoint = maxWeakenPoint;
		
		float weakenTime = this.weakenTime;
		// Loads the duration into the SP fields that Update counts down. The stun uses the same
		// length.
		maxSpTime = weakenTime;
		curSpTime = weakenTime;
		
		// 기본 동작 - 비틀거림
		SetStun(weakenTime);
	}


	protected void WeakenModeFinish()
	{
		isWeakenMode = false;
		weakenPoint = 0;

		isShownWpBar = false;
		
		// 보스용 변경
		if (spBar != null)
		{
			spBar.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Shifts the fill sprite's clip rect left by the unfilled share. A rate of 0.4 gives x = -0.6.
	/// If the bar is not already visible, it is shown and hidden again after 3 s.
	/// </summary>
	protected void CalcWpGage()
	{
		// 보스용 변경
		if (spBar != null)
		{
			// 에너지바 표시 (이미지 띄우기 효과)...
			float rate = (float)weakenPoint / (float)maxWeakenPoint;
			
			if (rate < 0) { rate = 0f; }
			
			Rect rect = spr_sp_fg.ClipRect;
			rect.x = -(1 - rate);
			spr_sp_fg.ClipRect = rect;
		}
		
		if (isShownWpBar == false)
		{
			isShownWpBar = true;

			// 보스용 변경
			spBar.SetActive(true);
			Invoke("CoHideWpBar", 3f);
			
		}
	}
	
	/// <summary>
	/// Called through Invoke by name, so renaming it requires changing the strings too.
	/// </summary>
	void CoHideWpBar()
	{
		isShownWpBar = false;
		
		// 보스용 변경
		spBar.SetActive(false);
	}

	
	/// <summary>
	/// ATTACK_STRONG shows sprite a and ATTACK_UNABLE_GUARD shows sprite b. Either one registers
	/// with monCamp and schedules a clear after markTime. While a mark is raised, a new type cannot
	/// replace it. Any other type clears a raised mark. All of this happens only in gameplay
	/// scenes.
	/// </summary>
	protected void SetAttackMark(GameType.E_AttackType type)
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


	void CoMarkTimeFinished()
	{
		// 마커 중지
		SetAttackMark(GameType.E_AttackType.NORMAL);
	}

	
	// 공격 타입을 결정...
	public virtual void SetAttackType()
	{
		// An override can choose a different type. This one always picks ATTACK_STRONG, which
		// shows sprite a.
		attackType = GameType.E_AttackType.ATTACK_STRONG;
	}
	
	
	// 튜토리얼 전용...
	public void Tutor_SetMark(bool bOn)
	{
		// Toggles sprite a only, without touching bAttackMarked or the monster camp.
		spr_mark_a.gameObject.SetActive(bOn);
	}


	/// <summary>
	/// Negative points are damage and positive points heal, capped at MaxHealthPoint. The long is
	/// narrowed to int before it is added. The value before the change is kept in prevHealthPoint.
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
			// At zero or below, health is clamped to 0 and the unit plays its death knockdown. The
			// die dialog opens if one exists.
			isDead = true;
			unitData.HealthPoint = 0;

			SetDieKnockdown(0.5f, 1f, 0.5f);

			if (gd.eliteDialogDBList.ContainsKey(unitData.UnitId) == true)
			{
				gm.um.OpenDialog(this, gd.GetEliteDialogText(E_UnitDialog.Die, unitData.UnitId));
			}
		}
		
		CalcHpGage();

		if (gm.um != null)
		{
			gm.um.CalcMonHpGage(this);
		}
	}
	
	
	protected void ResetAttackTime()
	{
		// Clearing the flag lets the next cycle raise a mark. NORMAL makes Update choose a new
		// type.
		bMarkedOnce = false;
		blinkElapsedTime = 0;
		attackElapsedTime = 0;
		attackType = GameType.E_AttackType.NORMAL;
	}


	public override void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
	{
		// Only the attack and fall clips end a cycle. Other clips are ignored.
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
