/*
 * Keeps a chosen material on the first child MeshRenderer and reapplies it each LateUpdate unless
 * the shared persisted data reports alone mode.
 */
using UnityEngine;

public class CustomMaterial : MonoBehaviour {

	MeshRenderer render;
	PersistData pd = PersistData.GetInstance();
	public Material customMaterial;
	void Awake()
	{
		render = GetComponentInChildren<MeshRenderer>();
		if(customMaterial != null) {
			render.material = customMaterial;
		} else {
			customMaterial = render.material;
		}
	}
	void LateUpdate()
	{
		if(!pd.isAloneMode) {
			if(render != null) {
				render.material = customMaterial;
			}
		}
	}
}
