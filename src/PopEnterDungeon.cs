/*
 * Confirmation popup for entering the selected challenge-dungeon tier with its entry cost. Opening
 * it fills the labels, and Yes hands off to the parent's PlayDungeon before hiding.
 */
using UnityEngine;

public class PopEnterDungeon : PopSubBase
{
	public PopDungeon cParent;

	public UILabel txt_name;
	public UISprite spr_icon;
	public UILabel txt_cost;

	private PersistData pd = PersistData.GetInstance();
	private GameData gd = GameData.GetInstance();

	void OnEnable()
	{
		this.cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
		SetData();
	}

	void OnDisable()
	{
		this.cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
	}

	/// <summary>
	/// Shows the ticket cost when the player holds enough tickets, otherwise the tier's stone cost
	/// with the jam icon. The tier number is shown 1-based.
	/// </summary>
	private void SetData()
	{
		TierDB data = gd.challengeTierDBList[gd.dungeonTierIdx];

		LangMgr.Instance.SetUILabelFont(txt_name);
		txt_name.text = string.Format(gd.ChangeLanguage("@dungeon9"), gd.dungeonTierIdx + 1);

		if (pd.ticket >= data.Ticket)
		{
			txt_cost.text = data.Ticket.ToString();
			spr_icon.spriteName = "invite_icon";
		}
		else
		{
			txt_cost.text = data.Stone.ToString();
			spr_icon.spriteName = "jam_icon";
		}
	}

	public void OnClickYes()
	{
		cParent.PlayDungeon();
		gameObject.SetActive(false);
	}

	public void OnClickNo()
	{
		gameObject.SetActive(false);
	}
}
