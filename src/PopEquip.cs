/*
 * Runs the hero equipment popup. It fills an inventory grid from pd.equipItemList, or an avatar
 * grid from pd.avatarItemList, for one of three equipment sets chosen by pd.curEquipSlotIdx. For
 * that set it keeps pd.equipedSlot, pd.equipedAvatarSlot, each item's EquipedIdx, the slot icons
 * and the hero's costume materials in step. SetEquip and SetEquipAvatar put an item into a slot
 * and release the one it replaces; InitEquip rebuilds all four slots and then CalcStat totals the
 * options in a fixed order. curState picks which builder the tab, sort and set-switch handlers
 * call: Make, MakeAvatar or the shop's Make. Sorts reorder the list that pd supplies and then
 * redraw it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PopEquip : PopBase
{
	/// <summary>
	/// The handlers that change curState switch equipScroll and avatarScroll together. OnEnable and
	/// OnClickAvatarClose show the equipment grid, and OnClickAvatar shows the avatar grid.
	/// </summary>
	public GameObject					equipScroll;
	public GameObject					avatarScroll;
	public PopAvatarShop				cPopAvatarShop;
	public GameObject					tapInven;
	public UIScrollView					scrollview;
	/// <summary>
	/// Holds the equipment grid cells. Make fetches a cell by its running listIndex, which can
	/// reach 99, without checking it against childCount, so this parent needs at least 100
	/// children.
	/// </summary>
	public Transform					contents;
	/// <summary>
	/// MakeAvatar walks every child cell. Avatars past the child count get no cell.
	/// </summary>
	public Transform					avatarContents;

	/// <summary>
	/// SetPowerData fills these two labels each time Make runs. OnDisable writes the same figures
	/// into main's own labels.
	/// </summary>
	public UILabel						txt_fightPower;
	public UILabel						txt_viability;

	/// <summary>
	/// Shows shown/total. Make always uses 100 as the total, while MakeAvatar uses the size of the
	/// whole avatar list.
	/// </summary>
	public UILabel						txt_total;
	/// <summary>
	/// Parent of the hero stat rows. SetHeroStatData finds them by child paths such as
	/// "Att/txt_num".
	/// </summary>
	public Transform					attr;

	/// <summary>
	/// Three page dots, one per equipment set. SetPage lights the dot at pd.curEquipSlotIdx.
	/// </summary>
	public UISprite[]					spr_circles;
	public UILabel						txt_slotNum;

	/// <summary>
	/// Hero costume materials whose mainTexture is swapped by SetCostume, SetCostumeAvatar and
	/// SetBaseCostume. The armor type drives four of them: armor, body, wing and muffler.
	/// </summary>
	public Material						mat_helm;
	public Material						mat_sub;
	public Material						mat_weapon;
	public Material						mat_armor;
	public Material						mat_body;
	public Material						mat_wing;
	public Material						mat_muffler;

	/// <summary>
	/// Default costume textures, which need at least seven entries. SetCostume's null path reads
	/// indices 0 to 6, and the armor paths read the armor index and the three indices after it.
	/// </summary>
	public Texture[]					baseEquipTextures;

	/// <summary>
	/// Indexed by (int)curTapType in SelectedTap, so it needs an entry for every E_EquipType value
	/// the tabs use, ALL included.
	/// </summary>
	public UISprite[]					tapSprList;
	/// <summary>
	/// One inventory page tab per 100 slots. SetUIInvenTap styles each tab from IsInvenOpened.
	/// </summary>
	public UISprite[]					invenTapSprList;
	public UILabel[]					invenTapNum;
	/// <summary>
	/// Per page tab. Its lock object is shown only while that page is still closed.
	/// </summary>
	public GameObject[]					lockInven;

	/// <summary>
	/// This array and the per-slot arrays below it are indexed by (int)E_EquipType, one entry per
	/// equipment slot.
	/// </summary>
	public UISprite[]					equipIconList;
	public UISprite[]					equipGradeList;
	public UISprite[]					equipLockList;
	public UITexture[]					equipSlotSetEffList;
	public UILabel[]					txt_equiped_attList;
	public UILabel[]					txt_equiped_defList;
	public UILabel[]					txt_equiped_hpList;
	public UILabel[]					txt_levelList;
	/// <summary>
	/// Per slot, a parent whose children are grade markers. SetLimit shows at most one of them.
	/// </summary>
	public Transform[]					trs_limit;

	/// <summary>
	/// OnDisable and SelectedTap close the equipment sub-popups, so none of them stays open across
	/// tab changes or a reopen.
	/// </summary>
	public PopEquipInfo					cPopEquipInfo;
	public PopEnhance					cPopEnhance;
	public PopDisassemble				cPopDisassemble;
	public PopExtentInven				cPopExtentInven;
	public PopAvatarInfo				cPopAvatarInfo;
	public PopBuyAvatar					cPopBuyAvatar;
	public GameObject					statNormal;
	public GameObject					statAvatar;
	public GameObject					avatarShopEff;
	/// <summary>
	/// Both icon lists are turned on by SetEquipAvatar and off together when an avatar slot is
	/// emptied.
	/// </summary>
	public UISprite[]					avatarIconList;
	public GameObject[]					equipedAvatarIconList;

	/// <summary>
	/// Per-slot marker that SetAvatarMagic shows when the avatar equipped in the current set has
	/// any option value above zero.
	/// </summary>
	public UISprite[]					spr_magicList;

	public AudioClip					snd_slot;

	// 장비속성 리스트
	protected List<EquipData>			pList;
	protected List<AvatarData>			pAvatarList;

	/// <summary>
	/// Which sort OnClickSort runs next. Each click advances it modulo the number of sorts for the
	/// current view, and SelectedTap sets it back to 0.
	/// </summary>
	protected int						sortType;

	/// <summary>
	/// Inventory page 0, 1 or 2. Make skips curInvenIdx*100 entries, or that many matches when a
	/// type tab is active, before it fills cells.
	/// </summary>
	protected int						curInvenIdx;
	/// <summary>
	/// The tab filter shared by Make, MakeAvatar and the shop. With ALL, every item is listed.
	/// </summary>
	public GameType.E_EquipType			curTapType = GameType.E_EquipType.ALL;

	protected GameData					gd = GameData.GetInstance();
	protected PersistData				pd = PersistData.GetInstance();

	/// <summary>
	/// OnClickAvatarBuy stores the shop row here, so OnResultBuyAvatar can charge for and grant the
	/// same row after the confirm popup returns.
	/// </summary>
	private int curAvatarBuySlotIdx;

	//--------------------------------------------------------// Property
	public int curPairType { get; set; }

	/// <summary>
	/// Set by SetCurAvatarPairType to the first avatar pair type other than 5 in slot order, or to
	/// 5 when there is none.
	/// </summary>
	public int curAvatarPairType { get; set; }

	/// <summary>
	/// MAIN, DISASSEMBLE, AVATAR or AVATAR_SHOP. Make filters on DISASSEMBLE, and the tab, sort and
	/// set handlers branch on it.
	/// </summary>
	public GameType.E_EquipState curState { get; set; }

	/// <summary>
	/// DeSelectItem clears the selection flag through this reference but keeps the reference
	/// itself, so calling it again only repeats the clear.
	/// </summary>
	public EquipItem cSelectedItem { get; set; }

	public AvatarItem curAvatarItem { get; set; }

	public bool autoOk {get; set;}

	//--------------------------------------------------------// Native Function

	void OnDestroy()
	{
		// Drops this component's references to the costume materials and the base textures when it
		// is destroyed. The assets themselves are not changed here.
		this.mat_helm = null;
		this.mat_armor = null;
		this.mat_body = null;
		this.mat_wing = null;
		this.mat_muffler = null;

		this.mat_sub = null;
		this.mat_weapon = null;

		this.baseEquipTextures = null;
	}

	/// <summary>
	/// Each opening starts in the main equipment view. Make rebuilds the grid and SetPage marks the
	/// current set, and after that main's hero display is switched to this popup.
	/// </summary>
	private void OnEnable()
	{
		this.curState = GameType.E_EquipState.MAIN;
		this.statNormal.SetActive(true);
		this.statAvatar.SetActive(false);
		this.tapInven.SetActive(true);
		this.equipScroll.SetActive(true);
		this.avatarScroll.SetActive(false);
		this.cPopAvatarShop.gameObject.SetActive(false);

		// ObtainEquipItem turns on the new-equipment marker, so opening the popup clears it.
		this.main.equipNoti.SetActive(false);

		this.autoOk = false;

		this.Make();
		this.SetPage();

		this.main.SetHeroChar(GameType.E_PopupState.POP_EQUIP);
		// The equipment selection tutorial step is checked only when CheckDialogSystem returns
		// false and "tutor_equip_enhance" is not yet in pd.speechClearList.
		if( !main.CheckDialogSystem("장비관리") )
		{
			if( !pd.speechClearList.ContainsKey("tutor_equip_enhance") )
			{
				main.tutorSystem.CheckEvent("tutor_equip_sel", false);
			}
		}
	}

	/// <summary>
	/// Opened pages use the icon_slotadd_01 sprite and show their number, white for the current
	/// page and gray for the rest. Closed pages use icon_slotadd_02, hide the number and show the
	/// lock.
	/// </summary>
	private void SetUIInvenTap()
	{
		for(int i = 0; i < this.invenTapSprList.Length; i++)
		{
			if( this.IsInvenOpened(i) )
			{
				this.invenTapSprList[i].spriteName = "icon_slotadd_01";
				if( i == this.curInvenIdx )
				{
					this.invenTapSprList[i].color = Color.white;
					this.invenTapNum[i].color = Color.white;
				}
				else
				{
					this.invenTapSprList[i].color = Color.gray;
					this.invenTapNum[i].color = Color.gray;
				}
				this.invenTapNum[i].gameObject.SetActive(true);
				this.lockInven[i].SetActive(false);
			}
			else
			{
				this.invenTapSprList[i].spriteName = "icon_slotadd_02";
				this.invenTapSprList[i].color = Color.white;
				this.invenTapNum[i].gameObject.SetActive(false);
				this.lockInven[i].SetActive(true);
			}
			// Resizes the widget to the newly assigned sprite, since the two sprites can differ in
			// size.
			this.invenTapSprList[i].MakePixelPerfect();
		}
	}

	/// <summary>
	/// A page is open once 100*(index+1) slots are unlocked. With openEquipInvenNum at 200, pages 0
	/// and 1 are open and page 2, which needs 300, stays locked.
	/// </summary>
	private bool IsInvenOpened(int index)
	{
		if( this.pd.openEquipInvenNum >= 100*(index+1) )
			return true;

		return false;
	}

	/// <summary>
	/// Saves both item lists, then writes the hero's power and stat figures into main's labels so
	/// they match what was equipped here, and finally closes every sub-popup.
	/// </summary>
	private void OnDisable()
	{
		this.pd.SaveEquipItem();
		this.pd.SaveAvatarItem();
		SetPowerData(main.txt_fightPower, main.txt_viability);
		SetHeroStatData(main.attr);
		this.cPopEquipInfo.gameObject.SetActive(false);
		this.cPopEnhance.gameObject.SetActive(false);
		this.cPopDisassemble.gameObject.SetActive(false);
		this.cPopAvatarInfo.gameObject.SetActive(false);
		this.avatarShopEff.SetActive(false);
		this.main.SetHeroChar(GameType.E_PopupState.MAIN);
		this.main.SetPage();
		this.main.tutorSystem.CheckEvent("tutor_pub_btn", true);
	}

	/// <summary>
	/// With the ALL tab, cell i shows avatar i. With a type tab, cell i is cleared on step i and
	/// matches are packed from the front, so cells already filled are not cleared again. Example:
	/// for list [helm, weapon, helm] on the HELM tab, cell 0 gets avatar 0, cell 1 gets avatar 2,
	/// and the total reads 2/3.
	/// </summary>
	public void MakeAvatar()
	{
		this.pAvatarList = this.pd.avatarItemList;

		AvatarItem cSelected = null;

		int cnt = 0;
		int listIndex = 0;
		// Every child cell is cleared, even those past the end of the avatar list, so a shorter
		// list leaves no stale avatars behind.
		for(int i = 0; i < this.avatarContents.childCount; i++)
		{
			Transform slot = this.avatarContents.GetChild(i);
			AvatarItem cItem = slot.GetComponent<AvatarItem>();
			cItem.SetData(null);
			if( i < this.pAvatarList.Count )
			{
				AvatarData itemData = this.pAvatarList[i];
				if( this.curTapType == GameType.E_EquipType.ALL )
				{
					listIndex++;
					cnt = listIndex;
					cItem.SetData(itemData);
				}
				else if( this.curTapType == itemData.Type )
				{
					// listIndex is never more than i here, so the target cell has already been
					// cleared on this step or an earlier one.
					slot = this.avatarContents.GetChild(listIndex);
					cItem = slot.GetComponent<AvatarItem>();
					listIndex++;
					cnt = listIndex;
					cItem.SetData(itemData);
				}
				// When several cells hold avatars flagged IsSelected, the last one found wins the
				// highlight.
				if (cItem.avatarData != null)
				{
					if( cItem.avatarData.IsSelected )
					{
						cSelected = cItem;
					}
				}
			}
		}
		// cnt ends as the number of filled cells. The total is the whole avatar list, not the
		// filtered count.
		this.txt_total.text = cnt + "/" + this.pAvatarList.Count;

		// The highlight is applied once, after every cell has been filled.
		if( cSelected != null )
		{
			cSelected.Selected(true);
		}
	}

	/// <summary>
	/// Fills one page of up to 100 cells from pd.equipItemList and counts them. It then refreshes
	/// the power labels, the stat rows and the page tabs, so any handler that calls Make also
	/// updates those.
	/// </summary>
	public override void Make()
	{
		this.pList = this.pd.equipItemList;

		EquipItem cSelected = null;

		int cnt = 0;
		// Start of the current page. Page 1 begins at entry 100, or after 100 matches when a type
		// tab is active.
		int indexOffset = this.curInvenIdx*100;
		int listIndex = 0;
		int matchCount = 0;
		// Steps through at most openEquipInvenNum positions. The else branch below breaks out once
		// 100 cells have been filled.
		for(int i = 0; i < this.pd.openEquipInvenNum; i++)
		{
			// Cells that exist are cleared before anything is drawn, so cells past the last match
			// show nothing.
			if( i < this.contents.childCount )
			{
				Transform slot = this.contents.GetChild(i);
				EquipItem cItem = slot.GetComponent<EquipItem>();
				cItem.SetData(null);
			}

			// listIndex is the next cell to fill. When it reaches 100 the page is full and the
			// loop stops.
			if( listIndex < 100 )
			{
				Transform slot = this.contents.GetChild(listIndex);
				EquipItem cItem = slot.GetComponent<EquipItem>();
				// With the ALL tab, list entry i+indexOffset goes into the next free cell. In
				// disassemble mode only items that are unequipped (EquipedIdx -1) and unlocked are
				// listed, packed from the front, so equipped or locked items can't be chosen for
				// breaking down.
				if( this.curTapType == GameType.E_EquipType.ALL )
				{
					if( i+indexOffset < this.pList.Count )
					{
						EquipData itemData = this.pList[i+indexOffset];
						if( this.curState == GameType.E_EquipState.DISASSEMBLE )
						{
							if( itemData.EquipedIdx == -1 && !itemData.IsLock ) 
							{
								listIndex++;
								cnt = listIndex;
								cItem.SetData(itemData);
							}							
						}
						else
						{
							listIndex++;
							cnt = listIndex;
							cItem.SetData(itemData);
						}
					}
				}
				else
				{
					// With a type tab, the list is scanned from entry 0 whatever the page. Only
					// the first openEquipInvenNum entries are looked at, and matches that belong
					// to earlier pages are skipped through matchCount.
					if( i < this.pList.Count )
					{
						EquipData itemData = this.pList[i];
						if( this.curTapType == itemData.Type )
						{
							if( this.curState == GameType.E_EquipState.DISASSEMBLE )
							{
								if( itemData.EquipedIdx == -1 && !itemData.IsLock )
								{
									matchCount++;
									// matchCount counts every match, including matches on earlier
									// pages. listIndex moves on only for matches shown on this
									// page, which is why the cell is fetched again from listIndex
									// on the next pass.
									if( matchCount > indexOffset )
									{
										listIndex++;
										cnt++;
										cItem.SetData(itemData);
									}
								}							
							}
							else
							{
								matchCount++;
								if( matchCount > indexOffset )
								{
									listIndex++;
									cnt++;
									cItem.SetData(itemData);
								}
							}
						}
					}
				}
				// On a step with no match, cItem is still the last cell fetched, so a selected
				// item already drawn there is found again and stays the highlight.
				if (cItem.equipData != null)
				{
					if( cItem.equipData.IsSelected )
					{
						cSelected = cItem;
					}
				}
			}
			else
			{
				break;
			}
		}

		// The total is fixed at the 100-cell page size, so a full page reads 100/100 whatever the
		// page number.
		this.txt_total.text = cnt + "/" + 100;

		if( cSelected != null )
		{
			cSelected.Selected(true);
		}

		// Refreshed on every rebuild so that the power labels, stat rows and page tabs follow the
		// current set and the latest CalcStat.
		SetPowerData(this.txt_fightPower, this.txt_viability);
		SetHeroStatData(this.attr);
		this.SetUIInvenTap();
	}

	/// <summary>
	/// Resets all three dots, then marks the current one. pd.curEquipSlotIdx has to be 0, 1 or 2,
	/// and the prev/next handlers keep it there by wrapping.
	/// </summary>
	private void SetPage()
	{
		int cnt = 0;
		while( cnt < 3 )
		{
			this.spr_circles[cnt].spriteName = "circle_2";
			cnt++;
		}
		this.spr_circles[pd.curEquipSlotIdx].spriteName = "circle_1";
	}

	/// <summary>
	/// Hides the item's lock, icon and grade for that slot type, which leaves the slot looking
	/// empty.
	/// </summary>
	private void SetSlotIconDisable(int type)
	{
		this.equipLockList[type].gameObject.SetActive(false);
		this.equipIconList[type].gameObject.SetActive(false);
		this.equipGradeList[type].gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the row (the label's parent) of each of the three stat labels for that slot type.
	/// </summary>
	private void SetStatDisable(int type)
	{
		this.txt_equiped_attList[type].transform.parent.gameObject.SetActive(false);
		this.txt_equiped_defList[type].transform.parent.gameObject.SetActive(false);
		this.txt_equiped_hpList[type].transform.parent.gameObject.SetActive(false);
	}

	/// <summary>
	/// For armor, helm, sub and weapon in turn, draws the current set's item or resets the slot to
	/// its base look, then does the same for the avatar slot of that type. The avatar comes second
	/// so its textures overwrite the item's look. SetEquip runs the pair check again, so items
	/// already in the set that conflict with one another can be unequipped here.
	/// </summary>
	public void InitEquip()
	{
		EquipData item;
		AvatarData avatarItem;

		item = pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.ARMOR];
		if( item != null )
		{
			SetEquip(item);
		}
		else
		{
			this.txt_levelList[(int)GameType.E_EquipType.ARMOR].transform.parent.gameObject.SetActive(false);
			SetStatDisable((int)GameType.E_EquipType.ARMOR);
			SetSlotIconDisable((int)GameType.E_EquipType.ARMOR);

			this.mat_armor.mainTexture = this.baseEquipTextures[(int)GameType.E_EquipType.ARMOR];
			this.mat_body.mainTexture = this.baseEquipTextures[(int)GameType.E_EquipType.ARMOR+1];
			this.mat_wing.mainTexture = this.baseEquipTextures[(int)GameType.E_EquipType.ARMOR+2];
			this.mat_muffler.mainTexture = this.baseEquipTextures[(int)GameType.E_EquipType.ARMOR+3];
			SetEquipedLimit(GameType.E_EquipType.ARMOR, item);
			this.main.cHeroPlay.RemoveCostumeEffect(GameType.E_EquipType.ARMOR);
		}
		// When an avatar is equipped, SetEquipAvatar replaces the base textures just set above
		// with the avatar's.
		avatarItem = pd.equipedAvatarSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.ARMOR];
		if( avatarItem != null )
		{
			SetEquipAvatar(avatarItem);
		}
		else
		{
			// Passing null to SetAvatarMagic only hides this type's option marker.
			this.avatarIconList[(int)GameType.E_EquipType.ARMOR].gameObject.SetActive(false);
			this.equipedAvatarIconList[(int)GameType.E_EquipType.ARMOR].SetActive(false);
			SetAvatarMagic(GameType.E_EquipType.ARMOR, avatarItem);
		}

		item = pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.HELM];
		if( item != null )
		{
			SetEquip(item);
		}
		else
		{
			this.txt_levelList[(int)GameType.E_EquipType.HELM].transform.parent.gameObject.SetActive(false);
			SetStatDisable((int)GameType.E_EquipType.HELM);
			SetSlotIconDisable((int)GameType.E_EquipType.HELM);

			this.mat_helm.mainTexture = this.baseEquipTextures[(int)GameType.E_EquipType.HELM];
			SetEquipedLimit(GameType.E_EquipType.HELM, item);
			this.main.cHeroPlay.RemoveCostumeEffect(GameType.E_EquipType.HELM);
		}
		avatarItem = pd.equipedAvatarSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.HELM];
		if( avatarItem != null )
		{
			SetEquipAvatar(avatarItem);
		}
		else
		{
			this.avatarIconList[(int)GameType.E_EquipType.HELM].gameObject.SetActive(false);
			this.equipedAvatarIconList[(int)GameType.E_EquipType.HELM].SetActive(false);
			SetAvatarMagic(GameType.E_EquipType.HELM, avatarItem);
		}

		item = pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.SUB];
		if( item != null )
		{
			SetEquip(item);
		}
		else
		{
			this.txt_levelList[(int)GameType.E_EquipType.SUB].transform.parent.gameObject.SetActive(false);
			SetStatDisable((int)GameType.E_EquipType.SUB);
			SetSlotIconDisable((int)GameType.E_EquipType.SUB);

			this.mat_sub.mainTexture = this.baseEquipTextures[(int)GameType.E_EquipType.SUB];
			SetEquipedLimit(GameType.E_EquipType.SUB, item);
		}
		avatarItem = pd.equipedAvatarSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.SUB];
		if( avatarItem != null )
		{
			SetEquipAvatar(avatarItem);
		}
		else
		{
			this.avatarIconList[(int)GameType.E_EquipType.SUB].gameObject.SetActive(false);
			this.equipedAvatarIconList[(int)GameType.E_EquipType.SUB].SetActive(false);
			SetAvatarMagic(GameType.E_EquipType.SUB, avatarItem);
		}

		item = pd.equipedSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.WEAPON];
		if( item != null )
		{
			SetEquip(item);
		}
		else
		{
			this.txt_levelList[(int)GameType.E_EquipType.WEAPON].transform.parent.gameObject.SetActive(false);
			SetStatDisable((int)GameType.E_EquipType.WEAPON);
			SetSlotIconDisable((int)GameType.E_EquipType.WEAPON);

			this.mat_weapon.mainTexture = this.baseEquipTextures[(int)GameType.E_EquipType.WEAPON];
			SetEquipedLimit(GameType.E_EquipType.WEAPON, item);

			// With no weapon equipped, the hero plays the W_BASE animation.
			this.main.cHeroPlay.Play("W_BASE");
			this.main.cHeroPlay.RemoveCostumeEffect(GameType.E_EquipType.WEAPON);
		}
		avatarItem = pd.equipedAvatarSlot[pd.curEquipSlotIdx, (int)GameType.E_EquipType.WEAPON];
		if( avatarItem != null )
		{
			SetEquipAvatar(avatarItem);
		}
		else
		{
			this.avatarIconList[(int)GameType.E_EquipType.WEAPON].gameObject.SetActive(false);
			this.equipedAvatarIconList[(int)GameType.E_EquipType.WEAPON].SetActive(false);
			SetAvatarMagic(GameType.E_EquipType.WEAPON, avatarItem);
		}
		// CalcStat runs after all four slots are settled, so the option totals match the final
		// set, and the pair type is read after that.
		CalcStat();
		SetCurPairType();
	}

	/// <summary>
	/// Does nothing if either label is null or pd.heroData is null. Fight power is (int)(attack +
	/// critical point + 5*(pierce + critical rate)) plus (int)(fixed damage * 1.1). Example: 100 +
	/// 20 + 5*(2 + 3.5) = 147, and a fixed damage of 10 adds 11, giving 158.
	/// </summary>
	public void SetPowerData(UILabel label_fightPower, UILabel label_viability)
	{
		if( label_fightPower == null || label_viability == null)
			return;

		UnitData heroData = pd.heroData;
		if( heroData != null )
		{
			// The value pd.GetHeroEquipInitValue returns for the weapon is passed to
			// gd.GetOptionValue as the first argument to look up the FIXED_DAMAGE amount.
			int invalidIndex = pd.GetHeroEquipInitValue(GameType.E_EquipType.WEAPON);
			int fixedDamage = (int)gd.GetOptionValue(invalidIndex, GameType.E_EquipOption.FIXED_DAMAGE);
			label_fightPower.text = ((int)(heroData.AttackPoint + heroData.CriticalPoint + 5*(heroData.PiercePoint + heroData.CriticalRate)) + (int)(fixedDamage*1.1f)) + string.Empty;
			// Viability is (int)(max health + defense + 10*(avoid rate + move speed)). Example:
			// 500 + 40 + 10*(2.5 + 3) = 595.
			label_viability.text = (int)(heroData.MaxHealthPoint + heroData.DefensePoint + 10*(heroData.AvoidRate + heroData.MoveSpeed)) + string.Empty;
		}
	}

	/// <summary>
	/// Writes eight stat rows under parent by fixed child paths, so each "X/txt_num" path has to
	/// exist. It does nothing for a null parent, a null hero, or a hero level higher than the
	/// number of entries in gd.heroLevelDBList.
	/// </summary>
	public void SetHeroStatData(Transform parent)
	{
		if( parent == null )
			return;

		UnitData heroData = pd.heroData;
		if( heroData != null )
		{
			if( gd.heroLevelDBList.Count < heroData.Level )
				return;

			// Always writes this popup's own 1-based set number, even when parent is main's stat
			// panel.
			this.txt_slotNum.text = (this.pd.curEquipSlotIdx+1).ToString();
			Transform data = parent.Find("Att/txt_num");
			UILabel label = data.GetComponent<UILabel>();
			label.text = heroData.AttackPoint.ToString();

			data = parent.Find("Hp/txt_num");
			label = data.GetComponent<UILabel>();
			label.text = heroData.HealthPoint.ToString();

			data = parent.Find("ASpd/txt_num");
			label = data.GetComponent<UILabel>();
			// Rates and speeds are shown with one decimal, so 12.34 displays as 12.3.
			label.text = string.Format("{0:F1}", heroData.AttackSpeed);

			data = parent.Find("Def/txt_num");
			label = data.GetComponent<UILabel>();
			label.text = heroData.DefensePoint.ToString();

			data = parent.Find("CriRt/txt_num");
			label = data.GetComponent<UILabel>();
			label.text = string.Format("{0:F1}", heroData.CriticalRate);

			data = parent.Find("Avd/txt_num");
			label = data.GetComponent<UILabel>();
			label.text = string.Format("{0:F1}", heroData.AvoidRate);

			data = parent.Find("Cri/txt_num");
			label = data.GetComponent<UILabel>();
			label.text = heroData.CriticalPoint.ToString();

			data = parent.Find("MSpd/txt_num");
			label = data.GetComponent<UILabel>();
			label.text = string.Format("{0:F1}", heroData.MoveSpeed);
		}
	}

	/// <summary>
	/// The order matters. The pair check runs first, because it may unequip items of other types.
	/// The slot is stored and EquipedIdx is set before SetLevel and SetEquipedLimit, since both
	/// only act for the item that sits in the current set. Returns false, changing nothing, for
	/// null.
	/// </summary>
	public bool SetEquip(EquipData data)
	{
		if( data == null )
			return false;

		// May unequip items in any of the four slots whose pair type clashes with this one.
		SetPairEquip(data);

		SetEquipAttr(data);
		this.equipIconList[(int)data.Type].spriteName = data.EquipId;
		this.equipIconList[(int)data.Type].gameObject.SetActive(true);
		this.gd.SetUIIconGrade(this.equipGradeList[(int)data.Type], data);
		if( data.IsLock )
		{
			this.equipLockList[(int)data.Type].gameObject.SetActive(true);
		}

		SetCostume(data.EquipId, (GameType.E_EquipType)data.Type);
		// The item that held this slot gets EquipedIdx -1 so it shows as free in the grid,
		// including in disassemble mode.
		EquipData equipedOne = this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)data.Type];
		if(equipedOne != null)
		{
			equipedOne.EquipedIdx = -1;
		}
		// Only the current set's slot changes. The item's EquipedIdx now names the current set.
		this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)data.Type] = data;
		data.EquipedIdx = this.pd.curEquipSlotIdx;
		// Both calls check EquipedIdx and the slot against the current set, so they must come
		// after the two assignments above.
		SetLevel(data);
		SetEquipedLimit(data.Type, data);
		return true;
	}

	/// <summary>
	/// Draws the avatar icon, applies its textures, releases the avatar that held the slot, then
	/// stores this one for the current set. SetAvatarMagic runs last because it compares EquipedIdx
	/// with the current set. Returns false for null.
	/// </summary>
	public bool SetEquipAvatar(AvatarData data)
	{
		if( data == null )
			return false;

		this.avatarIconList[(int)data.Type].spriteName = data.AvatarId;
		this.avatarIconList[(int)data.Type].gameObject.SetActive(true);
		this.equipedAvatarIconList[(int)data.Type].SetActive(true);

		this.SetCostumeAvatar(data.AvatarId, (GameType.E_EquipType)data.Type);
		AvatarData equipedOne = this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)data.Type];
		if(equipedOne != null)
		{
			equipedOne.EquipedIdx = -1;
		}

		this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)data.Type] = data;
		data.EquipedIdx = this.pd.curEquipSlotIdx;
		SetAvatarMagic(data.Type, data);

		return true;
	}

	/// <summary>
	/// Hides the marker first, then shows it only when the avatar belongs to the current set and at
	/// least one of its option values is above zero.
	/// </summary>
	public void SetAvatarMagic(GameType.E_EquipType type, AvatarData data)
	{
		this.spr_magicList[(int)type].gameObject.SetActive(false);

		if( data == null )
			return;

		if( this.pd.curEquipSlotIdx == data.EquipedIdx )
		{
			for(int i = 0; i < data.OptionValue.Length; i++)
			{
				if( data.OptionValue[i] > 0 )
				{
					this.spr_magicList[(int)type].gameObject.SetActive(true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Shows the level badge only for an item equipped in the current set whose level is above 0,
	/// so level 0 hides it. Items from other sets leave the badge untouched.
	/// </summary>
	public void SetLevel(EquipData data)
	{
		if(data.EquipedIdx != this.pd.curEquipSlotIdx)
		{
			return;
		}

		if (this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)data.Type] != null)
		{
			if (data.Level > 0) 
			{
				this.txt_levelList [(int)data.Type].text = data.Level.ToString ();
				this.txt_levelList [(int)data.Type].transform.parent.gameObject.SetActive (true);
			} 
			else 
			{
				this.txt_levelList [(int)data.Type].transform.parent.gameObject.SetActive (false);
			}
		}
		else
		{
			this.txt_levelList[(int)data.Type].transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the marker parent first. For NORMAL grade, or when gd.IsTrans is false, it stays
	/// hidden. Otherwise only child (int)grade-1 is shown, so a grade value of 3 lights child 2.
	/// </summary>
	public void SetLimit(Transform t_parent, EquipData equipData)
	{
		t_parent.gameObject.SetActive(false);
		if( gd.GetGrade(equipData) == GameType.E_GRADE.NORMAL )
		{
			return;
		}

		if( gd.IsTrans(equipData) )
		{
			t_parent.gameObject.SetActive(true);
			for(int i = 0; i < t_parent.childCount; i++)
			{
				t_parent.GetChild(i).gameObject.SetActive(false);
			}
			t_parent.GetChild((int)gd.GetGrade(equipData)-1).gameObject.SetActive(true);			
		}
	}

	/// <summary>
	/// Shows exactly one stat for the slot, checked in the order attack, then defense, then health.
	/// A sub item with attack 0 and defense 15 shows 15 in its defense row.
	/// </summary>
	public void SetEquipAttr(EquipData data)
	{
		SetStatDisable((int)data.Type);
		if( data.AttackPoint != 0 )
		{
			this.txt_equiped_attList[(int)data.Type].text = data.AttackPoint.ToString();
			this.txt_equiped_attList[(int)data.Type].transform.parent.gameObject.SetActive(true);
		}
		else if( data.DefensePoint != 0 )
		{
			this.txt_equiped_defList[(int)data.Type].text = data.DefensePoint.ToString();
			this.txt_equiped_defList[(int)data.Type].transform.parent.gameObject.SetActive(true);
		}
		else
		{
			this.txt_equiped_hpList[(int)data.Type].text = data.HealthPoint.ToString();
			this.txt_equiped_hpList[(int)data.Type].transform.parent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Checks the four slots of the current set. Each equipped item whose pair type differs from
	/// the new item's, where neither side is 5, is unequipped, and one message is shown for all of
	/// them. Example: a new item with pair 2 removes a helm with pair 3, while a helm with pair 5
	/// stays.
	/// </summary>
	private void SetPairEquip(EquipData data)
	{
		bool bUnEquip = false;
		for(int i = 0; i < 4; i++)
		{
			EquipData equipedOne = pd.equipedSlot[pd.curEquipSlotIdx, i];
			if( equipedOne != null )
			{
				// Pair type 5 never clashes, on either side.
				if( data.PairType != 5 && equipedOne.PairType != 5 && equipedOne.PairType != data.PairType )
				{
					SetUnEquip(equipedOne);
					bUnEquip = true;
				}
			}
		}
		// One message, however many items were removed.
		if( bUnEquip )
		{
			this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_UNEQUIP_OTHER"), 2.0f, 0);
		}
	}

	/// <summary>
	/// Finds which of the three sets holds the item in its type column and clears that slot. It
	/// resets the costume and stat rows only when that set is the one on screen. Returns the set
	/// index, or -1 for null.
	/// </summary>
	public int SetUnEquip(EquipData data)
	{
		int slotIndex = -1;

		if( data == null )
			return slotIndex;

		// The item needs to sit in one of the three sets, because the index found is used directly
		// to clear the slot.
		for(int i = 0; i < 3; i++)
		{
			EquipData equipedOne = this.pd.equipedSlot[i, (int)data.Type];
			if( equipedOne == data)
			{
				slotIndex = i;
				break;
			}
		}

		if(slotIndex == pd.curEquipSlotIdx)
		{
			this.SetBaseCostume(data.Type);
			SetStatDisable((int)data.Type);
			this.pd.equipedSlot[slotIndex, (int)data.Type] = null;
			data.EquipedIdx = -1;
		}
		else
		{
			this.pd.equipedSlot[slotIndex, (int)data.Type] = null;
			data.EquipedIdx = -1;
		}
		// Hides the level badge of that type whichever set the item came from.
		this.txt_levelList[(int)data.Type].transform.parent.gameObject.SetActive(false);
		return slotIndex;
	}

	/// <summary>
	/// Finds the set that holds the avatar and clears that slot. For the current set it also hides
	/// the icons and restores the look: the equipment item's costume if one is equipped, otherwise
	/// the base textures. Returns the set index, or -1 for null.
	/// </summary>
	public int SetUnEquipAvatar(AvatarData data)
	{
		int slotIndex = -1;
		
		if( data == null )
			return slotIndex;
		
		for(int i = 0; i < 3; i++)
		{
			AvatarData equipedOne = this.pd.equipedAvatarSlot[i, (int)data.Type];
			if( equipedOne == data)
			{
				slotIndex = i;
				break;
			}
		}
		
		// The slot is cleared before the look is restored. SetBaseCostume returns early while an
		// avatar still fills the slot, so it would keep the old textures.
		if(slotIndex == pd.curEquipSlotIdx)
		{
			this.avatarIconList[(int)data.Type].gameObject.SetActive(false);
			this.equipedAvatarIconList[(int)data.Type].SetActive(false);
			this.pd.equipedAvatarSlot[slotIndex, (int)data.Type] = null;
			data.EquipedIdx = -1;
			if( this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)data.Type] == null )
			{
				this.SetBaseCostume(data.Type);
			}
			else
			{
				// Re-applies the equipment item's textures and effect, with ignoreAvatar true so
				// SetCostume does not skip them.
				EquipData tmpItem = this.pd.equipedSlot[slotIndex, (int)data.Type];
				this.SetCostume(tmpItem.EquipId, tmpItem.Type, true);
			}
			this.SetAvatarMagic(data.Type, null);
		}
		else
		{
			this.pd.equipedAvatarSlot[slotIndex, (int)data.Type] = null;
			data.EquipedIdx = -1;
		}
		return slotIndex;
	}

	/// <summary>
	/// Sets curPairType to the pair type of the first equipped item, in slot order 0 to 3, that
	/// isn't 5. If none qualifies, including when the set is empty, it is 5.
	/// </summary>
	public void SetCurPairType()
	{
		for(int i = 0; i < 4; i++)
		{
			EquipData data = this.pd.equipedSlot[this.pd.curEquipSlotIdx, i];
			if( data != null )
			{
				if( data.PairType != 5 )
				{
					this.curPairType = data.PairType;
					return;
				}
			}
		}
		this.curPairType = 5;
	}

	/// <summary>
	/// Works the same way as SetCurPairType, but over the current set's avatar slots, and writes
	/// curAvatarPairType.
	/// </summary>
	public void SetCurAvatarPairType()
	{
		for(int i = 0; i < 4; i++)
		{
			AvatarData data = this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, i];
			if( data != null )
			{
				if( data.PairType != 5 )
				{
					this.curAvatarPairType = data.PairType;
					return;
				}
			}
		}
		this.curAvatarPairType = 5;
	}

	/// <summary>
	/// Recomputes the hero from the current set. The set, item and add options are summed with +=
	/// after gd.InitOption, and gd.ApplyEquipOption is then given pd.heroData, so the three sums
	/// must stay between those two calls.
	/// </summary>
	public void CalcStat()
	{
		this.pd.SetEquipedSlotStat(this.pd.heroData);
		gd.friendEvolutionList.Clear();
		this.gd.InitOption();
		SetEquipSetOption();
		SetEquipOption();
		SetAddOption();
		this.gd.ApplyEquipOption(this.pd.heroData);
	}

	/// <summary>
	/// Each equipped item of the current set contributes through gd.SetEquipAddOption into
	/// gd.addOptionList.
	/// </summary>
	public void SetAddOption()
	{
		for(int i = 0; i < 4; i++)
		{
			EquipData equipedOne = this.pd.equipedSlot[pd.curEquipSlotIdx, i];
			if( equipedOne != null )
			{
				gd.SetEquipAddOption(equipedOne, gd.addOptionList);
			}
		}
	}

	/// <summary>
	/// Turns off all four set highlights, then handles each distinct set id in the current set
	/// once. A set with 2 or more pieces is lit, white for the first such set and yellow for the
	/// second. Bonuses stack: 4 pieces apply the 4-, 3- and 2-piece options, and 3 pieces apply the
	/// 3- and 2-piece ones. Example: weapon and sub from set A with helm and armor from set B light
	/// A white and B yellow, and each set gets its 2-piece option.
	/// </summary>
	private void SetEquipSetOption()
	{
		for(int i = 0; i < 4; i++)
		{
			this.equipSlotSetEffList[i].gameObject.SetActive(false);
		}

		List<string> equipSetIdList = new List<string>();

		int collectedNum = 0;
		for(int i = 0; i < 4; i++)
		{
			EquipData equipedOne = this.pd.equipedSlot[this.pd.curEquipSlotIdx, i];
			if( equipedOne != null )
			{
				// "~" marks an item with no set. Every set check in this class skips it.
				if( equipedOne.EquipSetId == "~" )
					continue;

				if( equipSetIdList.Contains(equipedOne.EquipSetId) )
					continue;
				
				equipSetIdList.Add(equipedOne.EquipSetId);
				// Counts the pieces of this set in the current set only.
				int collectedCnt = GetEquipSetNum(equipedOne.EquipSetId);
				EquipSetDB db = this.gd.GetEquipSetDB(equipedOne.EquipSetId);
				if( db != null )
				{
					// collectedNum counts only sets that reach two pieces and have a set database
					// row, so it decides the colour.
					if( collectedCnt > 1 )
					{
						collectedNum++;
						if( collectedNum > 1 )
						{
							SetEquipSlotSetEffect(equipedOne.EquipSetId, Color.yellow);
						}
						else
						{
							SetEquipSlotSetEffect(equipedOne.EquipSetId, Color.white);
						}
					}

					if( collectedCnt == 4 )
					{
						this.gd.MakeEquipSetOption(db.Set4Option);
					}

					if( collectedCnt >= 3 )
					{
						this.gd.MakeEquipSetOption(db.Set3Option);
					}

					if( collectedCnt >= 2 )
					{
						this.gd.MakeEquipSetOption(db.Set2Option);
					}
				}
			}
		}
	}

	/// <summary>
	/// Colours the highlight of every current-set slot whose item belongs to setId, and turns it
	/// on.
	/// </summary>
	private void SetEquipSlotSetEffect(string setId, Color cc)
	{
		for(int i = 0; i < 4; i++)
		{
			EquipData equipedOne = this.pd.equipedSlot[this.pd.curEquipSlotIdx, i];
			if( equipedOne != null )
			{
				if( equipedOne.EquipSetId == setId )
				{
					this.equipSlotSetEffList[i].color = cc;
					this.equipSlotSetEffList[i].gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// Adds option values into gd.optionList, using each OptionIdx entry as the index: five entries
	/// per equipped item and four per equipped avatar, both taken from the current set. OptionIdx
	/// and OptionValue need at least that many entries.
	/// </summary>
	private void SetEquipOption()
	{
		for(int i = 0; i < 4; i++)
		{
			EquipData equipedOne = this.pd.equipedSlot[this.pd.curEquipSlotIdx, i];
			if( equipedOne != null )
			{
				for(int j = 0; j < 5; j++)
				{
					this.gd.optionList[equipedOne.OptionIdx[j]] += equipedOne.OptionValue[j];
				}
			}

			AvatarData equipedAvatarOne = this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, i];
			if( equipedAvatarOne != null )
			{
				for(int j = 0; j < 4; j++)
				{
					this.gd.optionList[equipedAvatarOne.OptionIdx[j]] += equipedAvatarOne.OptionValue[j];
				}
			}
		}

	}

	/// <summary>
	/// Hides the slot icon, then restores the default textures for that type and drops its costume
	/// effect. If an avatar still fills that type in the current set, it returns straight after
	/// hiding the icon, leaving the avatar's textures, the limit marker and the weapon animation as
	/// they are.
	/// </summary>
	public void SetBaseCostume(GameType.E_EquipType type)
	{
		SetSlotIconDisable((int)type);
		if( type == GameType.E_EquipType.WEAPON )
		{
			if( this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)type] != null )
				return;
			this.mat_weapon.mainTexture = this.baseEquipTextures[(int)type];
			this.main.cHeroPlay.RemoveCostumeEffect(GameType.E_EquipType.WEAPON);
		}
		else if( type == GameType.E_EquipType.SUB )
		{
			if( this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)type] != null )
				return;
			this.mat_sub.mainTexture = this.baseEquipTextures[(int)type];
		}
		else if( type == GameType.E_EquipType.HELM )
		{
			if( this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)type] != null )
				return;
			this.mat_helm.mainTexture = this.baseEquipTextures[(int)type];
			this.main.cHeroPlay.RemoveCostumeEffect(GameType.E_EquipType.HELM);
		}
		else if( type == GameType.E_EquipType.ARMOR )
		{
			if( this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)type] != null )
				return;
			this.mat_armor.mainTexture = this.baseEquipTextures[(int)type];
			this.mat_body.mainTexture = this.baseEquipTextures[(int)type+1];
			this.mat_wing.mainTexture = this.baseEquipTextures[(int)type+2];
			this.mat_muffler.mainTexture = this.baseEquipTextures[(int)type+3];
			this.main.cHeroPlay.RemoveCostumeEffect(GameType.E_EquipType.ARMOR);
		}
		// With a null item, SetEquipedLimit just hides the limit marker of this type.
		SetEquipedLimit(type, null);

		if( type == GameType.E_EquipType.WEAPON )
		{
			this.main.cHeroPlay.Play("W_BASE");
		}
	}

	/// <summary>
	/// Applies an item's textures from Resources paths of the form
	/// Textures/Equip/&lt;part&gt;/&lt;id&gt; and attaches its costume effect. While an avatar
	/// fills the slot and ignoreAvatar is false, the textures are left alone; for a weapon its
	/// animation still plays. A null equipId restores the default texture for that part.
	/// </summary>
	public void SetCostume(string equipId, GameType.E_EquipType type, bool ignoreAvatar = false)
	{
		if( type == GameType.E_EquipType.WEAPON )
		{
			// Avatars win over items, so equipping an item under an avatar keeps the avatar's
			// look. Callers pass ignoreAvatar true to force the item's textures.
			if( this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)type] != null 
			   && !ignoreAvatar )
			{
				if( equipId != null )
				{
					this.main.cHeroPlay.Play(equipId);
				}
				return;
			}

			// Null restores base texture 0 and returns before the animation call at the end.
			if( equipId == null )
			{
				this.mat_weapon.mainTexture = this.baseEquipTextures[0];
				return;
			}

			EquipDB tmpDB = this.gd.GetEquipDB(equipId, type);
			if(tmpDB != null)
			{
				// Resources.Load returns null when no asset is found at the path, and the as-cast
				// gives null for an asset that is not a Texture. In either case the material gets
				// a null texture.
				Texture costumeTexture = Resources.Load("Textures/Equip/Weapon/" + tmpDB.CostumeId) as Texture;
				this.mat_weapon.mainTexture = costumeTexture;
				this.main.cHeroPlay.AttachCostumeEffect(GameType.E_EquipType.WEAPON, tmpDB.EffectId);
			}
		}
		else if( type == GameType.E_EquipType.SUB )
		{
			if( this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)type] != null 
			   && !ignoreAvatar )
			{
				return;
			}

			if( equipId == null )
			{
				this.mat_sub.mainTexture = this.baseEquipTextures[1];
				return;
			}

			EquipDB tmpDB = this.gd.GetEquipDB(equipId, type);

			if(tmpDB != null)
			{
				Texture costumeTexture = Resources.Load("Textures/Equip/Sub/" + tmpDB.CostumeId) as Texture;
				this.mat_sub.mainTexture = costumeTexture;
			}
		}
		else if( type == GameType.E_EquipType.HELM )
		{
			if( this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)type] != null 
			   && !ignoreAvatar )
			{
				return;
			}

			if( equipId == null )
			{
				this.mat_helm.mainTexture = this.baseEquipTextures[2];
				return;
			}

			EquipDB tmpDB = this.gd.GetEquipDB(equipId, type);
			if(tmpDB != null)
			{
				Texture costumeTexture = Resources.Load("Textures/Equip/Helm/" + tmpDB.CostumeId) as Texture;
				this.mat_helm.mainTexture = costumeTexture;
				this.main.cHeroPlay.AttachCostumeEffect(GameType.E_EquipType.HELM, tmpDB.EffectId);
			}
		}
		else if( type == GameType.E_EquipType.ARMOR )
		{
			if( this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)type] != null 
			   && !ignoreAvatar )
			{
				return;
			}

			if( equipId == null )
			{
				this.mat_armor.mainTexture = this.baseEquipTextures[3];
				this.mat_body.mainTexture = this.baseEquipTextures[4];
				this.mat_wing.mainTexture = this.baseEquipTextures[5];
				this.mat_muffler.mainTexture = this.baseEquipTextures[6];
				return;
			}

			EquipDB tmpDB = this.gd.GetEquipDB(equipId, type);
			if(tmpDB != null)
			{
				Texture costumeTexture = Resources.Load("Textures/Equip/Armor/" + tmpDB.CostumeId) as Texture;
				this.mat_armor.mainTexture = costumeTexture;
				costumeTexture = Resources.Load("Textures/Equip/Body/" + tmpDB.BodyId) as Texture;
				this.mat_body.mainTexture = costumeTexture;
				costumeTexture = Resources.Load("Textures/Equip/Wing/" + tmpDB.WingId) as Texture;
				this.mat_wing.mainTexture = costumeTexture;
				costumeTexture = Resources.Load("Textures/Equip/Muffler/" + tmpDB.MufflerId) as Texture;
				this.mat_muffler.mainTexture = costumeTexture;
				this.main.cHeroPlay.AttachCostumeEffect(GameType.E_EquipType.ARMOR, tmpDB.EffectId);
			}
		}

		// Reached only by the weapon paths that did not return early: after an equipment database
		// row is found, or when none is found. Both play the equipId animation.
		if( type == GameType.E_EquipType.WEAPON )
		{
			this.main.cHeroPlay.Play(equipId);
		}
	}

	/// <summary>
	/// Applies an avatar's textures, built from its ResId and, for armor, its body, wing and
	/// muffler ids. It attaches no effects and plays no animation. An id with no avatar database
	/// row changes nothing.
	/// </summary>
	public void SetCostumeAvatar(string avatarId, GameType.E_EquipType type)
	{
		AvatarDB tmpDB = this.gd.GetAvatarDB(avatarId, type);
		if(tmpDB != null)
		{
			if( type == GameType.E_EquipType.WEAPON )
			{
				Texture costumeTexture = Resources.Load("Textures/Equip/Weapon/" + tmpDB.ResId) as Texture;
				this.mat_weapon.mainTexture = costumeTexture;
			}
			else if( type == GameType.E_EquipType.SUB )
			{
				Texture costumeTexture = Resources.Load("Textures/Equip/Sub/" + tmpDB.ResId) as Texture;
				this.mat_sub.mainTexture = costumeTexture;
			}
			else if( type == GameType.E_EquipType.HELM )
			{
				Texture costumeTexture = Resources.Load("Textures/Equip/Helm/" + tmpDB.ResId) as Texture;
				this.mat_helm.mainTexture = costumeTexture;
			}
			else if( type == GameType.E_EquipType.ARMOR )
			{
				Texture costumeTexture = Resources.Load("Textures/Equip/Armor/" + tmpDB.ResId) as Texture;
				this.mat_armor.mainTexture = costumeTexture;
				costumeTexture = Resources.Load("Textures/Equip/Body/" + tmpDB.BodyId) as Texture;
				this.mat_body.mainTexture = costumeTexture;
				costumeTexture = Resources.Load("Textures/Equip/Wing/" + tmpDB.WingId) as Texture;
				this.mat_wing.mainTexture = costumeTexture;
				costumeTexture = Resources.Load("Textures/Equip/Muffler/" + tmpDB.MufflerId) as Texture;
				this.mat_muffler.mainTexture = costumeTexture;
			}
		}
	}

	/// <summary>
	/// A null item hides the marker. An item that is not this type's occupant in the current set
	/// leaves the marker untouched, so only the item on screen can redraw it.
	/// </summary>
	public void SetEquipedLimit(GameType.E_EquipType type, EquipData equipData)
	{
		if( equipData == null )
		{
			this.trs_limit[(int)type].gameObject.SetActive(false);
			return;
		}

		EquipData equipedOne = this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)type];
		if( equipedOne != equipData )
		{
			return;
		}

		SetLimit(this.trs_limit[(int)type], equipData);
	}

	/// <summary>
	/// Switches the filter and clears both selections, then colours only the chosen tab blue,
	/// closes the sub-popups and scrolls back to the top. It rebuilds nothing, so callers run Make,
	/// MakeAvatar or the shop's Make afterwards.
	/// </summary>
	public 	virtual void SelectedTap(GameType.E_EquipType eType) 
	{
		// A new tab restarts the sort cycle at its first sort.
		this.sortType = 0;

		this.curTapType = eType;
		this.DeSelectItem();
		this.DeSelectAvatarItem();
		
		for(int i = 0; i < this.tapSprList.Length; i++)
		{
			this.tapSprList[i].spriteName = "btn_grey";
		}
		
		this.tapSprList[(int)this.curTapType].spriteName = "btn_blue1";
		this.cPopEnhance.gameObject.SetActive(false);
		this.cPopEquipInfo.gameObject.SetActive(false);
		this.cPopDisassemble.gameObject.SetActive(false);
		this.cPopAvatarInfo.gameObject.SetActive(false);
		this.scrollview.ResetPosition();
	}

	/// <summary>
	/// Gets an option index string from RewardMgr for equipId, with 1 as the second argument, and
	/// passes it on to the full overload.
	/// </summary>
	public EquipData ObtainEquipItem(string equipId, int level = 0, bool bTrans = false)
	{
		string equipOptionIndex = RewardMgr.Instance.GetEquipOptionIndex(equipId, 1);
		return ObtainEquipItem(equipId, level, equipOptionIndex, bTrans);
	}

	/// <summary>
	/// Builds the item through gd and adds it through pd, then turns on the new-equipment marker.
	/// Items that belong to a set are also recorded in the collection.
	/// </summary>
	public EquipData ObtainEquipItem(string equipId, int level, string equipOptionIndex, bool bTrans)
	{
		EquipData item = gd.MakeEquipData(equipId, level, equipOptionIndex, bTrans);
		this.pd.AddEquipItem(item);
		this.main.equipNoti.SetActive(true);

		// The collection marker lights only when pd.SetCollectedEquip returns true. The collection
		// is saved either way.
		if( item.EquipSetId != "~" )
		{
			if( this.pd.SetCollectedEquip(item.EquipSetId, item.Type) )
			{
				main.collectNoti.SetActive(true);
			}	
			this.pd.SaveEquipCollection();
		}

		return item;
	}

	/// <summary>
	/// Always returns a new RandomOption. When gd has an avatar option row for the type at index 0,
	/// every OptionValue is zeroed first; otherwise the object is returned as it was created.
	/// </summary>
	public RandomOption GetRandomAvatarOption(GameType.E_EquipType type)
	{
		RandomOption result = new RandomOption();

		EquipOptionDB optionDB = this.gd.GetAvatarOptionDB(type, 0);
		if( optionDB == null )
			return result;

		for(int i = 0; i < result.OptionValue.Length; i++ )
		{
			result.OptionValue[i] = 0;
		}

		return result;
	}

	/// <summary>
	/// Hides every child of attr, then shows a row "Opt_0" to "Opt_2" for each of the first three
	/// options whose value is above 0. Each shown row gets a fixed name per option index, a star
	/// when IsLimitAvatarOption holds, and the value as a percentage such as "12%". An index not in
	/// the chain below keeps the name the row had before.
	/// </summary>
	public void SetAvatarOptionData(Transform attr, AvatarData data)
	{
		if( attr == null )
			return;

		for(int i = 0; i < attr.childCount; i++)
		{
			Transform child = attr.GetChild(i);
			child.gameObject.SetActive(false);
		}

		// Only the first three options are shown, so data needs at least three OptionIdx and
		// OptionValue entries and attr needs those three rows.
		for(int i = 0; i < 3; i++)
		{
			Transform tmpAttr = attr.Find("Opt_" + i);
			UILabel text_name = tmpAttr.Find("txt_name").GetComponent<UILabel>();
			UILabel text_value = tmpAttr.Find("txt_num").GetComponent<UILabel>();
			Transform spr_star = tmpAttr.Find("spr_star");
			spr_star.gameObject.SetActive(false);
			if( data.OptionValue[i] > 0 )
			{
				if( IsLimitAvatarOption((GameType.E_EquipOption)data.OptionIdx[i]
				                        , data.Type) )
				{
					spr_star.gameObject.SetActive(true);
				}
				if( data.OptionIdx[i] == 7 )
				{
					text_name.text = "생명력";
				}
				else if( data.OptionIdx[i] == 0 )
				{
					text_name.text = "공격력";
				}
				else if( data.OptionIdx[i] == 6 )
				{
					text_name.text = "방어력";
				}
				else if( data.OptionIdx[i] == 8 )
				{
					text_name.text = "회피율";
				}
				else if( data.OptionIdx[i] == 20 )
				{
					text_name.text = "공격딜레이감소";
				}
				else if( data.OptionIdx[i] == 15 )
				{
					text_name.text = "동료생명력";
				}
				else if( data.OptionIdx[i] == 13 )
				{
					text_name.text = "동료공격력";
				}
				else if( data.OptionIdx[i] == 14 )
				{
					text_name.text = "동료방어력";
				}
				else if( data.OptionIdx[i] == 10 )
				{
					text_name.text = "골드획득량";
				}
				else if( data.OptionIdx[i] == 17 )
				{
					text_name.text = "물약효과";
				}
				else if( data.OptionIdx[i] == 9 )
				{
					text_name.text = "경험치획득량";
				}
				else if( data.OptionIdx[i] == 3 )
				{
					text_name.text = "치명타피해";
				}
				else if( data.OptionIdx[i] == 1 )
				{
					text_name.text = "치명타확률";
				}
				else if( data.OptionIdx[i] == 4 )
				{
					text_name.text = "스킬피해";
				}
				else if( data.OptionIdx[i] == 5 )
				{
					text_name.text = "스킬쿨타임감소";
				}
				text_value.text = data.OptionValue[i] + "%";
				tmpAttr.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Each slot type has three starred options. The final else covers armor and any other type
	/// value.
	/// </summary>
	private bool IsLimitAvatarOption(GameType.E_EquipOption option, GameType.E_EquipType type)
	{
		if( type == GameType.E_EquipType.WEAPON )
		{
			if( option == GameType.E_EquipOption.DEC_ATTACK_DELAY 
			   || option == GameType.E_EquipOption.CRITICAL_POINT 
			   || option == GameType.E_EquipOption.DEFENSE_POINT )
			{
				return true;
			}
		}
		else if( type == GameType.E_EquipType.SUB )
		{
			if( option == GameType.E_EquipOption.HEALTH_POINT 
			   || option == GameType.E_EquipOption.SKILL_COOL_DOWN 
			   || option == GameType.E_EquipOption.CRITICAL_POINT )
			{
				return true;
			}
		}
		else if( type == GameType.E_EquipType.HELM )
		{
			if( option == GameType.E_EquipOption.CRITICAL_RATE 
			   || option == GameType.E_EquipOption.AVOID_RATE 
			   || option == GameType.E_EquipOption.SKILL_COOL_DOWN )
			{
				return true;
			}
		}
		else
		{
			if( option == GameType.E_EquipOption.SKILL_COOL_DOWN 
			   || option == GameType.E_EquipOption.DEC_ATTACK_DELAY 
			   || option == GameType.E_EquipOption.CRITICAL_POINT )
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The first OptionIdx.Length children show the item's own options, each with its kind taken
	/// from OptionTrans. The next children show each positive entry from a 34-entry add-option
	/// array, so attr needs enough children for both groups.
	/// </summary>
	public void SetRandOptionData(Transform attr, EquipData data)
	{
		if( attr == null )
			return;

		for(int i = 0; i < attr.childCount; i++)
		{
			Transform child = attr.GetChild(i);
			child.gameObject.SetActive(false);
		}

		for(int i = 0; i < data.OptionIdx.Length; i++)
		{
			Transform slot = attr.GetChild(i);
			EquipOptionInfo cItem = slot.GetComponent<EquipOptionInfo>();
			cItem.SetData(data.OptionIdx[i], data.OptionValue[i], (GameType.E_OptionKind)System.Convert.ToInt32(data.OptionTrans[i]), data);
		}

		// Filled by gd.SetEquipAddOption for this one item, so values from other equipped items
		// are not mixed in.
		float[] arrAddOption = new float[34];
		gd.SetEquipAddOption(data, arrAddOption);
		int equipCount = 0;
		for(int i = 0; i < arrAddOption.Length; i++)
		{
			if( arrAddOption[i] > 0 )
			{
				Transform slot = attr.GetChild(data.OptionIdx.Length+equipCount);
				EquipOptionInfo cItem = slot.GetComponent<EquipOptionInfo>();
				// Entry 29 is shown as a share of InitValue. InitValue 200 with 15 gives
				// (int)(200*15/100) = 30. Entry 30 keeps its fractional value, and every other
				// entry is truncated, so 12.7 shows as 12.
				if( i == 29 )
				{
					cItem.SetData(i, (int)(data.InitValue * arrAddOption[i]/100), GameType.E_OptionKind.ENHANCE, data);
				}
				else if( i == 30 )
				{
					cItem.SetData(i, arrAddOption[i], GameType.E_OptionKind.ENHANCE, data);
				}
				else
				{
					cItem.SetData(i, (int)(arrAddOption[i]), GameType.E_OptionKind.ENHANCE, data);
				}
				equipCount++;
			}
		}
	}

	/// <summary>
	/// Hides the skill panel, and for grade 1 leaves it hidden. Only weapons show it, with the icon
	/// loaded from Textures/IconSkill/skill_&lt;EquipId&gt;. When gd.IsUnlockSkill is true the
	/// effect is shown and the icon is white; otherwise the effect is hidden and the icon is gray.
	/// </summary>
	public void SetSkillData(Transform skill, EquipData data)
	{
		skill.gameObject.SetActive(false);
		if( data.Grade == 1 )
		{
			return;
		}

		if( data.Type == GameType.E_EquipType.WEAPON )
		{
			EquipDB db = gd.GetEquipDB(data.EquipId, data.Type);

			UITexture text_skill = skill.Find("spr_icon").GetComponent<UITexture>();
			text_skill.mainTexture = Resources.Load("Textures/IconSkill/skill_" + data.EquipId) as Texture;

			UITexture text_skillLock = skill.Find("spr_eff").GetComponent<UITexture>();
			if( gd.IsUnlockSkill(data) )
			{
				text_skillLock.gameObject.SetActive(true);
				text_skill.color = Color.white;
			}
			else
			{
				text_skillLock.gameObject.SetActive(false);
				text_skill.color = Color.gray;
			}
			skill.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Hides every child of stat, then shows the rows for the item's type. Weapons show attack and
	/// attack speed, helm and armor show defense, and sub items show the first of attack or defense
	/// that is above zero, falling back to health. The txt_init_num label appears only when
	/// InitValue is not 0.
	/// </summary>
	public void SetStatData(Transform stat, EquipData data)
	{
		for(int i = 0; i < stat.childCount; i++)
		{
			Transform child = stat.GetChild(i);
			child.gameObject.SetActive(false);
		}

		if( data.Type == GameType.E_EquipType.WEAPON )
		{
			Transform tmpStat = stat.Find("Att/txt_init_num");
			UILabel text_initVal = tmpStat.GetComponent<UILabel>();
			text_initVal.text = data.InitValue.ToString();
			if( data.InitValue != 0 )
			{
				text_initVal.gameObject.SetActive(true);
			}
			else
			{
				text_initVal.gameObject.SetActive(false);
			}
			tmpStat = stat.Find("Att/txt_num");
			UILabel text_num = tmpStat.GetComponent<UILabel>();
			text_num.text = data.AttackPoint.ToString();
			tmpStat.parent.gameObject.SetActive(true);

			EquipDB db = gd.GetEquipDB(data.EquipId, GameType.E_EquipType.WEAPON);
			tmpStat = stat.Find("Att/MinMax/txt_num");
			UILabel text_MinMax = tmpStat.GetComponent<UILabel>();
			// An InitValue above the database maximum shows the range (max+1 ~ max*130/100), using
			// integer division. A maximum of 77 gives "(78~100)", since 77*130/100 is 100.
			// Otherwise the database min to max is shown.
			if( data.InitValue > db.AttackPointMax )
			{
				int min = db.AttackPointMax + 1;
				int max = db.AttackPointMax *130/100;
				text_MinMax.text = "(" + min + "~" + max + ")";
			}
			else
			{
				text_MinMax.text = "(" + db.AttackPoint + "~" + db.AttackPointMax + ")";
			}


			tmpStat = stat.Find("ASpd/txt_num");
			UILabel text_num1 = tmpStat.GetComponent<UILabel>();
			text_num1.text = data.AttackSpeed.ToString();
			tmpStat.parent.gameObject.SetActive(true);
		}
		else if( data.Type == GameType.E_EquipType.SUB )
		{
			EquipDB db = gd.GetEquipDB(data.EquipId, GameType.E_EquipType.SUB);
			Transform tmpStat = null;
			// Checked in the same order as SetEquipAttr, attack, then defense, then health, so the
			// panel and the slot show the same stat.
			if( data.AttackPoint > 0 )
			{
				tmpStat = stat.Find("Att/txt_init_num");
				UILabel text_initVal = tmpStat.GetComponent<UILabel>();
				text_initVal.text = data.InitValue.ToString();
				if( data.InitValue != 0 )
				{
					text_initVal.gameObject.SetActive(true);
				}
				else
				{
					text_initVal.gameObject.SetActive(false);
				}
				tmpStat = stat.Find("Att/txt_num");
				UILabel text_num = tmpStat.GetComponent<UILabel>();
				text_num.text = data.AttackPoint.ToString();
				tmpStat.parent.gameObject.SetActive(true);

				tmpStat = stat.Find("Att/MinMax/txt_num");
				UILabel text_MinMax = tmpStat.GetComponent<UILabel>();
				if( data.InitValue > db.AttackPointMax )
				{
					int min = db.AttackPointMax + 1;
					int max = db.AttackPointMax *130/100;
					text_MinMax.text = "(" + min + "~" + max + ")";
				}
				else
				{
					text_MinMax.text = "(" + db.AttackPoint + "~" + db.AttackPointMax + ")";
				}
			}
			else if( data.DefensePoint > 0 )
			{
				tmpStat = stat.Find("Def/txt_init_num");
				UILabel text_initVal = tmpStat.GetComponent<UILabel>();
				text_initVal.text = data.InitValue.ToString();
				if( data.InitValue != 0 )
				{
					text_initVal.gameObject.SetActive(true);
				}
				else
				{
					text_initVal.gameObject.SetActive(false);
				}
				tmpStat = stat.Find("Def/txt_num");
				UILabel text_num = tmpStat.GetComponent<UILabel>();
				text_num.text = data.DefensePoint.ToString();
				tmpStat.parent.gameObject.SetActive(true);

				tmpStat = stat.Find("Def/MinMax/txt_num");
				UILabel text_MinMax = tmpStat.GetComponent<UILabel>();
				if( data.InitValue > db.DefensePointMax )
				{
					int min = db.DefensePointMax + 1;
					int max = db.DefensePointMax *130/100;
					text_MinMax.text = "(" + min + "~" + max + ")";
				}
				else
				{
					text_MinMax.text = "(" + db.DefensePoint + "~" + db.DefensePointMax + ")";
				}
			}
			else
			{
				tmpStat = stat.Find("Hp/txt_init_num");
				UILabel text_initVal = tmpStat.GetComponent<UILabel>();
				text_initVal.text = data.InitValue.ToString();
				if( data.InitValue != 0 )
				{
					text_initVal.gameObject.SetActive(true);
				}
				else
				{
					text_initVal.gameObject.SetActive(false);
				}
				tmpStat = stat.Find("Hp/txt_num");
				UILabel text_num = tmpStat.GetComponent<UILabel>();
				text_num.text = data.HealthPoint.ToString();
				tmpStat.parent.gameObject.SetActive(true);

				tmpStat = stat.Find("Hp/MinMax/txt_num");
				UILabel text_MinMax = tmpStat.GetComponent<UILabel>();
				if( data.InitValue > db.HealthPointMax )
				{
					int min = db.HealthPointMax + 1;
					int max = db.HealthPointMax *130/100;
					text_MinMax.text = "(" + min + "~" + max + ")";
				}
				else
				{
					text_MinMax.text = "(" + db.HealthPoint + "~" + db.HealthPointMax + ")";
				}
			}
		}
		else if( data.Type == GameType.E_EquipType.HELM )
		{
			Transform tmpStat = stat.Find("Def/txt_init_num");
			UILabel text_initVal = tmpStat.GetComponent<UILabel>();
			text_initVal.text = data.InitValue.ToString();
			if( data.InitValue != 0 )
			{
				text_initVal.gameObject.SetActive(true);
			}
			else
			{
				text_initVal.gameObject.SetActive(false);
			}
			tmpStat = stat.Find("Def/txt_num");
			UILabel text_num = tmpStat.GetComponent<UILabel>();
			text_num.text = data.DefensePoint.ToString();
			tmpStat.parent.gameObject.SetActive(true);

			EquipDB db = gd.GetEquipDB(data.EquipId, GameType.E_EquipType.HELM);
			tmpStat = stat.Find("Def/MinMax/txt_num");
			UILabel text_MinMax = tmpStat.GetComponent<UILabel>();
			if( data.InitValue > db.DefensePointMax )
			{
				int min = db.DefensePointMax + 1;
				int max = db.DefensePointMax *130/100;
				text_MinMax.text = "(" + min + "~" + max + ")";
			}
			else
			{
				text_MinMax.text = "(" + db.DefensePoint + "~" + db.DefensePointMax + ")";
			}
		}
		else
		{
			Transform tmpStat = stat.Find("Def/txt_init_num");
			UILabel text_initVal = tmpStat.GetComponent<UILabel>();
			text_initVal.text = data.InitValue.ToString();
			if( data.InitValue != 0 )
			{
				text_initVal.gameObject.SetActive(true);
			}
			else
			{
				text_initVal.gameObject.SetActive(false);
			}
			tmpStat = stat.Find("Def/txt_num");
			UILabel text_num = tmpStat.GetComponent<UILabel>();
			text_num.text = data.DefensePoint.ToString();
			tmpStat.parent.gameObject.SetActive(true);

			EquipDB db = gd.GetEquipDB(data.EquipId, GameType.E_EquipType.ARMOR);
			tmpStat = stat.Find("Def/MinMax/txt_num");
			UILabel text_MinMax = tmpStat.GetComponent<UILabel>();
			if( data.InitValue > db.DefensePointMax )
			{
				int min = db.DefensePointMax + 1;
				int max = db.DefensePointMax *130/100;
				text_MinMax.text = "(" + min + "~" + max + ")";
			}
			else
			{
				text_MinMax.text = "(" + db.DefensePoint + "~" + db.DefensePointMax + ")";
			}
		}
	}

	/// <summary>
	/// Does nothing for an item with no set. Otherwise each of the 2-, 3- and 4-piece rows is
	/// hidden when that bonus is "~", and shown with its description when it exists. A row is lit
	/// (white text, green name) when the current set has at least that many pieces, and gray
	/// otherwise.
	/// </summary>
	public void SetSetOptionData(Transform option, EquipData data)
	{
		if( data.EquipSetId == "~" )
		{
			return;
		}

		// Counts pieces in the current set, not around this item. An unequipped piece still lights
		// its 2-piece row when two pieces of its set are equipped.
		int collectedCnt = GetEquipSetNum(data.EquipSetId);
		UILabel text_setDesc = null;
		UILabel text_setName = null;
		EquipSetDB db = this.gd.GetEquipSetDB(data.EquipSetId);

		text_setDesc = option.Find("Set2/txt_desc").GetComponent<UILabel>();
		text_setName = option.Find("Set2/txt_name").GetComponent<UILabel>();
		if( db.Set2Option != "~" )
		{
			text_setDesc.transform.parent.gameObject.SetActive(true);
			gd.SetLabelLanguage(text_setDesc, db.Set2Desc, false);
			if( collectedCnt >= 2 )
			{
				text_setDesc.color = Color.white;
				text_setName.color = Color.green;
			}
			else
			{
				text_setDesc.color = Color.gray;
				text_setName.color = Color.gray;
			}
		}
		else
		{
			text_setDesc.transform.parent.gameObject.SetActive(false);
		}

		text_setDesc = option.Find("Set3/txt_desc").GetComponent<UILabel>();
		text_setName = option.Find("Set3/txt_name").GetComponent<UILabel>();
		if( db.Set3Option != "~" )
		{
			text_setDesc.transform.parent.gameObject.SetActive(true);
			gd.SetLabelLanguage(text_setDesc, db.Set3Desc, false);
			if( collectedCnt >= 3 )
			{
				text_setDesc.color = Color.white;
				text_setName.color = Color.green;
			}
			else
			{
				text_setDesc.color = Color.gray;
				text_setName.color = Color.gray;
			}
		}
		else
		{
			text_setDesc.transform.parent.gameObject.SetActive(false);
		}

		text_setDesc = option.Find("Set4/txt_desc").GetComponent<UILabel>();
		text_setName = option.Find("Set4/txt_name").GetComponent<UILabel>();
		if( db.Set4Option != "~" )
		{
			text_setDesc.transform.parent.gameObject.SetActive(true);
			gd.SetLabelLanguage(text_setDesc, db.Set4Desc, false);
			if( collectedCnt >= 4 )
			{
				text_setDesc.color = Color.white;
				text_setName.color = Color.green;
			}
			else
			{
				text_setDesc.color = Color.gray;
				text_setName.color = Color.gray;
			}
		}
		else
		{
			text_setDesc.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Counts how many of the current set's four slots hold an item with this set id. The result
	/// ranges from 0 to 4.
	/// </summary>
	private int GetEquipSetNum(string setId)
	{
		int count = 0;
		for(int i = 0; i < 4; i++)
		{
			EquipData tmpData = this.pd.equipedSlot[this.pd.curEquipSlotIdx, i];
			if( tmpData != null )
			{
				if( tmpData.EquipSetId == setId )
				{
					count++;
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Raises the item's main stat once per level, in place, each step adding a truncated
	/// percentage of the current value. Attack 100 at rate 10 for two levels goes 100, 110, 121.
	/// Calling it again on the same item compounds again.
	/// </summary>
	public void MakeLevel(EquipData data)
	{
		int enhanceRate = 0;

		for (int i = 0; i < data.Level; i++)
		{
			enhanceRate = this.gd.GetEquipEnhanceRate(data, i);
			if( data.AttackPoint > 0 )
			{
				// Only the first stat above zero, in the order attack, then defense, then health,
				// is raised, matching the stat that SetEquipAttr shows.
				data.AttackPoint += data.AttackPoint*enhanceRate/100;
			}
			else if( data.DefensePoint > 0 )
			{
				data.DefensePoint += data.DefensePoint*enhanceRate/100;
			}
			else
			{
				data.HealthPoint += data.HealthPoint*enhanceRate/100;
			}
		}
	}

	//--------------------------------------------------------// UI Event

	public void OnClickWeaponSlot()
	{
		// A filled slot marks its item selected and opens the info popup. The grid is rebuilt only
		// when the current tab matches the item's type, so the highlight appears in the list. An
		// empty slot does nothing. The three slot handlers below work the same way.
		EquipData itemData = this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)GameType.E_EquipType.WEAPON];
		if( itemData != null )
		{
			this.DeSelectItem();
			itemData.IsSelected = true;
			if( this.curTapType == itemData.Type )
			{
				this.Make();
			}
			this.OpenEquipInfo(itemData);
		}
	}

	public void OnClickSubSlot()
	{
		EquipData itemData = this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)GameType.E_EquipType.SUB];
		if( itemData != null )
		{
			this.DeSelectItem();
			itemData.IsSelected = true;
			if( this.curTapType == itemData.Type )
			{
				this.Make();
			}
			this.OpenEquipInfo(itemData);
		}
	}

	public void OnClickHelmSlot()
	{
		EquipData itemData = this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)GameType.E_EquipType.HELM];
		if( itemData != null )
		{
			this.DeSelectItem();
			itemData.IsSelected = true;
			if( this.curTapType == itemData.Type )
			{
				this.Make();
			}
			this.OpenEquipInfo(itemData);
		}
	}

	public void OnClickArmorSlot()
	{
		EquipData itemData = this.pd.equipedSlot[this.pd.curEquipSlotIdx, (int)GameType.E_EquipType.ARMOR];
		if( itemData != null )
		{
			this.DeSelectItem();
			itemData.IsSelected = true;
			if( this.curTapType == itemData.Type )
			{
				this.Make();
			}
			this.OpenEquipInfo(itemData);
		}
	}

	public void OnClickAvatarWeaponSlot()
	{
		// Works like the equipment slot handlers but with the avatar selection and info popup,
		// rebuilding the avatar grid when the tab matches the avatar's type.
		AvatarData itemData = this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)GameType.E_EquipType.WEAPON];
		if( itemData != null )
		{
			this.DeSelectAvatarItem();
			itemData.IsSelected = true;
			if( this.curTapType == itemData.Type )
			{
				this.MakeAvatar();
			}
			this.OpenAvatarInfo(itemData);
		}
	}
	
	public void OnClickAvatarSubSlot()
	{
		AvatarData itemData = this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)GameType.E_EquipType.SUB];
		if( itemData != null )
		{
			this.DeSelectAvatarItem();
			itemData.IsSelected = true;
			if( this.curTapType == itemData.Type )
			{
				this.MakeAvatar();
			}
			this.OpenAvatarInfo(itemData);
		}
	}
	
	public void OnClickAvatarHelmSlot()
	{
		AvatarData itemData = this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)GameType.E_EquipType.HELM];
		if( itemData != null )
		{
			this.DeSelectAvatarItem();
			itemData.IsSelected = true;
			if( this.curTapType == itemData.Type )
			{
				this.MakeAvatar();
			}
			this.OpenAvatarInfo(itemData);
		}
	}
	
	public void OnClickAvatarArmorSlot()
	{
		AvatarData itemData = this.pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, (int)GameType.E_EquipType.ARMOR];
		if( itemData != null )
		{
			this.DeSelectAvatarItem();
			itemData.IsSelected = true;
			if( this.curTapType == itemData.Type )
			{
				this.Make();
			}
			this.OpenAvatarInfo(itemData);
		}
	}

	public void OnClickInven1Tap()
	{
		// Page tabs respond only in the main view, so disassemble and avatar views keep their
		// page.
		if(this.curState != GameType.E_EquipState.MAIN)
			return;
		this.curInvenIdx = 0;
		this.Make();
	}

	public void OnClickInven2Tap()
	{
		if(this.curState != GameType.E_EquipState.MAIN)
			return;

		// Page 2 needs 200 unlocked slots. Otherwise the inventory extension popup opens, with
		// this popup's object passed in.
		if(this.pd.openEquipInvenNum >= 200)
		{
			this.curInvenIdx = 1;
			this.Make();
		}
		else
		{
			this.cPopExtentInven.Open(this.gameObject);
		}
	}

	public void OnClickInven3Tap()
	{
		if(this.curState != GameType.E_EquipState.MAIN)
			return;

		if(this.pd.openEquipInvenNum >= 300)
		{
			this.curInvenIdx = 2;
			this.Make();
		}
		else
		{
			this.cPopExtentInven.Open(this.gameObject);
		}
	}

	/// <summary>
	/// Charges the cost read from gd.globalDBList[26] in awStone and unlocks 100 more slots, then
	/// refreshes the page tabs and main's top bar. If the balance is below the cost, only a message
	/// is shown. The current page is not rebuilt.
	/// </summary>
	public void OnExtendInvenOk()
	{
		int cost = (int)this.gd.globalDBList[26];
		if(this.pd.awStone >= cost)
		{
			this.pd.AddAwStone(-cost);

			this.pd.AddEquipInven(100);
			this.SetUIInvenTap();
			this.main.SetTopData();
			this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_OPEN_INVEN"), 1, 0);
		}
		else
		{
			this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_LACK_AWSTONE"), 1, 0);
		}
	}

	public void OnClickWeaponTap()
	{
		// Clicking the active tab does nothing. Otherwise the tab is switched and the view that
		// fits curState is rebuilt, with main and disassemble both going through Make. The other
		// tab handlers below follow the same pattern.
		if( this.curTapType == GameType.E_EquipType.WEAPON )
		{
			return;
		}

		this.SelectedTap(GameType.E_EquipType.WEAPON);
		if( this.curState == GameType.E_EquipState.AVATAR_SHOP )
		{
			cPopAvatarShop.Make();
		}
		else if( this.curState == GameType.E_EquipState.AVATAR )
		{
			this.MakeAvatar();
		}
		else
		{
			this.Make();
		}
	}

	public void OnClickSubTap()
	{
		if( this.curTapType == GameType.E_EquipType.SUB )
			return;

		this.SelectedTap(GameType.E_EquipType.SUB);
		if( this.curState == GameType.E_EquipState.AVATAR_SHOP )
		{
			cPopAvatarShop.Make();
		}
		else if( this.curState == GameType.E_EquipState.AVATAR )
		{
			this.MakeAvatar();
		}
		else
		{
			this.Make();
		}
	}

	public void OnClickHelmTap()
	{
		if( this.curTapType == GameType.E_EquipType.HELM )
			return;

		this.SelectedTap(GameType.E_EquipType.HELM);
		if( this.curState == GameType.E_EquipState.AVATAR_SHOP )
		{
			cPopAvatarShop.Make();
		}
		else if( this.curState == GameType.E_EquipState.AVATAR )
		{
			this.MakeAvatar();
		}
		else
		{
			this.Make();
		}
	}

	public void OnClickArmorTap()
	{
		if( this.curTapType == GameType.E_EquipType.ARMOR )
			return;

		this.SelectedTap(GameType.E_EquipType.ARMOR);
		if( this.curState == GameType.E_EquipState.AVATAR_SHOP )
		{
			cPopAvatarShop.Make();
		}
		else if( this.curState == GameType.E_EquipState.AVATAR )
		{
			this.MakeAvatar();
		}
		else
		{
			this.Make();
		}
	}

	public void OnClickAllTap()
	{
		if( this.curTapType == GameType.E_EquipType.ALL )
			return;
		
		this.SelectedTap(GameType.E_EquipType.ALL);
		if( this.curState == GameType.E_EquipState.AVATAR_SHOP )
		{
			cPopAvatarShop.Make();
		}
		else if( this.curState == GameType.E_EquipState.AVATAR )
		{
			this.MakeAvatar();
		}
		else
		{
			this.Make();
		}
	}

	public void OnClickEquipSetPrev()
	{
		// Steps back one set and wraps from 0 to 2, then saves the index.
		this.pd.curEquipSlotIdx--;
		if (this.pd.curEquipSlotIdx < 0)
		{
			this.pd.curEquipSlotIdx = 2;
		}
		this.pd.SaveEquipSlotIdx();
		
		// InitEquip runs first so the slots and CalcStat belong to the new set before Make writes
		// the power and stat labels. The avatar states rebuild the avatar grid instead.
		this.InitEquip();
		if( this.curState == GameType.E_EquipState.AVATAR || this.curState == GameType.E_EquipState.AVATAR_SHOP )
		{
			this.MakeAvatar();
		}
		else
		{
			this.Make();
		}
		this.SetPage();
	}

	public void OnClickEquipSetNext()
	{
		this.pd.curEquipSlotIdx++;
		if (this.pd.curEquipSlotIdx > 2)
		{
			this.pd.curEquipSlotIdx = 0;
		}
		this.pd.SaveEquipSlotIdx();
		
		this.InitEquip();
		if( this.curState == GameType.E_EquipState.AVATAR || this.curState == GameType.E_EquipState.AVATAR_SHOP )
		{
			this.MakeAvatar();
		}
		else
		{
			this.Make();
		}
		this.SetPage();
	}

	/// <summary>
	/// Bubble passes that end with equipped items first, ordered by set index, and unequipped items
	/// (-1) after them.
	/// </summary>
	private void SortByEquiped()
	{
		this.pList = this.pd.equipItemList;
		for(int i = 0; i < pList.Count-1; i++)
		{
			for(int j = 0; j < pList.Count-1; j++)
			{
				// A larger set index moves back unless its neighbour is -1, so unequipped items
				// never move ahead of equipped ones.
				if( this.pList[j].EquipedIdx > this.pList[j+1].EquipedIdx )
				{
					if( this.pList[j+1].EquipedIdx == -1 )
						continue;
					
					EquipData tmpItem = this.pList[j];
					this.pList[j] = this.pList[j+1];
					this.pList[j+1]= tmpItem;
				}
				else if( this.pList[j].EquipedIdx < this.pList[j+1].EquipedIdx )
				{
					if( this.pList[j].EquipedIdx != -1 )
						continue;
					
					EquipData tmpItem = this.pList[j];
					this.pList[j] = this.pList[j+1];
					this.pList[j+1]= tmpItem;
				}
			}
		}
	}

	/// <summary>
	/// Ascending slot type. Only a strict &gt; swaps, so items of the same type keep their relative
	/// order. The Count-1 full passes cost O(n²) comparisons.
	/// </summary>
	private void SortByEquipType()
	{
		this.pList = this.pd.equipItemList;
		for(int i = 0; i < this.pList.Count-1; i++)
		{
			for(int j = 0; j < this.pList.Count-1; j++)
			{
				if( this.pList[j].Type > this.pList[j+1].Type )
				{
					EquipData tmpItem = this.pList[j];
					this.pList[j] = this.pList[j+1];
					this.pList[j+1]= tmpItem;
				}
			}
		}
	}

	/// <summary>
	/// Highest level first, with the same bubble passes as the type sort.
	/// </summary>
	private void SortByLevel()
	{
		this.pList = this.pd.equipItemList;
		for(int i = 0; i < this.pList.Count-1; i++)
		{
			for(int j = 0; j < this.pList.Count-1; j++)
			{
				if( this.pList[j].Level < this.pList[j+1].Level )
				{
					EquipData tmpItem = this.pList[j];
					this.pList[j] = this.pList[j+1];
					this.pList[j+1]= tmpItem;
				}
			}
		}
	}

	/// <summary>
	/// Descending on one stat: 0 sorts by attack, 1 by defense, and any other value by health.
	/// </summary>
	private void SortByAttr(int type)
	{
		this.pList = this.pd.equipItemList;
		for(int i = 0; i < this.pList.Count-1; i++)
		{
			for(int j = 0; j < this.pList.Count-1; j++)
			{
				if(type == 0)
				{
					if( this.pList[j].AttackPoint < this.pList[j+1].AttackPoint )
					{
						EquipData tmpItem = this.pList[j];
						this.pList[j] = this.pList[j+1];
						this.pList[j+1]= tmpItem;
					}
				}
				else if(type == 1)
				{
					if( this.pList[j].DefensePoint < this.pList[j+1].DefensePoint )
					{
						EquipData tmpItem = this.pList[j];
						this.pList[j] = this.pList[j+1];
						this.pList[j+1]= tmpItem;
					}
				}
				else
				{
					if( this.pList[j].HealthPoint < this.pList[j+1].HealthPoint )
					{
						EquipData tmpItem = this.pList[j];
						this.pList[j] = this.pList[j+1];
						this.pList[j+1]= tmpItem;
					}
				}
			}
		}
	}

	/// <summary>
	/// Highest grade first.
	/// </summary>
	private void SortByGrade()
	{
		this.pList = this.pd.equipItemList;
		for(int i = 0; i < this.pList.Count-1; i++)
		{
			for(int j = 0; j < this.pList.Count-1; j++)
			{
				if( this.pList[j].Grade < this.pList[j+1].Grade )
				{
					EquipData tmpItem = this.pList[j];
					this.pList[j] = this.pList[j+1];
					this.pList[j+1]= tmpItem;
				}
			}
		}
	}

	/// <summary>
	/// Items with a set id move ahead of "~" items. Adjacent set ids are swapped when string
	/// CompareTo returns 1, which uses culture-sensitive ordering.
	/// </summary>
	private void SortBySet()
	{
		this.pList = this.pd.equipItemList;
		for(int i = 0; i < this.pList.Count-1; i++)
		{
			for(int j = 0; j < this.pList.Count-1; j++)
			{
				// A "~" on the right is never swapped, so items without a set collect at the end.
				if( this.pList[j+1].EquipSetId == "~" )
					continue;

				if( this.pList[j].EquipSetId == "~" )
				{
					EquipData tmpItem = this.pList[j];
					this.pList[j] = this.pList[j+1];
					this.pList[j+1] = tmpItem;
					continue;
				}
				
				if( this.pList[j].EquipSetId.CompareTo(this.pList[j+1].EquipSetId) == 1 )
				{
					EquipData tmpItem = this.pList[j];
					this.pList[j] = this.pList[j+1];
					this.pList[j+1]= tmpItem;
				}
			}
		}
	}

	/// <summary>
	/// Ascending avatar type, with only strict &gt; swaps.
	/// </summary>
	private void SortAvatarByType()
	{
		this.pAvatarList = this.pd.avatarItemList;
		for(int i = 0; i < this.pAvatarList.Count-1; i++)
		{
			for(int j = 0; j < this.pAvatarList.Count-1; j++)
			{
				if( this.pAvatarList[j].Type > this.pAvatarList[j+1].Type )
				{
					AvatarData tmpItem = this.pAvatarList[j];
					this.pAvatarList[j] = this.pAvatarList[j+1];
					this.pAvatarList[j+1]= tmpItem;
				}
			}
		}
	}

	/// <summary>
	/// Any avatar with no positive option value is swapped one place back, so after the passes
	/// avatars with options come first.
	/// </summary>
	private void SortAvatarByOption()
	{
		this.pAvatarList = this.pd.avatarItemList;
		for(int i = 0; i < this.pAvatarList.Count-1; i++)
		{
			for(int j = 0; j < this.pAvatarList.Count-1; j++)
			{
				if( !IsAvatarOptioned(this.pAvatarList[j]) )
				{
					AvatarData tmpItem = this.pAvatarList[j];
					this.pAvatarList[j] = this.pAvatarList[j+1];
					this.pAvatarList[j+1]= tmpItem;
				}
			}
		}
	}

	private bool IsAvatarOptioned(AvatarData data)
	{
		for(int i = 0; i < data.OptionValue.Length; i++)
		{
			if( data.OptionValue[i] > 0 )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each click runs the sort at sortType, shows its message, advances the cycle and redraws.
	/// Disassemble and shop views ignore it. There are 2 sorts for avatars, 4 for weapon, 5 for
	/// sub, 4 for helm and armor, and 6 for ALL. On the weapon tab, clicks run attack, grade,
	/// level, set, then attack again.
	/// </summary>
	public void OnClickSort()
	{
		int sortTypeMax;
		float lineSpeed = 130f;
		float lineDelay = 1.5f;

		if(this.curState == GameType.E_EquipState.DISASSEMBLE)
			return;

		if(this.curState == GameType.E_EquipState.AVATAR_SHOP)
			return;

		// Avatar sorts reorder the whole avatar list, then redraw the avatar grid and return
		// before the equipment sorts.
		if(this.curState == GameType.E_EquipState.AVATAR)
		{
			sortTypeMax = 2;
			if( sortType == 0 )
			{
				SortAvatarByType();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_TYPE"), lineDelay, lineSpeed);
			}
			else if(sortType == 1)
			{
				SortAvatarByOption();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_OPTION"), lineDelay, lineSpeed);
			}

			sortType = ++sortType % sortTypeMax;
			this.MakeAvatar();
			return;
		}

		// Whichever tab is active, the equipment sorts reorder the whole list. The tab only
		// decides which sorts are in the cycle.
		if(this.curTapType == GameType.E_EquipType.WEAPON)
		{
			sortTypeMax = 4;
			if( sortType == 0 )
			{
				SortByAttr(0);
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_ATT"), lineDelay, lineSpeed);
			}
			else if(sortType == 1)
			{
				SortByGrade();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_GRADE"), lineDelay, lineSpeed);
			}
			else if(sortType == 2)
			{
				SortByLevel();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_LEVEL"), lineDelay, lineSpeed);
			}
			else if(sortType == 3)
			{
				SortBySet();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_SET"), lineDelay, lineSpeed);
			}
		}
		else if(this.curTapType == GameType.E_EquipType.SUB)
		{
			sortTypeMax = 5;
			if( sortType == 0 )
			{
				SortByAttr(0);
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_ATT"), lineDelay, lineSpeed);
			}
			else if(sortType == 1)
			{
				SortByAttr(1);
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_DEF"), lineDelay, lineSpeed);
			}
			else if(sortType == 2)
			{
				SortByGrade();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_GRADE"), lineDelay, lineSpeed);
			}
			else if(sortType == 3)
			{
				SortByLevel();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_LEVEL"), lineDelay, lineSpeed);
			}
			else if(sortType == 4)
			{
				SortBySet();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_SET"), lineDelay, lineSpeed);
			}
		}
		else if(this.curTapType == GameType.E_EquipType.HELM 
		        || this.curTapType == GameType.E_EquipType.ARMOR)
		{
			sortTypeMax = 4;
			if( sortType == 0 )
			{
				SortByAttr(1);
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_DEF"), lineDelay, lineSpeed);
			}
			else if(sortType == 1)
			{
				SortByGrade();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_GRADE"), lineDelay, lineSpeed);
			}
			else if(sortType == 2)
			{
				SortByLevel();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_LEVEL"), lineDelay, lineSpeed);
			}
			else if(sortType == 3)
			{
				SortBySet();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_SET"), lineDelay, lineSpeed);
			}
		}
		else
		{
			sortTypeMax = 6;
			if( sortType == 0 )
			{
				SortByAttr(0);
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_ATT"), lineDelay, lineSpeed);
			}
			else if(sortType == 1)
			{
				SortByAttr(1);
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_DEF"), lineDelay, lineSpeed);
			}
			else if(sortType == 2)
			{
				SortByGrade();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_GRADE"), lineDelay, lineSpeed);
			}
			else if(sortType == 3)
			{
				SortByLevel();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_LEVEL"), lineDelay, lineSpeed);
			}
			else if(sortType == 4)
			{
				SortByEquipType();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_TYPE"), lineDelay, lineSpeed);
			}
			else if(sortType == 5)
			{
				SortBySet();
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_SORTED_SET"), lineDelay, lineSpeed);
			}
		}

		// The modulo keeps sortType within the current cycle. A value left over from a longer
		// cycle, such as 5 from the ALL tab, runs no sort here and is then wrapped.
		this.sortType = ++this.sortType % sortTypeMax;
		this.Make();
	}

	/// <summary>
	/// SetData runs before the popup is activated, so it opens with this item's data.
	/// </summary>
	public void OpenEquipInfo(EquipData data)
	{
		this.cPopEquipInfo.SetData(data);
		this.cPopEquipInfo.gameObject.SetActive(true);
	}

	public void OpenAvatarInfo(AvatarData data)
	{
		this.cPopAvatarInfo.SetData(data);
		this.cPopAvatarInfo.gameObject.SetActive(true);
	}

	/// <summary>
	/// Clears both the data flag and the cell highlight, so the next Make does not reselect the
	/// item.
	/// </summary>
	public void DeSelectItem()
	{
		if(this.cSelectedItem != null)
		{
			this.cSelectedItem.equipData.IsSelected = false;
			this.cSelectedItem.Selected(false);
		}
	}

	public void DeSelectAvatarItem()
	{
		if(this.curAvatarItem != null)
		{
			this.curAvatarItem.avatarData.IsSelected = false;
			this.curAvatarItem.Selected(false);
		}
	}

	/// <summary>
	/// Switches to the avatar view: avatar stats and grid on, page tabs, equipment grid and shop
	/// off, then fills the avatar grid.
	/// </summary>
	public void OnClickAvatar()
	{
		this.curState = GameType.E_EquipState.AVATAR;
		this.statNormal.SetActive(false);
		this.statAvatar.SetActive(true);
		this.tapInven.SetActive(false);
		this.equipScroll.SetActive(false);
		this.avatarScroll.SetActive(true);
		this.cPopAvatarShop.gameObject.SetActive(false);
		this.MakeAvatar();
	}
	
	/// <summary>
	/// Returns to the main view from the avatar or shop view and rebuilds the equipment grid.
	/// </summary>
	public void OnClickAvatarClose()
	{
		this.curState = GameType.E_EquipState.MAIN;
		this.statNormal.SetActive(true);
		this.statAvatar.SetActive(false);
		this.tapInven.SetActive(true);
		this.equipScroll.SetActive(true);
		this.avatarScroll.SetActive(false);
		this.cPopAvatarShop.gameObject.SetActive(false);
		this.avatarShopEff.SetActive(false);
		this.Make();
	}
	
	/// <summary>
	/// Toggles the shop. Leaving it returns to the avatar view and grid. Entering it resets the tab
	/// to ALL, hides the avatar grid and builds the shop list.
	/// </summary>
	public void OnClickAvatarShop()
	{
		if( curState == GameType.E_EquipState.AVATAR_SHOP )
		{
			this.curState = GameType.E_EquipState.AVATAR;
			this.statNormal.SetActive(false);
			this.statAvatar.SetActive(true);
			this.avatarShopEff.SetActive(false);
			this.cPopAvatarShop.gameObject.SetActive(false);

			this.avatarScroll.SetActive(true);
			this.MakeAvatar();
		}
		else
		{
			this.curState = GameType.E_EquipState.AVATAR_SHOP;
			this.SelectedTap(GameType.E_EquipType.ALL);
			this.avatarShopEff.SetActive(true);
			this.avatarScroll.SetActive(false);
			this.cPopAvatarShop.gameObject.SetActive(true);
			cPopAvatarShop.Make();
		}
	}

	/// <summary>
	/// With SaleType 0, AvatarId is a '/'-separated bundle, and owning any one avatar in it counts.
	/// Example: "a/b" with b owned returns true. Other sale types compare the whole id.
	/// </summary>
	public bool IsOwnAvatarProduct(AvatarShopDB db)
	{
		if( db.SaleType == 0 )
		{
			string[] tmpAvatarIds = db.AvatarId.Split('/');
			for(int i = 0; i < tmpAvatarIds.Length; i++)
			{
				if( CheckOwnAvatar(tmpAvatarIds[i]) )
				{
					return true;
				}
			}
		}
		else
		{
			if( CheckOwnAvatar(db.AvatarId) )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Linear search of pd.avatarItemList by id, true on the first match.
	/// </summary>
	private bool CheckOwnAvatar(string avatarId)
	{
		for(int i = 0; i < this.pd.avatarItemList.Count; i++)
		{
			if( this.pd.avatarItemList[i].AvatarId == avatarId )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The shop row comes from the clicked object's name, so "Slot_3" gives row 3. A name that is
	/// not "Slot_" followed by a number makes int.Parse throw. The handler only checks that the
	/// player can afford the row; charging happens in OnResultBuyAvatar after the confirm popup.
	/// </summary>
	public void OnClickAvatarBuy(GameObject go)
	{
		string slotIndex = go.name.Replace("Slot_", string.Empty);
		int slotIdx = int.Parse(slotIndex);
		this.curAvatarBuySlotIdx = slotIdx;
		AvatarShopDB db = this.gd.avatarShopDBList[slotIdx];
		if( db == null )
			return;

		// Each cost type is checked against its own balance. Any cost type not listed here is
		// checked against pd.key.
		if( db.CostType == "awStone" )
		{
			if( pd.awStone < db.Cost )
			{
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_LACK_AWSTONE"), 1.0f, 0);
				return;
			}
		}
		else if( db.CostType == "stone" )
		{
			if( pd.stone < db.Cost )
			{
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_LACK_STONE"), 1.0f, 0);
				return;
			}
		}
		else if( db.CostType == "gold" )
		{
			if( pd.gold < db.Cost )
			{
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_LACK_GOLD"), 1.0f, 0);
				return;
			}
		}
		else if( db.CostType == "soul" )
		{
			if( pd.soul < db.Cost )
			{
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_LACK_SOUL"), 1.0f, 0);
				return;
			}
		}
		else
		{
			if( pd.key < db.Cost )
			{
				this.main.cLineMsg.SetMsg(this.gd.GetTxt("TXT_LACK_KEY"), 1.0f, 0);
				return;
			}
		}

		this.cPopBuyAvatar.SetData(db);
		this.cPopBuyAvatar.gameObject.SetActive(true);
	}

	/// <summary>
	/// Grants each positive bonus currency, then adds every avatar in the row (each id of a
	/// SaleType 0 bundle) and saves the avatar list.
	/// </summary>
	private void AddAvatarInShop(AvatarShopDB db)
	{
		if( db.BonusStone > 0 )
		{
			this.pd.AddStone(db.BonusStone);
		}
		if( db.BonusGold > 0 )
		{
			this.pd.AddGold(db.BonusGold);
		}
		if( db.BonusSoul > 0 )
		{
			this.pd.AddSoul(db.BonusSoul);
		}
		if( db.BonusAwStone > 0 )
		{
			this.pd.AddAwStone(db.BonusAwStone);
		}

		string avatarId = db.AvatarId;
		if( db.SaleType == 0 )
		{
			string[] tmpAvatarIds = avatarId.Split('/');
			for(int i = 0; i < tmpAvatarIds.Length; i++)
			{
				AvatarData item = this.gd.MakeAvatarData(tmpAvatarIds[i], true);
				this.pd.AddAvatarItem(item);
			}
		}
		else
		{
			AvatarData item = this.gd.MakeAvatarData(avatarId, true);
			this.pd.AddAvatarItem(item);
		}
		this.pd.SaveAvatarItem();
	}

	private void RefreshUIAboutAvatar(string avatarName)
	{
		this.cPopAvatarShop.Make();
		this.main.cLineMsg.SetMsg(avatarName + this.gd.GetTxt("TXT_BUY_TO"), 1, 0);
		this.main.SetTopData();
	}

	/// <summary>
	/// Grants a shop row by index without charging its cost, unlike OnResultBuyAvatar. A missing
	/// row is logged and ignored.
	/// </summary>
	public void PurchasedAvatar(int idx)
	{
		AvatarShopDB db = this.gd.avatarShopDBList[idx];
		if( db == null )
		{
			PLogger.Log("PurchasedAvatar: no data of avatarShopDB");
			return;
		}

		this.AddAvatarInShop(db);

		this.RefreshUIAboutAvatar(db.Name);
	}

	/// <summary>
	/// Charges the remembered row by its cost type, grants it, and refreshes the shop, the message
	/// and the top bar.
	/// </summary>
	public void OnResultBuyAvatar()
	{
		AvatarShopDB db = this.gd.avatarShopDBList[this.curAvatarBuySlotIdx];
		if( db == null )
		{
			PLogger.Log("OnResultBuyAvatar: no data of avatarShopDB");
			return;
		}
		this.pd.AddMoney(db.CostType, -db.Cost);

		this.AddAvatarInShop(db);

		this.RefreshUIAboutAvatar(db.Name);
	}

	/// <summary>
	/// For each of the four types in the current set, an equipped avatar's textures take priority.
	/// Otherwise the costume effect is removed and the item's costume is applied, or the base look
	/// when the slot is empty.
	/// </summary>
	public void ResetCostume()
	{
		for(int cType = 0; cType < 4; cType++)
		{
			AvatarData avatarItem = pd.equipedAvatarSlot[this.pd.curEquipSlotIdx, cType];
			if( avatarItem != null )
			{
				this.SetCostumeAvatar(avatarItem.AvatarId, avatarItem.Type);
			}
			else
			{
				this.main.cHeroPlay.RemoveCostumeEffect((GameType.E_EquipType)cType);
				EquipData item = pd.equipedSlot[this.pd.curEquipSlotIdx, cType];
				if( item != null )
				{
					this.SetCostume(item.EquipId, (GameType.E_EquipType)cType, false);
				}
				else
				{
					this.SetCostume(null, (GameType.E_EquipType)cType, false);
				}
			}
		}
	}

	/// <summary>
	/// An item is at max level when its level is at least gd.globalDBList[39] truncated to an int.
	/// </summary>
	public bool IsMaxLevel(EquipData data)
	{
		if(data.Level >= (int)this.gd.globalDBList[39])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The value of the first option with index 22, truncated to an int, is how many children of
	/// t_parent are shown, counted from the front. A value of 2 shows children 0 and 1. Without
	/// that option, all are hidden.
	/// </summary>
	public void SetRune(Transform t_parent, EquipData data)
	{
		int runeIdx = -1;
		for(int i = 0; i < data.OptionIdx.Length; i++)
		{
			if(data.OptionIdx[i] == 22)
			{
				runeIdx = i;
				break;
			}
		}

		int slotCount = 0;
		if( runeIdx >= 0 )
		{
			slotCount = (int)data.OptionValue[runeIdx];
		}

		for(int i = 0; i < t_parent.childCount; i++)
		{
			Transform child = t_parent.GetChild(i);
			if( i < slotCount )
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}
}
