/*
 * Rebirth confirmation offering a normal rebirth or a better one that costs stones. Opening it
 * pauses the game, blurs the camera, fills the soul and cost labels and stops time. Close
 * unpauses, restores the time scale and turns the interface back on if it was off. Either rebirth
 * choice closes the popup first and then starts the rebirth sequence.
 */
using UnityEngine;

public class PopRebirth : PopEscapeKey
{
    public GameManager gm;
    public UnityStandardAssets.ImageEffects.Blur cBlur;
    public UILabel txt_soul;
    public UILabel txt_soulBetter;
    public UILabel lb_costBetter;

    private GameData gd = GameData.GetInstance();
    private PersistData pd = PersistData.GetInstance();

    //-------------------------------------------------------------
    void OnEnable()
    {
        this.gm.isPause = true;
        this.SetBlur(true);
        this.SetData();
        this.gm.SetTimeScale(0f);
    }

    //-------------------------------------------------------------
    void OnDisable()
    {
        this.SetBlur(false);
    }

    //-------------------------------------------------------------
    private void SetBlur( bool isEnable )
    {
        if (this.cBlur != null)
            this.cBlur.enabled = isEnable;
    }


    //-------------------------------------------------------------
    private void SetData()
    {
        int soul = (int)this.gd.GetStageAbility(this.pd.curStageNo, GameType.E_StageAbility.SOUL);
        this.txt_soul.text = soul.ToString();
        // globalDBList[42] is used as a bonus percentage. With soul 150 and a value of 20, the
        // label reads 150 followed by +30, with the bonus inside an NGUI color tag.
        this.txt_soulBetter.text = string.Format("{0}[37ff38ff]+{1}[-]", soul , (int)(soul * (this.gd.globalDBList[42]/100f)));
        // globalDBList[43] is the stone price shown here and checked in OnClickYesBetter.
        this.lb_costBetter.text = string.Format("{0}", (int)this.gd.globalDBList[43] );
    }

	//-------------------------------------------------------------
	public void OnClickYes()
	{
        // Close must run first because it clears isPause and resets the time scale. ProcessRebirth
        // then sets pause again and time scale 1 for the rebirth scene.
        this.Close ();
        // Records which option was chosen before ProcessRebirth runs.
        this.gd.isRebirthBetter = false;
        this.ProcessRebirth();
	}

    //-------------------------------------------------------------
    public void OnClickYesBetter()
    {
        // With too few stones, a message is shown and the popup stays open.
        if ((int)this.gd.globalDBList[43] > this.pd.stone) {
            this.gm.um.cLineMsg.SetMsg(this.gd.GetTxt("TXT_LACK_STONE"), 1f, 0f);
            return;
        }

        this.Close();
        this.gd.isRebirthBetter = true;
        this.ProcessRebirth();
    }

    //-------------------------------------------------------------
    public void OnClickNo()
    {
        this.Close();
    }

    //-------------------------------------------------------------
    public void ProcessRebirth()
    {
        this.gm.isPause = true;
        this.gm.SetTimeScale(1f);
        this.gm.ClearMonLayer();

        this.gm.OkRebirthResult();
        this.gm.um.scene_rebirth.SetActive(true);
    }
    

    //-----------------------------.--------------------------------
    public override void Close()
    {
        this.gm.isPause = false;

        this.gm.ResetTimeScale();
        // The interface is turned back on only when bInterfaceOn is false.
        if (this.gm.um.bInterfaceOn == false) {
            this.gm.um.PlayInterface(true);
        }

        this.gameObject.SetActive(false);
    }

}
