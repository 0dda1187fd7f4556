/*
 * Detail popup for one equipment item. SetData fills the name, icon, grade, stats, options, rune,
 * set and skill through parent helpers, and SetButtonState picks the available actions from the
 * parent's state. Each action forwards to the parent or opens the enhance or disassemble popup,
 * then closes this one. When disabled, the popup releases the sub-popup state and deselects only
 * while the parent is in MAIN, so opening enhance keeps the item selected.
 */
using UnityEngine;
using System;

public class PopEquipInfo : PopSubBase
{
	public PopEquip cParent;

	public UILabel txt_name;
	public UISprite spr_icon;
	public UISprite spr_grade;
	public Transform trf_grade;
	public UILabel txt_set;
	public UILabel txt_level;
	public UILabel txt_pairType;	
	public UILabel txt_skillDesc;
	public GameObject obj_skillDesc;

	public Transform stat = null;
	public Transform randAttr = null;
	public Transform setAttr = null;
	public Transform skill = null;

	public UIGrid setOptionGrid = null;
	public UIGrid randOptionGrid = null;

	public GameObject btnEquip;
	public GameObject btnUnEquip;
	public GameObject btnDisassemble;
	public GameObject btnEnhance;

	public UISprite spr_lock_on;
	public UISprite spr_lock_off;

	public AudioClip snd_lock = null;

	public Transform t_limit = null;

	public Transform t_rune = null;

	protected GameData gd = GameData.GetInstance();
	protected PersistData pd = PersistData.GetInstance();
	protected EquipData equipData;

	void OnEnable()
	{
		this.cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
		setOptionGrid.Reposition();
		randOptionGrid.Reposition();
	}

	void OnDisable()
	{
		if (this.cParent.curState == GameType.E_EquipState.MAIN) {
			this.cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
			this.cParent.DeSelectItem();
		}
	}

	public void SetData(EquipData data)
	{
		equipData = data;
		EquipDB equipDB = gd.GetEquipDB(data.EquipId, data.Type);

		gd.SetLabelLanguage(txt_name, equipDB.Name);
		// The name colour follows the grade read from the database entry, not from the item data.
		txt_name.color = gd.ColorForName(gd.GetGrade(equipDB));

		spr_lock_on.gameObject.SetActive(equipData.IsLock);
		spr_lock_off.gameObject.SetActive(!equipData.IsLock);

		cParent.SetLimit(t_limit, equipData);

		spr_icon.spriteName = data.EquipId;
		gd.SetUIIconGrade(spr_grade, equipDB);
		gd.HideUIGrade(trf_grade);
		gd.SetUIGrade(trf_grade, equipData);
		gd.SetPairType(txt_pairType, data.PairType);

		// "~" marks an item with no set.
		txt_set.gameObject.SetActive((data.EquipSetId != "~"));

		SetLevel();
		cParent.SetStatData(stat, equipData);
		cParent.SetRandOptionData(randAttr, equipData);
		randOptionGrid.Reposition();
		cParent.SetRune(t_rune, equipData);

		if (equipDB.EquipSetId == "~") {
			setAttr.transform.parent.gameObject.SetActive(false);
		} else {			
			setAttr.transform.parent.gameObject.SetActive(true);
			cParent.SetSetOptionData(setAttr, equipData);
			setOptionGrid.Reposition();
		}

		// The skill block is filled only when a skill description object is assigned; otherwise it
		// is hidden.
		if (obj_skillDesc != null) {
			gd.SetLabelLanguage(txt_skillDesc, equipDB.SkillDesc);
			cParent.SetSkillData(skill, equipData);
		} else {
			skill.gameObject.SetActive(false);
		}

		SetButtonState(data);
	}

	public void SetLevel()
	{
		txt_level.transform.parent.gameObject.SetActive((equipData.Level > 0));
		txt_level.text = equipData.Level.ToString();
	}

	/// <summary>
	/// In DISASSEMBLE state only the disassemble button shows. Otherwise equip or unequip follows
	/// EquipedIdx (-1 means not equipped), and disassemble shows only for unequipped, unlocked
	/// items. Unassigned buttons are skipped.
	/// </summary>
	public virtual void SetButtonState(EquipData data)
	{
		if (cParent.curState == GameType.E_EquipState.DISASSEMBLE)
		{
			if (btnEquip != null) {
				btnEquip.SetActive(false);
			}
			if (btnUnEquip != null) {
				btnUnEquip.SetActive(false);
			}
			if (btnEnhance != null) {
				btnEnhance.SetActive(false);
			}
			if (btnDisassemble != null) {
				btnDisassemble.SetActive(true);
			}
		}
		else
		{
			if (data.EquipedIdx == -1) 
			{
				if (btnEquip != null) {
					btnEquip.SetActive(true);
				}
				if (btnUnEquip != null) {
					btnUnEquip.SetActive(false);
				}
			}
			else
			{
				if (btnEquip != null) {
					btnEquip.SetActive(false);
				}
				if (btnUnEquip != null) {
					btnUnEquip.SetActive(true);
				}
			}

			if (data.EquipedIdx == -1 && data.IsLock == false) {
				if (btnDisassemble != null) {
					btnDisassemble.SetActive(true);
				}
			} else {
				if (btnDisassemble != null) {
					btnDisassemble.SetActive(false);
				}
			}

			if (btnEnhance != null) {
				btnEnhance.SetActive(true);
			}
		}
	}

	public void OnClickClose()
	{
		if (gd.isTutor == true) {
			return;
		}

		Close();
	}

	/// <summary>
	/// The enhance popup is activated before SetData because its OnEnable resets auto and
	/// compensation. Its OnEnable sets ENHANCE before Close, so this popup's OnDisable keeps the
	/// selection.
	/// </summary>
	public void OnClickEnhance()
	{
		if (cParent.IsMaxLevel(equipData) == true) {
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_MAX_LEVEL"), 1.0f, 0.0f);
			return;
		}

		cParent.main.tutorSystem.ClickEvent();
		cParent.main.tutorSystem.CheckEvent("tutor_equip_enhance", true);

		cParent.cPopEnhance.gameObject.SetActive(true);
		cParent.cPopEnhance.SetData(equipData);
		Close();
	}

	public void OnClickDisassemble()
	{
		if (gd.isTutor == true)
		{
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_ENHANCE_PLZ"), 1.0f, 0.0f);
			return;
		}

		if (cParent.curState == GameType.E_EquipState.DISASSEMBLE)
		{
			// IsSelected2 stops one item being added to the disassemble list twice.
			if (equipData.IsSelected2 == false && cParent.cPopDisassemble.AddItem(cParent.cSelectedItem))
			{
				equipData.IsSelected2 = true;
				cParent.cSelectedItem.Selected2(true);
			}
		}
		else
		{
			cParent.cPopDisassemble.gameObject.SetActive(true);
			cParent.cPopDisassemble.SetData(equipData);
		}
		Close();
	}

	public void OnClickEquip()
	{
		if (gd.isTutor == true)
		{	
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_ENHANCE_PLZ"), 1.0f, 0.0f);
			return;
		}

		if (cParent.SetEquip(equipData) == true)
		{
			// Equipping a weapon of a different pair type removes the avatar worn in that slot.
			if (equipData.Type == GameType.E_EquipType.WEAPON)
			{
				AvatarData avatarData = pd.equipedAvatarSlot[pd.curEquipSlotIdx, (int)equipData.Type];
				if (avatarData != null && avatarData.PairType != equipData.PairType)
				{
					cParent.SetUnEquipAvatar(avatarData);
					cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_KIND_UNEQUIP_AVATAR"), 1.0f, 0.0f);
				}
			}

			cParent.CalcStat();
			cParent.SetCurPairType();
			cParent.Make();
		}
		Close();
	}

	public void OnClickUnEquip()
	{
		// SetUnEquip returns the slot the item came from; stats are recalculated only when that
		// slot is the current one.
		int idx = cParent.SetUnEquip(equipData);

		if (pd.curEquipSlotIdx == idx)
		{
			cParent.CalcStat();
			cParent.SetCurPairType();
		}

		AvatarData avatarData = pd.equipedAvatarSlot[idx, (int)equipData.Type];
		if (avatarData != null)
		{
			cParent.SetUnEquipAvatar(avatarData);
			cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_EMPTY_UNEQUIP_AVATAR"), 1.0f, 0.0f);
		}

		cParent.Make();
		Close();
	}

	public void OnClickLock()
	{
		if (snd_lock != null)
		{
			NGUITools.PlaySound(snd_lock, pd.sfxVolume);
		}

		if (equipData.IsLock == true) {
			equipData.IsLock = false;
			spr_lock_on.gameObject.SetActive(false);
			spr_lock_off.gameObject.SetActive(true);
		} else {
			equipData.IsLock = true;
			spr_lock_on.gameObject.SetActive(true);
			spr_lock_off.gameObject.SetActive(false);
		}

		// Lock state changes whether disassemble is offered, so the buttons are rebuilt.
		SetButtonState(equipData);

		// 장착 중/선택 중 아이템 자물쇠 설정하기
		if (equipData.EquipedIdx != -1) {
			cParent.equipLockList[(int)equipData.Type].gameObject.SetActive(equipData.IsLock);
		} else if (cParent.cSelectedItem != null) {
			cParent.cSelectedItem.SetLock();
		}

		// In disassemble mode the list is rebuilt and the popup closes.
		if (cParent.curState == GameType.E_EquipState.DISASSEMBLE) {
			cParent.Make();
			Close();
		}
	}

	public void OnClickRuneSlot()
	{
		// Only shows a line message.
		cParent.main.cLineMsg.SetMsg(gd.GetTxt("TXT_UPDATING"), 1.0f, 0.0f);
	}

	public void OnClickSkill()
	{
		if (obj_skillDesc != null) {
			obj_skillDesc.SetActive(!obj_skillDesc.activeSelf);
		}
	}
}
