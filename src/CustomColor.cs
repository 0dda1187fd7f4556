/*
 * Tints the first child MeshRenderer every frame by forcing one fixed tint shader onto its
 * material and setting a multiply and an add color; either color can be overridden, and
 * SetOriginColor restores the inspector values.
 */
using UnityEngine;

public class CustomColor : MonoBehaviour
{
	Color cc_multi;
	Color cc_add;
	public Color multi = Color.white;
	public Color add = Color.clear;

	MeshRenderer render;
	Shader shader;
	Material prevMat;
	void Awake()
	{
		render = GetComponentInChildren<MeshRenderer>();
		shader = Shader.Find("Custom/Unlit/UnlitTint");
		cc_multi = multi;
		cc_add = add;
	}

	public void SetOriginColor()
	{
		cc_multi = multi;
		cc_add = add;
	}

	public void SetMultiColor(Color cc)
	{
		cc_multi = cc;
	}
	public void SetAddColor(Color cc)
	{
		cc_add = cc;
	}

	void LateUpdate()
	{
		if(render != null) {
			// Reading material gives this renderer its own material instance, so the tint affects
			// only this object.
			Material mat = render.material;
			// clear unused Prev Material
			if(prevMat != null && prevMat != mat) {
				Object.DestroyImmediate(prevMat);
				prevMat = null;
			}

			if(mat.shader != shader) {
				mat.shader = shader;
			}
			mat.SetColor("_MultColor",cc_multi);
			mat.SetColor("_AddColor",cc_add);
			prevMat = mat;
		}
	}
}
