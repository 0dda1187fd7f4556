using UnityEngine;

// Inspector holders of the shots a unit or a weapon fires.

// One entry of a boss's attack list: picked by weighted random on rate.
[System.Serializable]
public class RateShotSet
{
	public int rate;
	public GameType.ClipAttackType clip_name;
	public GameObject prefab_shot;
	public GameType.E_AttackType attack_type;
}

// One attack or skill of EquipWeapon: the clip to play and the shot to fire.
[System.Serializable]
public class RefShotSet
{
	public GameType.ClipAttackType clip_name;
	public GameObject prefab_shot;
}

// The dash of EquipWeapon: the clip to play and the shot (Dash_NoShot) to fire.
[System.Serializable]
public class RefDashSet
{
	public GameType.ClipMoveType clip_name;
	public GameObject prefab_shot;
}
