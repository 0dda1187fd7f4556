/*
 * Offers to continue after a loss for a fixed stone cost. While open, the game is paused at time
 * scale 0 with the camera blurred. Paying revives the unit camp and closes the popup. Declining
 * marks the game as defeated and calls GameOver.
 */
using UnityEngine;

public class PopContinue : PopEscapeKey 
{
	private const int cost = 200;
	public GameManager gm;
    public UILabel txt_cost;
    public UnityStandardAssets.ImageEffects.Blur cBlur;

    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();

    //-------------------------------------------------------------
	private void OnEnable()
	{
	    this.ShowBlur();
        this.gm.isPause = true;
        this.gm.SetTimeScale(0f);

        // The cost text turns red when the player has fewer than 200 stones, the same test
        // OnClickYes uses.
        if (this.pd.stone < PopContinue.cost) {
            this.txt_cost.color = Color.red;
        }
        else {
            this.txt_cost.color = Color.white;
        }
	}

	//-----------------------------.--------------------------------
	private void OnDisable()
	{
        if (this.cBlur != null) {
            this.cBlur.enabled = false;
        }

        // After a decline, isDefeat is already true, so the time scale set in Close stays. After
        // paying, the time scale is restored unless isDefeat was already set.
        if (this.gd.isDefeat == false) {
            this.gm.ResetTimeScale();
        }
		this.gm.isPause = false;
	}

    //-------------------------------------------------------------
    private void ShowBlur()
    {
        if( this.cBlur != null ) {
            this.cBlur.enabled = true;
        }
    }

    //-------------------------------------------------------------
	public void OnClickYes()
    {
        // With too few stones, a message is shown and the popup stays open.
        if (this.pd.stone < PopContinue.cost) {
            this.gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"), 1f, 0f);
            return;
        }

        this.pd.AddStone(-PopContinue.cost);
        this.gm.um.SetUIMoney();

        this.gm.unitCamp.Revive();
        this.gameObject.SetActive(false);
    }

	//-------------------------------------------------------------
	public void OnClickNo()
	{
		this.Close ();
	}

	//-----------------------------.--------------------------------
    public override void Close()
	{
		this.gm.SetTimeScale (1f);

        // Set before deactivating, because SetActive(false) runs OnDisable at once and OnDisable
        // checks this flag.
        this.gd.isDefeat = true;
        this.gm.GameOver();
		this.gameObject.SetActive(false);
	}

}
