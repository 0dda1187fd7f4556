/*
 * Draws one equipment slot in the equipment popup and handles its clicks. SetData hides the icon,
 * grade, equipped label and limit first, then fills them from the EquipData when one is given.
 * Selection is shared with the parent: Selected records this slot as the parent's single selected
 * item, and Selected2 marks the item as checked for disassembly. OnClick acts on the parent's
 * current state before it selects the item and opens its info.
 */
using UnityEngine;

public class EquipItem : MonoBehaviour
{
	public UISprite spr_bg;
	public UISprite spr_icon;
	public UISprite spr_grade;
	public UILabel  txt_equip;
	public UILabel  txt_level;
	public Transform trf_limit;
    public UILabel txt_att;
    public UILabel txt_def;
    public UILabel txt_hp;
    public UISprite spr_lock;
	public UISprite spr_sel;
    public UISprite spr_check;
 
	public PopEquip cParent;

	PersistData pd = PersistData.GetInstance();
    GameData gd = GameData.GetInstance();
	
	private EquipData m_EquipData;
	public EquipData equipData
	{
		get { return m_EquipData; }
		set{ m_EquipData = value; }
	}

	public void SetData(EquipData data)
	{
		equipData = data;
		spr_icon.gameObject.SetActive(false);
		spr_grade.gameObject.SetActive(false);
		txt_equip.gameObject.SetActive(false);
        trf_limit.gameObject.SetActive(false);

		if(data != null)
		{
			SetLevel();
			SetAttr();
            SetLock();
			cParent.SetLimit(trf_limit, equipData);

            spr_icon.spriteName = data.EquipId;
            spr_icon.gameObject.SetActive(true);
            gd.SetUIIconGrade(spr_grade, equipData);

            spr_icon.color = Color.white;
            // The icon is greyed only when both the item and the parent have a pair type other
            // than NONE and the two differ.
            if (equipData.PairType != (int)GameType.E_PairType.NONE
                && cParent.curPairType != (int)GameType.E_PairType.NONE
                && equipData.PairType != cParent.curPairType)
            {
                spr_icon.color = Color.gray;
            }

            if (data.EquipedIdx != -1)
            {
                txt_equip.gameObject.SetActive(true);
            }
            else
            {
                txt_equip.gameObject.SetActive(false);
            }

            // Both calls drive spr_sel, and Selected2 runs last, so its value decides whether the
            // selection frame shows.
            Selected(data.IsSelected);
            Selected2(data.IsSelected2);
		}
        else
        {
            spr_lock.gameObject.SetActive(false);
            txt_level.transform.parent.gameObject.SetActive(false);
            txt_att.transform.parent.gameObject.SetActive(false);
            txt_def.transform.parent.gameObject.SetActive(false);
            txt_hp.transform.parent.gameObject.SetActive(false);
             Selected(false);
            Selected2(false);
        }
	}

    /// <summary>
    /// The lock icon shows only for a locked item that is not equipped; an equipped item never
    /// shows it.
    /// </summary>
    public void SetLock()
    {
        if (equipData.IsLock)
        {
            if (equipData.EquipedIdx != -1)
            {
                spr_lock.gameObject.SetActive(false); 
            }
            else
            {
                spr_lock.gameObject.SetActive(true); 
            }
        }
        else
        {
            spr_lock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only one stat is shown: attack if it is non-zero, otherwise defense if it is non-zero,
    /// otherwise health, even when health is 0. An item with attack 0, defense 12 and health 300
    /// shows only 12.
    /// </summary>
    void SetAttr()
    {
        txt_att.transform.parent.gameObject.SetActive(false);
        txt_def.transform.parent.gameObject.SetActive(false);
        txt_hp.transform.parent.gameObject.SetActive(false);

        if (equipData.AttackPoint != 0)
        {            
            txt_att.text = equipData.AttackPoint.ToString();
            txt_att.transform.parent.gameObject.SetActive(true);
        }
        else if (equipData.DefensePoint != 0)
        {
            txt_def.text = equipData.DefensePoint.ToString();
            txt_def.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            txt_hp.text = equipData.HealthPoint.ToString();
            txt_hp.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The level badge is hidden at level 0 or below, but the text is still written.
    /// </summary>
    public void SetLevel()
    {
        if (equipData.Level > 0)
        {
            txt_level.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            txt_level.transform.parent.gameObject.SetActive(false);
        }

        txt_level.text = equipData.Level.ToString();
    }

	/// <summary>
	/// The parent holds a single selected slot. Deselecting clears it only when this slot is the
	/// one it holds, so deselecting a different slot leaves the current selection alone.
	/// </summary>
	public void Selected(bool bSel)
	{
		spr_sel.gameObject.SetActive(bSel);
		
		if(bSel)
		{
			cParent.cSelectedItem = this;
		}
		else if(cParent.cSelectedItem == this)
		{
			cParent.cSelectedItem = null;
		}
	}

    public void Selected2(bool bSel)
    {
        spr_sel.gameObject.SetActive(bSel);
        spr_check.gameObject.SetActive(bSel);
    }

	public void OnClick()
	{
		if(cParent.snd_slot != null)
		{
			NGUITools.PlaySound(cParent.snd_slot, pd.sfxVolume);
		}
        
		// In the enhance state the enhance popup is closed, and the click then goes on to select
		// this item as usual.
		if(cParent.curState == GameType.E_EquipState.ENHANCE)
		{
			cParent.cPopEnhance.OnClickClose();
		}
		else if (cParent.curState == GameType.E_EquipState.DISASSEMBLE)
		{
			if (equipData != null)
			{
	            // In the disassemble state, clicking an item that is already checked unchecks it,
	            // removes it from the disassemble list and stops there.
	            if (equipData.IsSelected2)
	            {
	                cParent.cPopDisassemble.RemoveItem(this);
	                equipData.IsSelected2 = false;
	                Selected2(equipData.IsSelected2);
	                return;
	            }
			}
		}

		if (equipData != null)
		{           
            // The equipment info tutorial step is raised on each click until "tutor_equip_enhance"
            // appears in the speech clear list.
            if (!pd.speechClearList.ContainsKey("tutor_equip_enhance"))
            {
                cParent.main.tutorSystem.ClickEvent();
                cParent.main.tutorSystem.CheckEvent("tutor_equip_info", false);
            }

			// Every other selection is cleared before this one is marked, so only one item is
			// selected when its info opens.
			cParent.DeSelectItem();
			equipData.IsSelected = true;
			Selected(equipData.IsSelected);
			cParent.OpenEquipInfo(equipData);
		}
	}
}
