/*
 * Draws one friend unit cell in the list owned by the PopFriend parent and turns taps on it into
 * list actions. SetData first clears the lock and new markers, then either fills icon, grade,
 * level, rank, equip label and lock from the FriendData or hides every part for an empty cell. In
 * the parent's SELL state a tap unmarks a unit already marked for sale, or refuses a unit that is
 * equipped or locked. Otherwise a tap makes this cell the parent's selected item and, unless a
 * party slot is being chosen, opens the unit's info.
 */
using UnityEngine;

public class FriendItem : MonoBehaviour {

	public PopFriend cParent;
	public UISprite spr_icon;
	public UISprite spr_icon_grade;
	public UILabel txt_equip;
	public UILabel txt_level;
	public UISprite spr_lock;
	public Transform t_rank;
	public UISprite spr_sel;
	public UISprite spr_check;
	public GameObject noti;

	protected FriendDB friendDB;
	private PersistData pd = PersistData.GetInstance ();
	private GameData gd = GameData.GetInstance ();

	public FriendData friendData { get; set; }

	public int cost { get; set; }

	public int curIdx { get; set; }

	/// <summary>
	/// idx is kept as curIdx and cost is reset to zero on every call; null data gives an empty
	/// cell.
	/// </summary>
	public void SetData( FriendData data, int idx ) {
		friendData = data;
		curIdx = idx;
		cost = 0;

		spr_icon_grade.gameObject.SetActive( false );
		noti.SetActive (false);
		spr_lock.gameObject.SetActive (false);
		if ( data != null) {
			friendDB = gd.GetUnitFriendDB( data.UnitId );
			spr_icon.spriteName = data.UnitId;
			spr_icon.gameObject.SetActive( true );
			gd.SetIconGrade (spr_icon_grade, friendDB.Grade );
			SetLevel();
			txt_level.gameObject.SetActive( true );
			cParent.SetRank( t_rank, friendData.Rank );
			SetLock();
			// EquipedIdx of -1 means the unit sits in no party; an equipped unit shows the equip
			// label and never the lock sprite, even when it is locked.
			if (data.EquipedIdx != -1) {
				txt_equip.gameObject.SetActive (true);
			} else {
				txt_equip.gameObject.SetActive (false);
				if (data.IsLock) {
					spr_lock.gameObject.SetActive (true);
				}
			}
			// The highlight is cleared first because cells are refilled; only the cell the parent
			// holds as cSelectedItem gets it back.
			Selected (false);
			if (cParent.cSelectedItem == this) {
				Selected (true);
			}
			// Selected2 runs last and shares spr_sel with Selected, so a unit marked for sale
			// keeps the highlight even when it is not the parent's selected item.
			Selected2 (data.IsSelected2);

			if (cParent.CheckNewFriend (data)) {
				noti.SetActive (true);
			}
		} else {

			t_rank.gameObject.SetActive( false );
			spr_lock.gameObject.SetActive( false );
			spr_icon.gameObject.SetActive( false );
			txt_level.gameObject.SetActive( false );
			txt_equip.gameObject.SetActive( false );
			Selected (false);
			Selected2 (false);
		}
	}

	/// <summary>
	/// Same rule as in SetData: the lock sprite shows only for a locked unit whose EquipedIdx is
	/// -1. friendData must be set before calling.
	/// </summary>
	public void SetLock() {
		if (friendData.IsLock) {
			
			if (friendData.EquipedIdx != -1) {
				spr_lock.gameObject.SetActive (false);
			} else {
				spr_lock.gameObject.SetActive (true);
			}

		} else {
			spr_lock.gameObject.SetActive( false );
		}
	}

	public void SetLevel() {
		txt_level.text = "+"+friendData.Level;
	}

	private void OnClick() {
		if ( cParent.snd_slot != null ) {
			NGUITools.PlaySound( cParent.snd_slot, pd.sfxVolume );
		}

		// Unmarking returns early so the same tap does not also select the cell and open its info.
		if (cParent.curState == GameType.E_FriendState.SELL && friendData!=null) {
			if (friendData.IsSelected2) {
				cParent.cPopFriendSell.RemoveItem (this);
				friendData.IsSelected2 = false;
				Selected2 (friendData.IsSelected2);
				return;
			} else {
				if (friendData.EquipedIdx != -1 || friendData.IsLock) {
					cParent.main.cLineMsg.SetMsg (gd.GetTxt ("TXT_DONT_DISSAMBLE"), 1.0f);
					return;
				}
			}
		}

		if (friendData != null) {
			cParent.SetSelectedItem (this);
			Selected (true);
			if ( !cParent.isSelectParty ) {
				cParent.OpenFriendInfo (friendData);
				// The tutorial step is fed only while "tutor_friend_party_ok" is not yet in the
				// cleared speech list.
				if ( !pd.speechClearList.ContainsKey("tutor_friend_party_ok") ) {
					cParent.main.tutorSystem.ClickEvent();
					cParent.main.tutorSystem.CheckEvent("tutor_friend_info", false);
				}
			}
		}
	}

	public void Selected( bool bSel ) {
		if (spr_sel != null) {
			spr_sel.gameObject.SetActive (bSel);
		}
	}

	public void Selected2( bool bSel ) {
		spr_sel.gameObject.SetActive (bSel);
		spr_check.gameObject.SetActive (bSel);
	}
}
