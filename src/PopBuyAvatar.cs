/*
 * Fills an avatar purchase dialog from an AvatarShopDB row and closes it by deactivating its
 * GameObject; confirming hands the purchase to the owning PopEquip, while cancel or Escape only
 * closes.
 */
using UnityEngine;

public class PopBuyAvatar : MonoBehaviour 
{
	public PopEquip cParent;
	public UISprite spr_icon;
	public UISprite spr_cost;
	public UILabel txt_cost;
	public UILabel txt_name;
	public UILabel txt_type;

	GameData gd = GameData.GetInstance();

	public void SetData(AvatarShopDB db)
	{
		txt_name.text = db.Name;
		txt_type.text = db.Type;
		
		spr_icon.spriteName = db.ResId;

		// Maps the cost type to a currency icon; any unrecognised type falls back to the key icon.
		if(db.CostType == "awStone")
			spr_cost.spriteName = "anotherstone";
		else if(db.CostType == "stone")
			spr_cost.spriteName = "jam_icon";
		else if(db.CostType == "gold")
			spr_cost.spriteName = "gold_icon";
		else if(db.CostType == "soul")
			spr_cost.spriteName = "brave_stone";
        else
            spr_cost.spriteName = "icon_key_1";

		txt_cost.text = db.Cost.ToString();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored during the tutorial.
			if(gd.isTutor == true)
				return;

			if(gameObject.activeSelf == true)
				Close();
		}
	}

	public void OnClickYes()
	{
		cParent.OnResultBuyAvatar();

		Close();
	}

	public void OnClickNo()
	{
		Close();
	}

	void Close()
	{
		gameObject.SetActive(false);
	}
}
