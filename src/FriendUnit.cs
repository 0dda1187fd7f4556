using UnityEngine;
using DG.Tweening;

public class PassiveDash : MonoBehaviour
{
	public float heroDistance = 2f;	// 히어로 뒤로 이동 하는 거리
	public float moveRate = 50f;	
}

public class PassiveDivine : MonoBehaviour
{
	public GameType.E_DivineTarget type;
	public float rate = 10f;
	public float durationTime = 3f;
}


public class PassiveEliteDamage : MonoBehaviour
{
	public float rate;	// 앨리트 발동 확율 (개시 확율)
	public float damageRate;	// 최종 데미지 증감 비율
}

public class PassiveSet
{
	public float rate;
	public float durationTime;
	public float actionDist;	// 스킬 발동시 지속 시간
	public float applyRate;	// 스킬에 의한 적용 비율
	public GameType.E_DivineTarget targetType;
}

/// <summary>
/// Party unit that walks right, warps back near the hero when it falls too far away, and attacks on
/// a timer shown in its SP bar.
/// </summary>
public class FriendUnit : BaseUnit
{
	public bool cancelKnockback;			// 대미지 밀림 방지...
	public int cKnockbackRate;	// 우선 색상을 통한 확율 체크...
	public bool cancelKnockdown;			// 넘어짐 방지....
	public int cKnockdownRate;	// 우선 색상을 통한 확율 체크...
	
	public BoneGuard cGuard;	// 방어막 표시...
	public SpeedUpEffect cSpeedUp;	// 속도 상승 표시...
	
	public int partyIndex { get; set; }
	
	public bool isStopMove { get; set; }	// 움직임을 멈춤... (본인의 공격범위를 벗어나지 않음...)	
	
	// 소환 유닛...
	public bool isSummonUnit { get; set; }
	
//------------------------------------
// 초기화
//------------------------------------
	void Start() 
	{
		maxSpTime = 2f;	// 스페셜액션 지연시간
		
		// 초기 동작
		if (animator != null)
		{
			animator.Play(clip_name_move);
		}

		unitType = GameType.E_UnitType.FRIEND;
		
		SetDirection(1);
		
		// 캐릭터 HP/SP게이지
		if (gm.sceneType == GameType.E_SceneType.GAME_PLAY)
		{
			AttachHpSpBar("HpSpBar");
		}
		
		
		// 축복 표시용 스펙 업 이펙트 부착...
		AttachSpeedUp();
	}
	
	
	void AttachSpeedUp()
	{
		GameObject obj = null;
		Transform tr = transform.Find("SpeedUp");
		if (tr == null)
		{
			obj = Rsc.Instance("SpeedUp");
			obj.name = "SpeedUp";
			
			obj.transform.parent = transform;
			obj.transform.localPosition = Vector3.zero;
		}
		else
		{
			obj = tr.gameObject;
		}
		
		cSpeedUp = obj.GetComponent<SpeedUpEffect>();
	}	
	
	
	public void OpenDialog()
	{
		if (gd.friendDialogDBList.ContainsKey(unitData.UnitId) == false)
		{
			return;
		}
		
		
		string randText;
		
		int rand = UnityEngine.Random.Range(0, 3);
		
		if (rand == 0)
		{
			randText = gd.GetFriendDialogText(E_FriendDialog.Normal, unitData.UnitId);
		}
		else if (rand == 1)
		{
			randText = gd.GetFriendDialogText(E_FriendDialog.Normal2, unitData.UnitId);
		}
		else
		{
			randText = gd.GetFriendDialogText(E_FriendDialog.Normal3, unitData.UnitId);
		}

		// 평상시
		gm.um.OpenDialog(this, randText);
	}


//------------------------------------
// 갱신
//------------------------------------
	void Update()
	{		
		if (CheckPause()) { return; }		
		

		// 마지막 보스 등장이면, 밀림 동작 제거...
		if (gm.monCamp != null)
		{
			// Against the last boss, a knockback slide is cut short as soon as the unit collides.
			// This runs before CheckUnabled, so it also applies while the unit is unable to act.
			if (gm.monCamp.isLastBoss && tweenSlide != null)
			{
				if (IsCollision() != null)
				{
					tweenSlide.Kill(false);
					tweenSlide = null;
				}
			}
		}
		
		
		if (CheckUnabled()) { return; }
		
		
		// 경기 종료면, 추가 동작 없음...
		if (gd.isDefeat) { return; }


		attackElapsedTime += Time.deltaTime;
		

		// This runs every frame so the bar fills while the unit waits. It also clamps
		// attackElapsedTime.
		CalcAttackGage();
		

		if (IsStop())
		{
			if (AniIsPlaying(clip_name_attack) == false)
			{		
				clip_name_attack = "attack";
				attackDelayTime = unitData.AttackDelay + debufElectricValue;
				
				// 공격 대기 시간
				if (attackElapsedTime >= attackDelayTime)
				{
					attackElapsedTime = 0;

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
		else
		{
			// 일반적인 경우...
			float specialMove;
			
				specialMove = 0f;
			
			
			// 텔레포트 처리...
			
			if (gm.cHero != null)
			{
				float dist = transform.position.x - gm.cHero.transform.position.x;
				
				// 범위 내에 없다면, 히어로 근처로 이동...
				CheckWarp(dist);	
			}
			

			
			// 이동 중이라면...
			if (isStopMove == false)
			{
				// 잘못된 애니메이션 동작체크...
				if(AniIsPlaying(clip_name_attack) == false && bHitedAni == false
					&& AniIsPlaying(clip_name_move) == false)
				{	
					AniPlay(clip_name_move);
				}
			}

			// isStopMove stops walking only; the warp check above still runs.
			if (isStopMove == false)
			{	
				if (AniIsPlaying(clip_name_move))
				{
					Move(unitData.MoveSpeed + specialMove);
				}
			}
		}
	}
	
	// 히어로와 멀어지면, 히어로 근처로 순간 이동...
	void CheckWarp(float dist)
	{
		// For example, with the hero at x=10, a friend at x=17 (dist 7) is moved to somewhere
		// between x=9 and x=11. Its y and z are unchanged.
		float warpDist = 6f;
		
		if (Mathf.Abs(dist) > warpDist)
		{	
			Vector3 pos = transform.position;
			pos.x = gm.cHero.transform.position.x + UnityEngine.Random.Range(-1f, 1f);
			transform.position = pos;
		}
	}
	
	
	public override void SetHealthPoint(long point)
	{
		// 데미지 발생
		if (point < 0)
			isDamageColor = true;
		
		unitData.HealthPoint += (int)point;
		
		if(unitData.HealthPoint > unitData.MaxHealthPoint)
		{
			unitData.HealthPoint = unitData.MaxHealthPoint;
		}		
		
		// 체력바
		if(unitData.HealthPoint <= 0)
		{
			isDead = true;
			unitData.HealthPoint = 0;
			
			SetDieKnockdown(0.5f, 1f, 0.5f);
		}


		CalcHpGage();
	}
	
	protected void CalcAttackGage()
	{
		if (hpspBar != null)
		{
			// ** 버그 방지...
			float boundTime = unitData.AttackDelay + debufElectricValue;
			// Clamping keeps the gauge from passing full without blocking the attack check,
			// because equal still passes >=. For example, delay 2 with elapsed 3 clamps to 2,
			// giving a rate of 1.
			if (attackElapsedTime > boundTime)
			{
				attackElapsedTime = boundTime;
			}


			float rate = attackElapsedTime / boundTime;
			
			// The NaN check covers a zero bound (0/0). For example, a rate of 0.25 gives x =
			// -0.75.
			if (rate < 0 || float.IsNaN(rate)) { rate = 0f; }
			
			// 에너지바 표시 (이미지 띄우기 효과)...
			Rect rect = spr_sp_fg.ClipRect;
			rect.x = -(1 - rate);
			spr_sp_fg.ClipRect = rect;
		}
	}
	
	protected override void CalcHpGage()
	{
		if (spr_hp_fg != null)
		{
			float rate = (float)unitData.HealthPoint / (float)unitData.MaxHealthPoint;
			
			// The NaN check covers a zero MaxHealthPoint.
			if (rate < 0 || float.IsNaN(rate)) { rate = 0f; }
			
			Rect rect = spr_hp_fg.ClipRect;
			rect.x = -(1 - rate);
			spr_hp_fg.ClipRect = rect;
		}
	}

					
	public override void Hited(GameObject shot)
	{
				
		HitOptionBase[] options = shot.GetComponents<HitOptionBase>();
		
		if (options == null)
			return;

		ShotBase shotBase = shot.GetComponent<ShotBase>();

		for (int i = 0; i < options.Length; ++i)
		{
			if (isDead)
				return;

			// Every option applies whatever its type, and the loop stops once one of them kills
			// the unit.
			options[i].Hited(this, shotBase.owner);
		}
	}
}
