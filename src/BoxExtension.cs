/*
 * Toggles a box between collapsed and expanded: each click flips bExt, sets the background height
 * to max or min while keeping its width, and shows attr only when expanded.
 */
using UnityEngine;

public class BoxExtension : MonoBehaviour 
{
    public UISprite spr_bg;
    public GameObject attr;
    bool bExt = false;

    public float min = 100f;
    public float max = 200f;
    public float time = 0.5f;


    public void OnClickExt()
    {
        bExt = !bExt;

        Vector2 vS = spr_bg.localSize;
        if (bExt) {
            spr_bg.SetDimensions((int)vS.x, (int)max);
        }
        else {
            spr_bg.SetDimensions((int)vS.x, (int)min);
        }

        attr.SetActive(bExt);
    }
}
