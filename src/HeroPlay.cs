/*
 * Drives a hero figure's bone animation and its costume effects. The idle clip comes from
 * equipment or avatar data and is kept in clipName so it can be replayed on re-enable. sort_order
 * is the one ordering value shared by the skinned mesh and every effect object, and SetSortOrder
 * pushes a new value to all of them. The weapon, helm and armor bones each hold at most one effect
 * object.
 */
using UnityEngine;
using SmoothMoves;

public class HeroPlay : MonoBehaviour
{
    public BoneAnimation bone_animation;

    public int sort_order = 2;
    public GameObject spr_shadow;
    public SkinnedMeshSortingOrder skinnedSortingOrder;

    private GameData gd = GameData.GetInstance();

    void Awake() 
    {
        // Autoplay is off so nothing plays until a clip is chosen through Play or PlayAvatar.
        bone_animation.playAutomatically = false;

        skinnedSortingOrder.SetOrder(sort_order);
    }

    void OnEnable()
    {
        // Replays the remembered clip after re-enabling; before any Play call clipName is null and
        // nothing starts.
        PlayAni();
    }

    private void PlayAni()
    {
        // Skipping a clip that is already playing keeps a repeated Play with the same weapon from
        // restarting the loop.
        if (clipName != null && !bone_animation.IsPlaying(clipName)) {
            bone_animation.Play(clipName);
        }
    }

    private string clipName;
    public void Play(string equipId)
    {
        EquipDB db = gd.GetEquipDB(equipId, GameType.E_EquipType.WEAPON);
        // An equip ID with no weapon entry leaves the current clip and clipName untouched.
        if (db != null) {
            clipName = db.IdleClipName;
            PlayAni();
        }
    }

    public void PlayAvatar(string avatarId)
    {
        AvatarDB db = gd.GetAvatarDB(avatarId, GameType.E_EquipType.WEAPON);
        if (db != null) {
            clipName = db.IdleClipName;

            // Unlike Play, this calls the animation directly, so the clip restarts even if it is
            // already playing.
            bone_animation.Play(clipName);
        }
    }

    public GameObject bone_eff_weapon { get; set; }
    public GameObject bone_eff_helm { get; set; }
    public GameObject bone_eff_armor { get; set; }

    public Transform t_bone_weapon;
    public Transform t_bone_helm;
    public Transform t_bone_armor;

    public void SetScale(float s)
    {
        Vector3 v = bone_animation.transform.localScale;
        v.x = s;
        v.y = s;
        v.z = s;

        bone_animation.transform.localScale = v;
    }

    public void SetSortOrder(int n)
    {
        // Stored first so effects attached later by AttachCostumeEffect get the new order too.
        sort_order = n;

        skinnedSortingOrder.SetOrder(sort_order);

        if (bone_eff_weapon != null) {
            gd.SetOrderCostumeEffect(bone_eff_weapon, n);
        }

        if (bone_eff_helm != null) {
            gd.SetOrderCostumeEffect(bone_eff_helm, n);
        }

        if (bone_eff_armor != null) {
            gd.SetOrderCostumeEffect(bone_eff_armor, n);
        }
    }

    public void SetShadow(bool isOn)
    {
        spr_shadow.SetActive(isOn);
    }

    public void AttachCostumeEffect(GameType.E_EquipType type, string effId)
    {
        if (type == GameType.E_EquipType.WEAPON) {
            if (bone_eff_weapon != null) {
                GameObject.Destroy(bone_eff_weapon);
                bone_eff_weapon = null;
            }
            
            // An effId of "~" only clears the slot; any other ID attaches a new effect to the
            // weapon bone at the current sort order.
            if (effId != "~") {
                bone_eff_weapon = gd.AttachCostumeEffect(t_bone_weapon, GameType.E_EquipType.WEAPON, effId, sort_order);
            }
        }
        else if (type == GameType.E_EquipType.HELM) {
            if (bone_eff_helm != null) {
                GameObject.Destroy(bone_eff_helm);
                bone_eff_helm = null;
            }

            if (effId != "~") {
                bone_eff_helm = gd.AttachCostumeEffect(t_bone_helm, GameType.E_EquipType.HELM, effId, sort_order);
            }
        }
        else {
            // Any type other than WEAPON or HELM, SUB included, lands in the armor slot.
            if (bone_eff_armor != null) {
                GameObject.Destroy(bone_eff_armor);
                bone_eff_armor = null;
            }

            if (effId != "~") {
                bone_eff_armor = gd.AttachCostumeEffect(t_bone_armor, GameType.E_EquipType.ARMOR, effId, sort_order);
            }
        }
    }

    public void RemoveCostumeEffect(GameType.E_EquipType type)
    {
        if (type == GameType.E_EquipType.WEAPON) {
            if (bone_eff_weapon != null) {
                GameObject.Destroy(bone_eff_weapon);
                bone_eff_weapon = null;
            }
        }
        else if (type == GameType.E_EquipType.HELM) {
            if (bone_eff_helm != null) {
                GameObject.Destroy(bone_eff_helm);
                bone_eff_helm = null;
            }
        }
        else {
            // Same mapping as AttachCostumeEffect: every type other than WEAPON and HELM clears
            // the armor effect.
            if (bone_eff_armor != null) {
                GameObject.Destroy(bone_eff_armor);
                bone_eff_armor = null;
            }
        }
    }
}
