/*
 * Info popup for one avatar, opened from the PopEquip parent: it shows the avatar, switches the
 * hero preview to the avatar costume, and offers equip, unequip and a paid reroll of magic
 * options. Enabling sets the main popup sub-state; disabling restores it, clears the parent's
 * avatar selection and returns the preview to equip view. A reroll copies the four option slots of
 * the first prepared RandomOption in the persisted pool for the avatar's type, then appends a
 * fresh entry from the parent, so the pool keeps its size.
 */
using UnityEngine;

public class PopAvatarInfo : PopSubBase {

	public PopEquip cParent;
	public UISprite spr_icon;
	public UISprite spr_magic;
	public UILabel txt_name;
	public UILabel txt_set;
	public UILabel txt_pairType;
	public UILabel txt_cost;
	public Transform optionAttr;
	public Transform infoAttr;

	public GameObject btnEquip;
	public GameObject btnUnEquip;
	public GameObject btnSetMagic;
	public GameObject popSetMagic;
	public GameObject tweenSetMagic;
	public GameObject desc;

	protected AvatarData avatarData;
	private int cost;

	protected GameData gd = GameData.GetInstance();
	protected PersistData pd = PersistData.GetInstance();

	private void OnEnable() {
		cParent.main.SetPopSubState (GameType.E_PopupSubState.POP_SUB);
	}

	/// <summary>
	/// This undoes SetData's costume preview, so any way of closing restores the equip view.
	/// </summary>
	private void OnDisable() {
		cParent.main.SetPopSubState (GameType.E_PopupSubState.POP_NONE);
		cParent.DeSelectAvatarItem ();

		cParent.ResetCostume ();
		cParent.main.SetHeroChar (GameType.E_PopupState.POP_EQUIP);
	}

	public void SetData(AvatarData data) {
		// The reroll cost is read from the global table on every SetData and shown in txt_cost;
		// OnClickSetMagic compares pd.awStone against it.
		cost = (int)gd.globalDBList [19];

		avatarData = data;
		spr_icon.spriteName = data.AvatarId;
		txt_name.text = data.Name;
		txt_cost.text = cost.ToString ();
		gd.SetPairType(txt_pairType, data.PairType);
		SetMagic ();
		SetOptionInfo (data);
		cParent.SetAvatarOptionData (optionAttr, data);
		SetButtonState (data);
		cParent.ResetCostume ();
		cParent.SetCostumeAvatar(data.AvatarId, data.Type);
		cParent.main.SetHeroChar (GameType.E_PopupState.POP_AVATAR);
	}

	/// <summary>
	/// The magic marker shows when any option value is above zero; all zeros or an empty array hide
	/// it.
	/// </summary>
	private void SetMagic() {
		bool magicDisplay = false;
		for ( int i=0 ; i<avatarData.OptionValue.Length ; i++ ) {
			if (avatarData.OptionValue [i] > 0) {
				magicDisplay = true;
				break;
			}
		}
		spr_magic.gameObject.SetActive (magicDisplay);
	}

	private void SetOptionInfo(AvatarData data) {

		EquipOptionDB db = gd.GetAvatarOptionDB (data.Type, 0);
	}

	public void SetButtonState(AvatarData data) {
		// 착용상태 결정
		if (data.EquipedIdx == -1) {
			btnEquip.SetActive (true);
			btnUnEquip.SetActive (false);
		} else {
			btnEquip.SetActive (false);
			btnUnEquip.SetActive (true);
		}
		btnSetMagic.SetActive (true);
	}

	public void OnClickClose() {
        Close();
	}

	public void OnClickSetMagic() {
		if (pd.awStone < cost) {
			cParent.main.cLineMsg.SetMsg (gd.GetTxt ("TXT_LACK_AWSTONE"), 1.0f);
			return;
		}
		popSetMagic.SetActive (true);
	}

	/// <summary>
	/// Stones are taken, options rolled, shown and stats recalculated before the avatar list is
	/// saved. SetMagic runs 0.3 seconds later through Invoke, after the tween object has been
	/// turned on.
	/// </summary>
	public void OnClickSetMagicYes() {
		pd.AddAwStone (-cost);

		MakeOption ();

		cParent.SetAvatarOptionData (optionAttr, avatarData );
		cParent.CalcStat ();
		pd.SaveAvatarItem ();

		popSetMagic.SetActive (false);
		tweenSetMagic.SetActive (true);

		cParent.main.cLineMsg.SetMsg (gd.GetTxt ("TXT_SET_MAGIC_OPTION"), 1.0f);
		Invoke ("SetMagic", 0.3f);
	}

	public void OnClickSetMagicNo() {
		popSetMagic.SetActive (false);
	}

	/// <summary>
	/// Example: for a HELM, pool entry 0 supplies OptionIdx and OptionValue for slots 0 to 3, is
	/// removed, a new roll is appended at the end and the helm pool is saved. Any type other than
	/// WEAPON, SUB or HELM uses the armor pool. An empty pool leaves the options unchanged, and
	/// SetAvatarMagic is called in every case.
	/// </summary>
	private void MakeOption () {

		if (avatarData.Type == GameType.E_EquipType.WEAPON) {
			if (pd.randomOptionWeaponAvatarPool.Count > 0) {
				RandomOption ro = pd.randomOptionWeaponAvatarPool [0];
				for (int j = 0; j < 4; j++) {
					avatarData.OptionIdx [j] = ro.OptionIdx [j];
					avatarData.OptionValue [j] = ro.OptionValue [j];
				}
				pd.randomOptionWeaponAvatarPool.RemoveAt (0);
				ro = cParent.GetRandomAvatarOption (avatarData.Type);
				pd.randomOptionWeaponAvatarPool.Add (ro);
				pd.SaveRandomOptionAvatarPool (GameType.E_EquipType.WEAPON);
			}
		} else if (avatarData.Type == GameType.E_EquipType.SUB) {
			if (pd.randomOptionSubAvatarPool.Count > 0) {
				RandomOption ro = pd.randomOptionSubAvatarPool [0];
				for (int j = 0; j < 4; j++) {
					avatarData.OptionIdx [j] = ro.OptionIdx [j];
					avatarData.OptionValue [j] = ro.OptionValue [j];
				}
				pd.randomOptionSubAvatarPool.RemoveAt (0);
				ro = cParent.GetRandomAvatarOption (avatarData.Type);
				pd.randomOptionSubAvatarPool.Add (ro);
				pd.SaveRandomOptionAvatarPool (GameType.E_EquipType.SUB);
			}
		} else if (avatarData.Type == GameType.E_EquipType.HELM) {
			if (pd.randomOptionHelmAvatarPool.Count > 0) {
				RandomOption ro = pd.randomOptionHelmAvatarPool [0];
				for (int j = 0; j < 4; j++) {
					avatarData.OptionIdx [j] = ro.OptionIdx [j];
					avatarData.OptionValue [j] = ro.OptionValue [j];
				}
				pd.randomOptionHelmAvatarPool.RemoveAt (0);
				ro = cParent.GetRandomAvatarOption (avatarData.Type);
				pd.randomOptionHelmAvatarPool.Add (ro);
				pd.SaveRandomOptionAvatarPool (GameType.E_EquipType.HELM);
			}
		} else {
			if (pd.randomOptionArmorAvatarPool.Count > 0) {
				RandomOption ro = pd.randomOptionArmorAvatarPool [0];
				for (int j = 0; j < 4; j++) {
					avatarData.OptionIdx [j] = ro.OptionIdx [j];
					avatarData.OptionValue [j] = ro.OptionValue [j];
				}
				pd.randomOptionArmorAvatarPool.RemoveAt (0);
				ro = cParent.GetRandomAvatarOption (avatarData.Type);
				pd.randomOptionArmorAvatarPool.Add (ro);
				pd.SaveRandomOptionAvatarPool (GameType.E_EquipType.ARMOR);
			}
		}

		cParent.SetAvatarMagic (avatarData.Type, avatarData);
	}

	public void OnClickEquip() {

		// An avatar can only go on when the current equipment set has an item of the same type; a
		// weapon avatar also needs the parent's curPairType to match its PairType.
		if (pd.equipedSlot [pd.curEquipSlotIdx, (int)avatarData.Type] == null) {
			cParent.main.cLineMsg.SetMsg (gd.GetTxt ("TXT_EMPTY_DONT_EQUIP_AVATAR"), 1.0f);
			return;
		}

		if (avatarData.Type == GameType.E_EquipType.WEAPON) {
			if (cParent.curPairType != avatarData.PairType) {
				cParent.main.cLineMsg.SetMsg (gd.GetTxt ("TXT_SAME_KIND_EQUIP_AVATAR"), 1.0f);
				return;
			}
		}

		// The popup closes whether SetEquipAvatar succeeds or not; stats and the avatar list are
		// rebuilt only on success.
		if ( cParent.SetEquipAvatar ( avatarData ) ) {
			cParent.CalcStat ();
			cParent.SetCurAvatarPairType ();
			cParent.MakeAvatar ();
		}

		Close();
	}

	public void OnClickUnEquip() {
		// SetUnEquipAvatar returns the set the avatar was worn in; stats and pair type are
		// recalculated only when that set is the one shown, while the avatar list is rebuilt every
		// time.
		int slotIdx = cParent.SetUnEquipAvatar ( avatarData );

		if (pd.curEquipSlotIdx == slotIdx) {
			cParent.CalcStat ();
			cParent.SetCurAvatarPairType ();
		}
		cParent.MakeAvatar ();

		Close();
	}

	public void OnClickInfoDesc() {
		if (desc.activeSelf) {
			desc.SetActive (false);
		} else {
			desc.SetActive (true);
		}
	}

    /// <summary>
    /// With the confirm dialog open, the first close only hides the dialog and a second one hides
    /// the popup.
    /// </summary>
    public override void Close() {
		if (popSetMagic.activeSelf) {
			popSetMagic.SetActive (false);
        } else {
            this.gameObject.SetActive(false);
        }
    }
}
