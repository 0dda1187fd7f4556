/*
 * At Awake, replaces materials in the child BoneAnimation's material source. Each org_materials
 * entry is paired by index with the dst_materials entry that replaces it.
 */
using UnityEngine;
using DG.Tweening;
using SmoothMoves;

public class BoneSwapMaterial : MonoBehaviour {

    public Material[] org_materials;
    public Material[] dst_materials;
    BoneAnimation bone_animation;
	
	void Awake () {

        bone_animation = GetComponentInChildren<BoneAnimation>();
        Swap();
	}

    void Swap() {

        if (bone_animation != null) {
            for (int i = 0; i < org_materials.Length; i ++) {

                for (int j = 0; j < bone_animation.mMaterialSource.Length; j ++) {

                    // Only the first matching slot for each original material is replaced, and an
                    // original absent from the source is skipped.
                    if (org_materials[i] == bone_animation.mMaterialSource[j]) {
                        bone_animation.mMaterialSource[j] = dst_materials[i];
                        break;
                    }
                }
            }
        }
    }
}
