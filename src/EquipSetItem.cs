/*
 * Shows one equipment set in the collection popup, with its icon, grade, a collected count out of
 * 4, and a reward box icon when a reward is waiting. It reads the collected count, the collected
 * flag and the reward state from the parent PopCollection. A click claims the waiting reward when
 * the reward state is 1; otherwise it selects this set and has the parent show its data and
 * costume.
 */
using UnityEngine;

public class EquipSetItem : MonoBehaviour 
{
    public UISprite spr_bg;
    public UISprite spr_icon;
    public UISprite spr_icon_grade;
    public UILabel txt_num;
	public GameObject obj_unknown;
	public GameObject reward;
	public UISprite spr_reward_icon;
	
	private EquipSetDB equipSetDB;

    public PopCollection cParent;
	
	PersistData pd = PersistData.GetInstance();
	GameData gd = GameData.GetInstance();

	public void SetData(EquipSetDB db)
	{
        equipSetDB = db;
        // A null row shows the unknown marker on the plain background and hides everything else.
        if (db == null)
        {
            spr_icon.gameObject.SetActive(false);
            spr_icon_grade.gameObject.SetActive(false);
            txt_num.gameObject.SetActive(false);
            reward.SetActive(false);
            obj_unknown.SetActive(true);
            spr_bg.spriteName = "bg_magic";
            return;
        }
		
        if (db.EquipSetId != null)
		{
            spr_icon.gameObject.SetActive(true);
            spr_icon.spriteName = db.IconId;
            gd.SetIconGrade(spr_icon_grade, db.Grade);
            txt_num.gameObject.SetActive(true);
            // The count is always shown against a fixed total of 4, such as "2/4".
            txt_num.text = cParent.GetCollectedEquipNum(db.EquipSetId) + "/4";
            reward.SetActive(false);
            // A collected set is drawn in white, and a set not yet collected is greyed under the
            // unknown marker.
            if (cParent.IsCollected(equipSetDB))
            {
                spr_icon.color = Color.white;
                spr_icon_grade.color = Color.white;
                txt_num.color = Color.white;
                obj_unknown.SetActive(false);
				
				// Only a reward state of 1 shows the reward box icon.
				if(cParent.GetRewardState(db.EquipSetId) == 1)
				{               
					spr_reward_icon.spriteName = gd.GetBoxSpriteName(db);
					reward.SetActive(true);
				}
            }
            else
            {
                spr_icon.color = Color.gray;
                spr_icon_grade.color = Color.gray;
                txt_num.color = Color.gray;
                obj_unknown.SetActive(true);
            }            
        }
        else
        {
            // A row with a null set id only resets the cursor, and that also clears the parent's
            // selected item.
            SelectedCursor(false);
        }
	}
	
    /// <summary>
    /// Unlike the other slot classes, deselecting clears the parent's selected item even when this
    /// slot is not the one it holds.
    /// </summary>
    public void SelectedCursor(bool bSel)
    {
        if (bSel)
        {
            spr_bg.spriteName = "bg_select";
            cParent.cSelectedItem = this;
        }
        else
        {
            spr_bg.spriteName = "bg_unselect";
            cParent.cSelectedItem = null;
        }
    }

	public void OnClick()
	{
		if(cParent.snd_slot != null)
		{
			NGUITools.PlaySound(cParent.snd_slot, pd.sfxVolume);
		}

        if (equipSetDB == null)
        {
            return;
        }
		
        if (equipSetDB.EquipSetId != null)
        {            
		    // When a reward is waiting, the click claims it and hides the icon without selecting
		    // the set; a later click, once the state has changed, selects it.
		    if(cParent.GetRewardState(equipSetDB.EquipSetId) == 1)
		    {
		        reward.SetActive(false);
		        cParent.ObtainedRewardState(equipSetDB);
			}
		    else
		    {
				cParent.DeSelectItem();
				SelectedCursor(true);
				cParent.SetData (equipSetDB);
				cParent.SetCostume (equipSetDB);
            }
        }
	}
}
