/*
 * Draws one collection slot, either for a friend from a FriendDB row or for an avatar from an
 * AvatarDB row. The slot's collectId records the shown entry so click handlers in subclasses can
 * open its details. A null row shows the unknown marker in place of the icon.
 */
using UnityEngine;

public class CollectItem : MonoBehaviour
{
    private GameData gd = GameData.GetInstance();

    public UISprite spr_bg;
    public UISprite spr_icon;
    public UISprite spr_icon_grade;
	public GameObject obj_unknown;

    private string m_CollectId;

    public string collectId
    {
        get { return m_CollectId; }
        set { m_CollectId = value; }
    }

    public void SetData(FriendDB db, bool disable = false)
    {
        // A null row clears collectId, so clicks on this slot open nothing, and it shows the
        // unknown marker on the plain background.
        if (db == null)
        {
            collectId = null;
            obj_unknown.SetActive(true);
            spr_icon.gameObject.SetActive(false);
            spr_icon_grade.gameObject.SetActive(false);
            spr_bg.spriteName = "bg_magic";
            return;
        }

        collectId = db.UnitId;
        spr_icon.spriteName = collectId;
        spr_icon.gameObject.SetActive(true);
        gd.SetIconGrade(spr_icon_grade, db.Grade);

        // A disabled entry still shows its icon, but it is greyed, overlaid with the unknown
        // marker and drawn without a grade. Otherwise the icon is white on the selected
        // background.
        if(disable)
        {
            spr_icon.color = Color.gray;
            obj_unknown.SetActive(true);
            spr_icon_grade.gameObject.SetActive(false);
            spr_bg.spriteName = "bg_unselect";
        }
        else
        {
            spr_icon.color = Color.white;
            obj_unknown.SetActive(false);
            spr_icon_grade.gameObject.SetActive(true);
            spr_bg.spriteName = "bg_select";
        }
    }

    public void SetDataAvatar(AvatarDB aDB)
    {
        // The avatar path's null case changes only the marker and icon visibility; collectId, the
        // grade and the background are not touched.
        if (aDB == null)
        {
            obj_unknown.SetActive(true);
            spr_icon.gameObject.SetActive(false);
            return;
        }

        collectId = aDB.AvatarId;
        obj_unknown.SetActive(false);
        spr_icon.gameObject.SetActive(true);
        spr_icon_grade.gameObject.SetActive(true);
		
        spr_icon.spriteName = aDB.IconId;
		// Avatar entries always show the same grade sprite, whatever the row holds.
		spr_icon_grade.spriteName = "GRADE_A";
    }
}
