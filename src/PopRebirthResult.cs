/*
 * Shows the souls earned by a rebirth. SetData must set the stage before the popup is enabled,
 * since OnEnable reads it, and closing hands control back through main.OkRebirthResult.
 */
using UnityEngine;
using ES2Types;


public class PopRebirthResult : PopEscapeKey
{
	public MainScene main;

	public UILabel txt_token;
	
	private int rebirthStage;
	
	private GameData gd = GameData.GetInstance();


	private void OnEnable()
	{
		int token = (int)gd.GetStageAbility(rebirthStage, GameType.E_StageAbility.SOUL);

		// With the bonus, a token of 200 and a globalDBList[42] of 50 show as 200 followed by a
		// green +100.
		if (gd.isRebirthBetter)
			txt_token.text = string.Format("{0}[34ff2cff]+{1}[-]", token, (int)(token * (gd.globalDBList[42] / 100.0f)));
		else
			txt_token.text = token.ToString();
		
		gd.isSinglePop = true;
	}
	
	private void OnDisable()
	{
		gd.isSinglePop = false;
		
		//환생했을 때 대사
		main.CheckDialogSystem("환생");
	}


	public void SetData(int stage)
	{
		rebirthStage = stage;
	}
	
	

	public override void Close()
	{
		OnClickOk();
	}
	
	public void OnClickOk()
	{
		gameObject.SetActive(false);
		
		main.OkRebirthResult();
	}
	
	
}
