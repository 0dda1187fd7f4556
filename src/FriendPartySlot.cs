/*
 * Shows one slot of a friend party and handles placing a unit into it or taking one out. The
 * shared table pd.friendPartySlot is indexed by [party index, slot index], with
 * pd.curFriendSlotIdx choosing the party and curIdx the slot. A slot whose unlockLevel is above
 * the hero level shows only its lock and ignores taps. Callers set unlockLevel and friendData
 * before SetSlot; after a unit is placed or removed through a tap, the parent rebuilds its views
 * with Make.
 */
using UnityEngine;

public class FriendPartySlot : MonoBehaviour {

	public PopFriend cParent;
	public GameObject obj_lock;
	public UILabel txt_unlock_level;
	public UISprite spr_icon;
	public UISprite spr_icon_grade;
	public UILabel txt_level;
	public Transform t_rank;

	public GameObject btnSelect;
	public GameObject btnUnParty;

	protected FriendDB friendDB;

	private PersistData pd = PersistData.GetInstance ();
	private GameData gd = GameData.GetInstance ();

	public int cost { get; set; }

	public int curIdx { get; set; }

	public FriendData friendData { get; set; }

	public int unlockLevel { get; set; }

	public FriendItem cFriendItem { get; set; }

	/// <summary>
	/// A locked slot returns before touching icon or buttons, so they keep their previous state. An
	/// empty open slot shows btnSelect only while the parent is choosing a party member.
	/// </summary>
	public void SetSlot( int idx ) {
		curIdx = idx;

		if ( IsLock() ) {
			txt_unlock_level.text = "LV "+unlockLevel;
			obj_lock.SetActive( true );
			return;
		}

		obj_lock.SetActive( false );

		spr_icon_grade.gameObject.SetActive( false );

		if ( friendData != null ) {
			friendDB = gd.GetUnitFriendDB( friendData.UnitId );
			spr_icon.spriteName = friendData.UnitId;
			spr_icon.gameObject.SetActive( true );
			gd.SetIconGrade ( spr_icon_grade, friendDB.Grade );
			txt_level.text = "+"+friendData.Level;
			txt_level.gameObject.SetActive( true );
			cParent.SetRank( t_rank, friendData.Rank );
		} else {
			spr_icon.gameObject.SetActive( false );
			t_rank.gameObject.SetActive( false );
			txt_level.gameObject.SetActive( false );
			btnSelect.SetActive( false );
			btnUnParty.SetActive( false );
			if ( cParent.isSelectParty ) {
				btnSelect.SetActive( true );
			}
		}
	}

	/// <summary>
	/// Example: hero level 9 with unlockLevel 10 gives true; from level 10 on the slot is open.
	/// </summary>
	private bool IsLock() {
		if ((int)pd.heroData.Level < unlockLevel) {
			return true;
		}

		return false;
	}

	public void SetLevel() {
		txt_level.text = "+"+friendData.Level;
	}

	public void SelectParty( bool bOn ) {
		if ( bOn ) {
			if ( friendData == null ) {
				btnSelect.SetActive( true );
				btnUnParty.SetActive( false );
			} else {
				btnSelect.SetActive( false );
				btnUnParty.SetActive( true );
			}
		} else {
			btnSelect.SetActive( false );
			btnUnParty.SetActive( false );
		}
	}

	/// <summary>
	/// The icons are hidden only when the unit belongs to the party shown now, but the table entry
	/// and the unit's EquipedIdx and SlotIdx are cleared in every case. The table entry must be
	/// cleared before the indices are reset to -1, since it is found through them.
	/// </summary>
	public void UnParty() {
		if (friendData != null) {
			if (friendData.EquipedIdx == pd.curFriendSlotIdx) {
				spr_icon.gameObject.SetActive( false );
				t_rank.gameObject.SetActive( false );
				txt_level.gameObject.SetActive( false );
				spr_icon_grade.gameObject.SetActive( false );
				if ( cParent.isSelectParty ) {
					btnSelect.SetActive( true );
				} else {
					btnSelect.SetActive( false );
				}
				btnUnParty.SetActive( false );
			}

			pd.friendPartySlot [friendData.EquipedIdx, friendData.SlotIdx] = null;
			friendData.EquipedIdx = -1;
			friendData.SlotIdx = -1;
			friendData = null;
		}
	}

	/// <summary>
	/// Takes the parent's selected list item; a unit already in any party (EquipedIdx not -1) is
	/// dropped and nothing changes. Otherwise the unit is written into the table at the current
	/// party and this slot, saved, redrawn, and the parent's selection is cleared.
	/// </summary>
	private void SetParty() {
		if ( cParent.cSelectedItem != null ) {
			friendData = cParent.cSelectedItem.friendData;
			if ( friendData.EquipedIdx != -1 ) {
				friendData = null;
				return;
			}

			cParent.main.tutorSystem.ClickEvent();

			// 튜토리얼
			cParent.main.tutorSystem.CheckEvent ("tutor_friend_party_ok", true);

			// Both indices are stored on the unit so UnParty can later find and clear its table
			// entry.
			friendData.EquipedIdx = pd.curFriendSlotIdx;
			friendData.SlotIdx = curIdx;
			pd.friendPartySlot[pd.curFriendSlotIdx, curIdx] = friendData;
			pd.SaveFriendItem();

			SetSlot(curIdx);

			btnSelect.SetActive( false );
			btnUnParty.SetActive( true );

			cParent.SetSelectedItem( null );
		}
	}

	public void OnClickUnParty() {
		if ( IsLock() ) {
			return;
		}

		cParent.selectPartySlotIdx = curIdx;
		UnParty();
		cParent.Make ();
	}

	public void OnClick() {
		if ( IsLock() ) {
			return;
		}

		// A filled slot in select mode shows btnUnParty, so this return keeps a tap from placing
		// another unit over it.
		if ( btnUnParty.activeSelf ) {
			return;
		}

		cParent.selectPartySlotIdx = curIdx;
		if (cParent.isSelectParty) {

			SetParty();
			cParent.Make ();
		} else {

			if ( friendData != null ) {
				if ( cParent.cSelectedItem != null ) {
					cParent.SetSelectedItem( null );
				}

				// The list cell is selected again only when curTap equals the unit's grade minus
				// one, e.g. grade 3 on curTap 2, or when curTap is 4.
				if ( cParent.curTap == friendData.Grade-1 || cParent.curTap == 4) {
					if (cFriendItem != null) {
						cParent.SetSelectedItem( cFriendItem );
						cFriendItem.Selected (true);
					}
				}
				cParent.OpenFriendInfo(friendData);
			}
		}
	}
}
