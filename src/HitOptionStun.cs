using UnityEngine;

/// <summary>
/// HitOptionBase로 부터 상속받은 스턴 옵션 클래스
/// 확률에 따라 대상 유닛에게 스턴 상태를 추가한다.
/// </summary>
public class HitOptionStun : HitOptionBase 
{
	public int rate = 10;			// 스턴 확률
	public float durationTime = 3f;	// 지속시간
	[Header("방어력 감소%")]
	public int defenseRate = 5;		// 부위파괴 _ 방어력 감소

	public HitOptionStun() : base()
	{
	}
	
	void Awake() 
	{
		type = GameType.E_HitOption.STUN;
	}

	public override void Hited(BaseUnit cUnit, BaseUnit cAttacker)
	{
		int mRate = rate;

		// 에어 유닛에게는 적용되지 않는다.
		if(cUnit.isAir)
			return;

		// Random.Range with int arguments excludes the max, so hRate is 0..99 and rate is a
		// straight percentage; rate 10 stuns on rolls 0..9, rate 0 never stuns, 100 or more always
		// does.
		int hRate = Random.Range(0, 100);
		if(hRate < mRate)
		{
			// 빙결 중일 때는 동작하지 않음.
			GameObject freezeBuff = cUnit.GetDebuf(GameType.E_BufState.FREEZING);
			if(freezeBuff != null)
				return;

			// 다운일 때는 동작하지 않음
			GameObject downBuff = cUnit.GetDebuf(GameType.E_BufState.KNOCKDOWN);
			if(downBuff != null)
				return;

			// 스턴 상태 추가
			GameObject stun_eff = cUnit.GetDebuf(GameType.E_BufState.STUN);
			if(stun_eff == null)
			{
				// 날리기 중일 때는 강제로 끝낸다
				stun_eff = cUnit.GetDebuf(GameType.E_BufState.KNOCKBACK);
				if(stun_eff != null)
					Destroy(stun_eff);

				float hpPosY = cUnit.GetHpLocalPosY();

				// 스턴 이펙트 생성
				stun_eff = Rsc.Instance(GameType.E_HitOption.STUN.ToString());
				stun_eff.name = GameType.E_HitOption.STUN.ToString();
				stun_eff.transform.parent = cUnit.transform;
				
				// The icon sits at the unit's centre x and HP bar height, with z -0.01 so it draws
				// just in front of the unit.
				Vector3 p = Vector3.zero;
				p.x = cUnit.pos_center.localPosition.x;
				p.y = hpPosY;
				p.z = -0.01f;
				stun_eff.transform.localPosition = p;
				
				HitBufStun hit_stun_eff = stun_eff.GetComponent<HitBufStun>();
				// The attacker's unit type is passed as a string along with the duration and
				// defense reduction percent.
				hit_stun_eff.Run(cUnit, durationTime, defenseRate, cAttacker.unitType.ToString());
			}
		}
	}
}
