/*
 * Speech bubble that tracks a unit on screen. StartDialogTime opens it with a scale tween and
 * schedules CloseTween after the given time. CloseTween plays the tween in reverse and destroys
 * the box half a second later.
 */
using UnityEngine;

public class DialogBox : MonoBehaviour
{
    public UISprite spr_box;
    public UILabel txt_dialog;
    public TweenScale tw_scale;

    private BaseUnit cUnit;
    private tk2dCamera cam;

    void Update()
    {
        // Nothing moves until StartDialogTime sets cUnit and cam. x is the unit's horizontal
        // offset from the camera times 100 and the zoom factor. y is GetHpLocalPosY times 90 and
        // the zoom factor.
        if (cUnit != null)
        {
            float xPos = cUnit.transform.position.x - cam.transform.position.x;
            Vector3 pos = transform.localPosition;
            pos.x = xPos * 100 * cam.ZoomFactor;
            pos.y = cUnit.GetHpLocalPosY() * 90 * cam.ZoomFactor;
            transform.localPosition = pos;
        }
    }

    public void SetDepth( int d )
    {
        spr_box.depth += d;
        txt_dialog.depth += d;
    }

    public void StartDialogTime(BaseUnit unit, string text, float time)
    {
        tw_scale.enabled = true;        
        tw_scale.PlayForward();
        tw_scale.ResetToBeginning();

        cUnit = unit;
        cam = cUnit.gm.tkCamera;

        LangMgr.Instance.SetUILabelFont(txt_dialog);
        txt_dialog.text = text;

        Invoke("CloseTween", time);
    }

    private void CloseTween()
    {
        tw_scale.enabled = true;
        tw_scale.PlayReverse();
        tw_scale.ResetToBeginning();

        Invoke("CoEndDialog", 0.5f);
    }

    private void CoEndDialog()
    {
        Destroy(this.gameObject);
    }
}
