/*
 * Confirm dialog for employing a friend unit from the pub. SetData shows the unit icon, its grade
 * badge and its hire cost, and Yes hands off to the parent's OkEmployFriend.
 */
using UnityEngine;

public class PopFriendEmploy : PopSubBase
{
	public PopPub cParent;

	public UISprite spr_tier;
	public UISprite spr_icon;
	public UISprite spr_cost_icon;
	public UILabel txt_cost;
    public UILabel txt_grade;

	private FriendData unitData = null;
	private GameData gd = GameData.GetInstance();

	private void OnEnable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
	}

	private void OnDisable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
	}

	public void SetData(FriendData data)
	{
		unitData = data;

		spr_icon.spriteName = unitData.UnitId;

		SetCost();
		SetGrade();
	}
	
	private void SetCost()
	{
		// Cost and cost type are arrays indexed by the unit's rank. When the cast yields null, the
		// cost icon and label keep their previous values.
		PubDB db = gd.pubDBList[unitData.PubId] as PubDB;
		if(db!=null)
		{
            // The cost type maps to a sprite: "awstone" to anotherstone, "stone" to jam_icon, and
            // any other value to brave_stone.
            if (db.CostType[unitData.Rank] == "awstone")
            {
                spr_cost_icon.spriteName = "anotherstone";
            }
            else if (db.CostType[unitData.Rank] == "stone")
            {
                spr_cost_icon.spriteName = "jam_icon";
            }
            else
            {
                spr_cost_icon.spriteName = "brave_stone";
            }
			txt_cost.text = db.Cost[unitData.Rank].ToString();
		}
	}

	private void SetGrade()
	{
		// Grades 1 to 3 have their own badge; any other value, including 0, shows GRADE_4 and
		// ANCIENT.
		if(unitData.Grade == 1)
		{
			spr_tier.spriteName = "GRADE_1";
			txt_grade.text = "NORMAL";
		}
		else if(unitData.Grade == 2)
		{
			spr_tier.spriteName = "GRADE_2";
			txt_grade.text = "RARE";
		}
		else if(unitData.Grade == 3)
		{
			spr_tier.spriteName = "GRADE_3";
			txt_grade.text = "LEGEND";
		}
		else
		{
			spr_tier.spriteName = "GRADE_4";
			txt_grade.text = "ANCIENT";
		}

		// ColorGrade's second argument picks the colour part: 0 for the gradient top, 1 for the
		// gradient bottom, 2 for the outline effect.
		txt_grade.gradientTop = (Color)gd.ColorGrade(unitData.Grade, 0);
		txt_grade.gradientBottom = (Color)gd.ColorGrade(unitData.Grade, 1);
		txt_grade.effectColor = (Color)gd.ColorGrade(unitData.Grade, 2);
	}

	// 버튼 이벤트
	public void OnClickYes()
	{
        cParent.OkEmployFriend();
		Close();
	}

	public void OnClickNo()
	{
        // During the tutorial, No is refused with a prompt, so the player has to press Yes.
        if (gd.isTutor == true)
        {
            cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_BUY_SEL_YES"), 1, 0);
            return;
        }

		Close();
	}
}
