/*
 * Applies an instant heal with no travel. Fire stores the manager, owner and target, then calls
 * PlayShot. PlayShot records the target's position and immediately calls OnComplete. OnComplete
 * moves the shot there, heals the units chosen by supportHitType by the owner's AttackPoint, plays
 * a hit effect on each, and destroys the shot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 즉지 회복, 지원 슛.
/// </summary>
public class Recovery_InstantShot : ShotBase
{
	/// <summary>
	/// Selects who is healed; any value other than SELF, HERO or FRIENDS takes the final branch,
	/// which heals the hero and then every friend.
	/// </summary>
	public GameType.E_SupportHitType	supportHitType;

	public Recovery_InstantShot() : base()
	{
	}

	public override GameType.E_ShotType GetShotType()
	{
		return GameType.E_ShotType.RECOVERY_INSTANT;
	}
	
	public override void Fire(BaseUnit unit, GameObject target)
	{
		gm = unit.gm;
		owner = unit;
		targetUnit = target;
		targetLayer = owner.gameObject.layer;

		PlayShot();
	}
	
	public override void PlayShot()
	{
		// With no target, targetUnitPos keeps whatever value it already had, and OnComplete still
		// moves the shot to it.
		if(targetUnit != null)
			targetUnitPos = targetUnit.transform.position;

		OnComplete ();
	}

	public override void OnComplete()
	{
		transform.position = targetUnitPos;
		
		if(supportHitType == GameType.E_SupportHitType.SELF)
		{
			// SELF heals only when a target was given, and it heals the owner, not the target.
			if(targetUnit != null)
			{
				PlayHitEffectSimple(owner);
				owner.RecoveryHited(owner.unitData.AttackPoint);
			}
		}
		else
		if(supportHitType == GameType.E_SupportHitType.HERO)
		{
			PlayHitEffectSimple(gm.cHero);
			gm.cHero.RecoveryHited(owner.unitData.AttackPoint);
		}
		else
		if(supportHitType == GameType.E_SupportHitType.FRIENDS)
		{
			List<FriendUnit> list = gm.unitCamp.GetFriendList();
			for(int i=0; i<list.Count; i++)
			{
				BaseUnit unit = list[i];
				if(unit != null)
				{
					PlayHitEffectSimple(unit);
					unit.RecoveryHited(owner.unitData.AttackPoint);
				}
			}
		}
		else //ALL
		{
			PlayHitEffectSimple(gm.cHero);
			gm.cHero.RecoveryHited(owner.unitData.AttackPoint);
			
			List<FriendUnit> list = gm.unitCamp.GetFriendList();
			for(int i=0; i<list.Count; i++)
			{
				BaseUnit unit = list[i];
				if(unit != null)
				{
					PlayHitEffectSimple(unit);
					unit.RecoveryHited(owner.unitData.AttackPoint);
				}
			}
		}
		
		// Every branch ends here, so the shot object heals once and is destroyed.
		Free ();
	}

	// Bufs 관련 option을 위한 함수
	public void PlayHitEffectSimple(BaseUnit cUnit) 
	{
		if(snd_hit != null)
		{
			NGUITools.PlaySound(snd_hit, pd.sfxVolume);
		}

		// In alone mode only the hit sound plays and no effect object is spawned; a spawned effect
		// is destroyed after one second.
		if(pd.isAloneMode)
			return;
		
		if(prefab_hitEffect != null)
		{
			GameObject eff_object = prefab_hitEffect;

			GameObject go = (GameObject) GameObject.Instantiate(eff_object);
			go.transform.parent = cUnit.transform;
			
			Vector3 p = cUnit.pos_center.position;
			p.z = -3f;
			go.transform.position = p;
			if(isHitEffectRotate)
			{
				float zRot = Random.Range(0, 360);
				go.transform.localRotation = Quaternion.Euler(0, 0, zRot);
			}
			
			Destroy(go, 1f);
		}
	}
}
