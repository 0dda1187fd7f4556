/*
 * Fires no projectile: it records the owner and target, copies the target's position into
 * targetUnitPos when a target exists, and frees itself at once.
 */
using UnityEngine;
using DG.Tweening;

public class Dash_NoShot : ShotBase
{
	public override GameType.E_ShotType GetShotType() { return GameType.E_ShotType.DASH; }

	public override void Fire(BaseUnit unit, GameObject target) {
		gm = unit.gm;
		owner = unit;
		targetUnit = target;
		targetLayer = owner.targetLayer;

		PlayShot();
	}

	public override void PlayShot() {
		// With no target, targetUnitPos keeps whatever value it already held.
		if(targetUnit != null) {
			targetUnitPos = targetUnit.transform.position;
		}
		OnComplete();
	}

	public override void OnComplete() {
		Free();
	}
}
