/*
 * Lets the player jump forward from the saved stage by paying stones. The +1, +10 and +100 buttons
 * move a pending target that is capped at `pd.maxStage` and at `limitStage`. `totalCost` is always
 * priced from the saved stage to that target. `OnClickYes` saves the stage, deducts the stones,
 * shows a success effect and closes the popup half a second later.
 */
using UnityEngine;

public class PopStageChange : MonoBehaviour {
	private const int cost = 5;
    /// <summary>
    /// Highest stage a jump may reach, whatever `pd.maxStage` is.
    /// </summary>
    private const int limitStage = 5000;

    public MainScene main;
	public UILabel txt_stage;
	public UILabel txt_cost;
    public UILabel txt_maxStage;
    public GameObject contents;
    public GameObject okEff;
    
    public AudioClip snd_ok;

	int curStage;
    int totalCost;

    PersistData pd = PersistData.GetInstance ();    
    GameData gd = GameData.GetInstance ();

	/// <summary>
	/// Each opening starts from the saved stage with zero cost, so a target left over from a
	/// cancelled jump is dropped.
	/// </summary>
	void OnEnable() {
        gd.isSinglePop = true;

		curStage = pd.curStageNo;
		totalCost = 0;

        contents.SetActive(true);
        okEff.SetActive(false);

		SetData ();
	}

    void OnDisable() {
        gd.isSinglePop = false;
    }

	void Update() {
		if ( Input.GetKeyDown ( KeyCode.Escape ) ) {
            if (gd.isTutor)
                return;

            // Escape does nothing while the delayed close from `OnClickYes` is pending.
            if (!IsInvoking("CoFinish") && this.gameObject.activeSelf) {
				this.gameObject.SetActive ( false );
			}
		}
	}

	/// <summary>
	/// Cost is taken from the saved stage, not from the previous target. A refused step therefore
	/// leaves both `curStage` and `totalCost` unchanged.
	/// </summary>
	public void OnClick1() {
		int stage = curStage;
		stage += 1;
		if ( stage > pd.maxStage ) stage = pd.maxStage;
        if (stage > limitStage)
        {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_JUMP_STAGE"), 1f, 0f);
            stage = limitStage;
        }

		int cost = CalcCost ( stage );

		if ( pd.stone < cost ) {
			main.cLineMsg.SetMsg( gd.GetTxt( "TXT_LACK_STONE" ) , 1, 0 );
			return;
		}

		curStage = stage;
		totalCost = cost;

		SetData ();
	}

	public void OnClick10() {
		int stage = curStage;
		stage += 10;
		if ( stage > pd.maxStage ) stage = pd.maxStage;
        if (stage > limitStage) {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_JUMP_STAGE"), 1f, 0f);
            stage = limitStage;
        }

        int cost = CalcCost ( stage );

		if ( pd.stone < cost ) {
			main.cLineMsg.SetMsg( gd.GetTxt( "TXT_LACK_STONE" ) , 1, 0 );
			return;
		}

		curStage = stage;
		totalCost = cost;

		SetData ();
	}

	public void OnClick100() {
		int stage = curStage;
		stage += 100;
		if ( stage > pd.maxStage ) stage = pd.maxStage;
        if (stage > limitStage)
        {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_CANT_JUMP_STAGE"), 1f, 0f);
            stage = limitStage;
        }

        int cost = CalcCost ( stage );

		if ( pd.stone < cost ) {
			main.cLineMsg.SetMsg( gd.GetTxt( "TXT_LACK_STONE" ) , 1, 0 );
			return;
		}

		curStage = stage;
		totalCost = cost;

		SetData ();
	}

	public void OnClickReset() {
		curStage = pd.curStageNo;
		totalCost = 0;

		SetData ();
	}

	/// <summary>
	/// Prices a stage as the stage itself below 1000 and as stage squared divided by 1000 from 1000
	/// up. The cost is the price difference, floored at zero. For example, a saved stage of 500 and
	/// a target of 1500 give 2250 - 500 = 1750.
	/// </summary>
	private int CalcCost(int dstStage) {
		int cost = 0;
		int stageCost1 = 0;
		int stageCost2 = 0;
		
		if ( dstStage < 1000 ) {
			stageCost1 = dstStage;
		} else {
			stageCost1 = ( int ) ( dstStage * ( dstStage * 0.001f ) );
		}

		if ( pd.curStageNo < 1000 )
		{
			stageCost2 = pd.curStageNo;
		}
		else
		{
			stageCost2 = ( int ) ( pd.curStageNo * ( pd.curStageNo * 0.001f ) );
		}

		cost = stageCost1 - stageCost2;
		
		if ( cost < 0 ) cost = 0;
		
		return cost;
	}
	
	private void SetData() {
		txt_cost.text = totalCost.ToString ();
		txt_stage.text = curStage.ToString ();

        gd.SetStringLanguage(txt_maxStage, string.Format(gd.GetTxt("TXT_MAX_STAGE"), pd.maxStage));
	}

	/// <summary>
	/// Balance and cap are checked again here. The stage is saved before the stones are deducted.
	/// </summary>
	public void OnClickYes() {
		if ( pd.stone < totalCost ) {
			main.cLineMsg.SetMsg( gd.GetTxt( "TXT_LACK_STONE" ) , 1, 0 );
			return;
		}

        if (curStage > limitStage)
        {
            SetData();
			main.cLineMsg.SetMsg( gd.GetTxt( "TXT_CANT_JUMP_STAGE" ) , 1, 0 );
			return;
        }

		if ( totalCost < 0 ) return;

		pd.curStageNo = curStage;
		pd.SaveStage ();

		pd.AddStone(- totalCost);

		main.SetInfo ();
		main.SetTopData ();

        contents.SetActive(false);
        okEff.SetActive(true);

        if (snd_ok != null) {
            NGUITools.PlaySound(snd_ok, pd.sfxVolume);
        }

        main.cLineMsg.SetMsg(gd.GetTxt("TXT_JUMP_STAGE"), 2f, 0f);

        Invoke("CoFinish", 0.5f);
	}

    void CoFinish() {
        this.gameObject.SetActive ( false );
    }

	public void OnClickNo() {
		this.gameObject.SetActive ( false );
	}
}
