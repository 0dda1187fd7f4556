using UnityEngine;

/// <summary>
/// One slot in the outfit list of a PopEquip; shows an AvatarData or an empty cell when given null.
/// </summary>
public class AvatarItem : MonoBehaviour
{
    public PopEquip cParent;

	public UISprite spr_icon;
	public UISprite spr_sel;
	public UISprite spr_magic;

	public UILabel txt_equip;

	PersistData pd = PersistData.GetInstance();

	private AvatarData m_AvatarData;
	public AvatarData avatarData
	{
		get { return m_AvatarData; }
		set{ m_AvatarData = value; }
	}

	public void SetData(AvatarData data)
	{
		avatarData = data;
		// Null means an empty cell: icons and the equipped label are hidden and the click handler
		// does nothing because avatarData is null.
		if (data == null) {
			spr_icon.gameObject.SetActive(false);
			txt_equip.gameObject.SetActive(false);
			spr_magic.gameObject.SetActive(false);
			return;
		}

		spr_icon.gameObject.SetActive(true);
		spr_icon.spriteName = data.AvatarId;
        spr_icon.color = Color.white;
        // Only weapon outfits are greyed, and only when their pair type differs from the one
        // the parent currently shows.
        if (avatarData.Type == GameType.E_EquipType.WEAPON && cParent.curPairType != avatarData.PairType)
        {
            spr_icon.color = Color.gray;
        }

		SetMagic();

		if(data.EquipedIdx != -1)
		{
			txt_equip.gameObject.SetActive(true);
		}
		else
		{
			txt_equip.gameObject.SetActive(false);
		}

		Selected(data.IsSelected);
	}

	private void SetMagic()
	{
		bool available = false;
		// The magic badge shows if any option value is above zero; an empty OptionValue array
		// leaves it hidden.
		for(int i=0; i < avatarData.OptionValue.Length; i++)
		{
			if(avatarData.OptionValue[i] > 0.0f)
			{
				available = true;
				break;
			}
		}

		spr_magic.gameObject.SetActive(available);
	}

	public void Selected(bool bSel)
	{
		spr_sel.gameObject.SetActive(bSel);

		// The parent keeps only one current item, so deselecting a slot clears it only when
		// that slot is the current one.
		if(bSel)
		{
			cParent.curAvatarItem = this;
		}
		else if(cParent.curAvatarItem == this)
		{
			cParent.curAvatarItem = null;
		}
	}

	public void OnClick()
	{
		if(cParent.snd_slot != null)
		{
			NGUITools.PlaySound(cParent.snd_slot, pd.sfxVolume);
		}

		if(avatarData != null)
		{
			// Deselect everything first so only this slot ends up marked and recorded as current.
			cParent.DeSelectAvatarItem();
			avatarData.IsSelected = true;
			Selected(avatarData.IsSelected);
			cParent.OpenAvatarInfo(avatarData);
		}
	}
}
