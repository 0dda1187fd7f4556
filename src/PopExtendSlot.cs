/*
 * Fills the slot-extension confirm popup: the description's "#1" placeholder becomes
 * GetMaxBoxNum() minus 6, the cost is shown as text, and the icon animation plays the clip named
 * after the money type, left unchanged for any type other than "stone" or "awstone".
 */
using UnityEngine;
using SmoothMoves;

public class PopExtendSlot : MonoBehaviour 
{
    public UILabel txt_desc;
    public UILabel txt_owned;
    public UILabel txt_cost;
    public UISprite spr_icon;
    public BoneAnimation icon_anim;

	GameData gd = GameData.GetInstance();

    public void SetData(int cost, string type)
    {
        string desc = gd.GetTxt("TXT_EXTEND_SLOT_DESC");
        desc = desc.Replace("#1", (gd.GetMaxBoxNum() - 6).ToString());
        gd.SetStringLanguage(txt_desc, desc);
        txt_cost.text = cost.ToString();

        if (type == "stone") {
            icon_anim.Play("stone");
        }
        else if(type == "awstone") {
            icon_anim.Play("awstone");
        }
    }
}
