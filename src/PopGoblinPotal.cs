/*
 * Confirmation popup for entering the goblin stage. While enabled, it blurs the camera, sets the
 * pause flag and stops time. On disable, it removes the blur, restores the time scale and clears
 * the pause flag.
 */
using UnityEngine;

public class PopGoblinPotal : PopEscapeKey
{
    public GameManager gm;
    public UnityStandardAssets.ImageEffects.Blur cBlur;

    //-------------------------------------------------------------
    void OnEnable()
    {
        this.ShowBlur();
        this.gm.isPause = true;
        this.gm.SetTimeScale(0f);
    }

    //-------------------------------------------------------------
    void OnDisable()
    {
        if (this.cBlur != null) {
            this.cBlur.enabled = false;
        }

        this.gm.ResetTimeScale();
        this.gm.isPause = false;
    }

    //-------------------------------------------------------------
    public void SetData( )
    {
    }

    //-------------------------------------------------------------
    private void ShowBlur()
    {
        if (this.cBlur != null) {
            this.cBlur.enabled = true;
        }
    }

    //-------------------------------------------------------------
    public void OnClickYes()
    {
        // The stage is started before Close, so both choices end in Close.
        this.gm.PlayGoblinStage();
        this.Close();
    }

    //-------------------------------------------------------------
    public void OnClickNo()
    {
        this.Close();
    }

}
