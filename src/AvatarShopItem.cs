/*
 * Fills one avatar shop slot from an AvatarShopDB row and an owned flag supplied by the caller.
 * SetData sets the icon and name, switches between the buy button and the owned marker, shows only
 * the bonus rows with a positive amount, and then picks the cost icon and text from the cost type
 * string. Every widget is set on each call, so a slot can be refilled with a different row.
 */
using UnityEngine;

public class AvatarShopItem : MonoBehaviour
{
	public PopAvatarShop cParent;
	public UISprite spr_icon;
	public GameObject spr_pack_eff;
	public UISprite cost_icon;
	public UILabel txt_cost_num;
	public UILabel txt_name;
    public UILabel txt_bonus_awStone_num;
    public UILabel txt_bonus_stone_num;
    public UILabel txt_bonus_gold_num;
    public UILabel txt_bonus_soul_num;
    public UIGrid cBonusGrid;
	public GameObject btnBuy;
	public GameObject owned;

    public void SetData(AvatarShopDB db, bool isOwned)
	{
		spr_icon.spriteName = db.ResId;
		txt_name.text = db.Name;
		SetOwned(isOwned);

		// A SaleType of 0 turns on the pack effect; any other value turns it off.
		if(db.SaleType == 0)
		{
			spr_pack_eff.SetActive(true);
		}
		else
		{
			spr_pack_eff.SetActive(false);
		}

        // All four bonus rows are hidden first so that a reused slot does not keep rows from its
        // previous item; only rows with an amount above zero are turned back on.
        txt_bonus_awStone_num.transform.parent.gameObject.SetActive(false);
        txt_bonus_stone_num.transform.parent.gameObject.SetActive(false);
        txt_bonus_gold_num.transform.parent.gameObject.SetActive(false);
        txt_bonus_soul_num.transform.parent.gameObject.SetActive(false);

        if (db.BonusAwStone > 0)
        {
            txt_bonus_awStone_num.text = db.BonusAwStone.ToString();
            txt_bonus_awStone_num.transform.parent.gameObject.SetActive(true);
        }

        if (db.BonusStone > 0)
        {
            txt_bonus_stone_num.text = db.BonusStone.ToString();
            txt_bonus_stone_num.transform.parent.gameObject.SetActive(true);
        }

        if (db.BonusGold > 0)
        {
            txt_bonus_gold_num.text = db.BonusGold.ToString();
            txt_bonus_gold_num.transform.parent.gameObject.SetActive(true);
        }

        if (db.BonusSoul > 0)
        {
            txt_bonus_soul_num.text = db.BonusSoul.ToString();
            txt_bonus_soul_num.transform.parent.gameObject.SetActive(true);
        }
       
        // The grid is repositioned after the rows are toggled so that the visible bonus rows close
        // up with no gaps.
        cBonusGrid.Reposition();
        

		// The icon is switched back on here because the cash branch hides it, and a reused slot
		// could still be hidden from an earlier cash item.
		cost_icon.gameObject.SetActive (true);
		if(db.CostType == "cash")
		{
			cost_icon.gameObject.SetActive (false);
			// Cash prices show no icon, only the cost prefixed with a single backslash character.
			txt_cost_num.text	= "\\" + db.Cost;
		}
		else if(db.CostType == "awStone")
		{
			cost_icon.spriteName = "anotherstone";
			txt_cost_num.text	= db.Cost.ToString();
		}
		else if(db.CostType == "stone")
		{
			cost_icon.spriteName = "jam_icon";
			txt_cost_num.text	= db.Cost.ToString();
		}
		else if(db.CostType == "gold")
		{
			cost_icon.spriteName = "gold_icon";
			txt_cost_num.text	= db.Cost.ToString();
		}
        else if (db.CostType == "soul")
        {
            cost_icon.spriteName = "brave_stone";
            txt_cost_num.text = db.Cost.ToString();
        }
        else
        {
            // Any cost type not matched above, including an empty or unknown string, falls back to
            // this icon.
            cost_icon.spriteName = "icon_key_1";
            txt_cost_num.text = db.Cost.ToString();
        }
	}

	private void SetOwned(bool isOwned)
	{	
		if(isOwned)
		{
			btnBuy.SetActive(false);
			owned.SetActive(true);
		}
		else
		{
			btnBuy.SetActive(true);
			owned.SetActive(false);
		}
	}
}
