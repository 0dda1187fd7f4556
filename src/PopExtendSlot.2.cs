/*
 * Confirm dialog for extending slots: SetData shows the cost with an icon chosen by cost type, and
 * Yes reports to the parent PopBox before closing.
 */
using UnityEngine;

public class PopExtendSlot : PopSubBase {

    public PopBox cParent;
    public UISprite spr_costIcon;
    public UILabel txt_cost;

    private GameData gd = GameData.GetInstance();

    public void SetData(int cost, string type)
    {
        spr_costIcon.spriteName = gd.GetSpriteNameCostIcon109(type);
        txt_cost.text = cost.ToString();
    }

    public void OnClickNo()
    {
        Close();
    }

    public void OnClickYes()
    {
        cParent.OnExtendSlotResult();
        Close();
    }
}
