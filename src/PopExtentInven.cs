/*
 * Confirm dialog for extending the inventory. Open must run first to store the owner, because Yes
 * sends "OnExtendInvenOk" to that object.
 */
using UnityEngine;




public class PopExtentInven : PopSubBase {

    public UISprite spr_costIcon;
    public UILabel txt_cost;

    private GameObject owner;

    private GameData gd = GameData.GetInstance();

    public void Open(GameObject go)
    {
        owner = go;
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        // Cost and icon are refreshed on every enable from the global INVEN_EXTEND_STONE entry.
        spr_costIcon.spriteName = gd.GetSpriteNameCostIcon109("awstone");
        txt_cost.text = gd.globalDBList[(int)GameType.E_GlobalData.INVEN_EXTEND_STONE].ToString();
    }

    private void OnDisable()
    {
    }

    public void OnClickNo()
    {
        Close();
    }

    public void OnClickYes()
    {
        owner.SendMessage("OnExtendInvenOk");
        Close();
    }
}
