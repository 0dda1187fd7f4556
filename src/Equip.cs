/*
 * Data-only MonoBehaviours sharing the empty BaseEquip parent. The shield, sub and weapon types
 * hold inspector-set values such as clip names, shot prefabs or shot sets, speeds and a block
 * sound, with no logic of their own.
 */
using UnityEngine;

public class BaseEquip : MonoBehaviour {
}
public class EquipShield : BaseEquip
{
    public int blockDamageRate = 10;
    public float moveSpeed = 1.2f;
    public float pushMoveSpeed = 0.7f;
    public float chargeTime = 2f;
    public GameObject prefab_shot;
    public GameType.ClipGuardType clip_name_shield;
    public GameType.ClipAttackType clip_name_attack;
    public ShieldResName res_texture_name;
    public AudioClip snd_block;
}
public class EquipSub : BaseEquip {
    public GameObject prefab_attack;
    public GameType.ClipAttackType clip_name_attack;
}
public class EquipWeapon : BaseEquip
{
    public GameType.ClipMoveType clip_name_move;
    public GameType.ClipIdleType clip_name_idle;
    public GameType.ClipGuardType clip_name_guard;
    public GameType.ClipFallType clip_name_fall;
    public GameType.ClipBackType clip_name_back;
    public RefShotSet[] shot_skill;
    public RefShotSet[] shot_attack;
    public RefDashSet shot_dash;
    public Transform pos_shot_attack;
    public Transform pos_shot_skill;
    public float stopRange = 0.1f;
}
