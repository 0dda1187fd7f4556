/*
 * Pause menu. Enabling it hides the game interface, blurs the camera and fills the box count and
 * rebirth button; after 0.5 seconds it stops time and shows the menu contents. Continue restores
 * the interface, and going to main resets the time scale first. Rebirth hands over to the
 * interface manager's rebirth flow without restoring the time scale.
 */
using UnityEngine;

public class PopPause : PopSubBase
{
	private const int slotNum = 5; // 아이템 슬롯갯수.

	public GameManager gm;

	public GameObject contents;

	public UILabel txt_box;

    public GameObject btn_rebirth; // 부활버튼
    
    /// <summary>
    /// Set when leaving through the rebirth button, so OnDisable skips ResetTimeScale.
    /// </summary>
    private bool isBtnRebirth = false;

    public UnityStandardAssets.ImageEffects.Blur cBlur;

    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();
	//-------------------------------------------------------------
	private void OnEnable()
	{
		this.isBtnRebirth = false;
        this.gm.isPause = true;
        this.gm.um.PlayInterface(false);

        this.ShowBlur();
		this.Make();
		// Invoke runs on scaled time, and time is only stopped inside AnimationFinished, so this
		// delay still elapses. The contents stay hidden until then.
		this.Invoke("AnimationFinished", 0.5f);
	}

	//-------------------------------------------------------------
	private void OnDisable()
	{
        if (this.cBlur != null) {
            this.cBlur.enabled = false;
        }

        // If the popup closes within the 0.5 seconds, the pending call is cancelled, so time is
        // not stopped and contents are not shown after the popup is gone.
        if (this.IsInvoking("AnimationFinished")) {
			this.CancelInvoke("AnimationFinished");
		}

		if (!this.isBtnRebirth) {
		    this.gm.ResetTimeScale();
        }
	}

    //-------------------------------------------------------------
    private void ShowBlur()
    {
        if (this.cBlur != null) {
            this.cBlur.enabled = true;
        }
    }

	//-------------------------------------------------------------
	private void Make()
	{
        this.SetData();

		this.contents.SetActive(false);
	}

	//-------------------------------------------------------------
	public void SetData()
	{
		// Shows obtained boxes over inventory capacity, for example "3/10".
		this.txt_box.text = pd.obtainedBoxList.Count + "/" + pd.openBoxInvenNum;

        // The rebirth button appears only in normal stage mode, and only from stage
        // minRebirthStage on.
        if( this.gd.stageMode == GameType.E_StageMode.NORMAL ) {
            if (this.pd.curStageNo >= this.pd.minRebirthStage) {
				this.btn_rebirth.SetActive(true);
            }
            else {
                this.btn_rebirth.SetActive(false);
            }
        }
        else {
            this.btn_rebirth.SetActive(false);
        }
	}

	//-------------------------------------------------------------
    public void OnClickRebirth()
    {
		// Must be set before SetActive(false), because that call runs OnDisable synchronously.
		this.isBtnRebirth = true;
        this.gameObject.SetActive(false);
        this.gm.um.OnClickRebirth();
    }

	//-------------------------------------------------------------
	public void OnClickGoMain()
	{
        this.gm.ResetTimeScale();
		this.gameObject.SetActive(false);
        if (this.gd.stageMode == GameType.E_StageMode.DUNGEON) {
            // Dungeon mode clears isResultMode before returning to main.
            this.gd.isResultMode = false;
        }
		this.gm.GoMain();
	}

	//-------------------------------------------------------------
	private void AnimationFinished()
	{
		this.gm.SetTimeScale(0f);
		this.contents.SetActive(true);
	}

	//-------------------------------------------------------------
	public void OnClickContinue()
	{
		this.Close();
	}

	//-----------------------------.--------------------------------
	public override void Close()
	{
		this.gm.isPause = false;

        // If the speed-up effect is active, it is played again on resume.
        if (this.gm.um.scene_speedUpEffect.isActiveAndEnabled) {
            this.gm.um.scene_speedUpEffect.Play();
        }

        this.gm.um.PlayInterface(true);
        this.gameObject.SetActive(false);
	}
}
