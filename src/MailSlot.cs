/*
 * Fills one mail row from a MailBox and claims it. The itemType string picks both the amount
 * format and the icon: values starting "equip" or "friend" show a level, "avatar" an avatar icon,
 * "box" a box sprite, and anything else a currency icon. Typed values carry an id after a colon.
 * Claiming checks inventory room for equip, friend and box mail, then shows the connecting cover
 * and sends the mail number through ClientManager.
 */
using UnityEngine;

public class MailSlot : MonoBehaviour {

	public UILabel txt_title;
	public UILabel txt_content;
	public UILabel txt_date;
	public UILabel txt_amount;

	public UISprite spr_equip;
	public UISprite spr_equip_grade;
	public UISprite spr_friend;
	public UISprite spr_avatar;
	public UISprite spr_avatar_grade;
	public UISprite spr_box;
	public UISprite spr_money;

	private PopMail cParent;
	private MailBox mailBox;
	private PersistData pd = PersistData.GetInstance();
	private GameData gd = GameData.GetInstance();

	public void SetData(PopMail p, MailBox box) {
		cParent = p;
		mailBox = box;

		// Fonts are set before the text so the labels use the current language's font.
		LangMgr.Instance.SetUILabelFont (txt_title);
		LangMgr.Instance.SetUILabelFont (txt_content);
		LangMgr.Instance.SetUILabelFont (txt_date);

		txt_title.text = box.title;
		txt_content.text = box.content;
		// "INFINITY" stands for a mail with no end date; any other value goes through
		// DateTime.Parse, which throws on text it cannot read.
		if (box.date == "INFINITY") {
			txt_date.text = gd.GetTxt ("TXT_UNLIMIT");
		} else {
			string strDate = string.Format ("{0:yyyy-MM-dd tt HH:mm}", System.DateTime.Parse (box.date));
			txt_date.text = strDate;
		}
		SetAmount (box.itemType, box.amount);
		SetIcon ();
	}

	/// <summary>
	/// Example: an "equip" item with amount 5 shows "LV.5"; another type with 12000 shows 12000
	/// with group separators, and amount 0 shows nothing. Avatar mail is not a level type and shows
	/// a plain number.
	/// </summary>
	private void SetAmount(string itemType, int amount) {
		if (IsLevelType (itemType)) {
			txt_amount.text = string.Format ("LV.{0}", amount);
		} else {
			if (amount == 0) {
				txt_amount.text = string.Empty;
				return;
			}
			txt_amount.text = string.Format ("{0:n0}", amount);
		}
	}

	private bool IsLevelType(string itemType) {
		if (itemType.StartsWith ("equip") || itemType.StartsWith ("friend")) {
			return true;
		}
		return false;
	}

	private void HideAllIcon() {
		spr_equip.gameObject.SetActive (false);
		spr_friend.gameObject.SetActive (false);
		spr_avatar.gameObject.SetActive (false);
		spr_box.gameObject.SetActive (false);
		spr_money.gameObject.SetActive (false);
	}

	/// <summary>
	/// Every icon is hidden first so only the matching one stays on. Typed values must contain a
	/// colon, since tokens[1] is read as the id.
	/// </summary>
	private void SetIcon() {
		HideAllIcon ();

		string[] tokens;
		string itemType = mailBox.itemType;

		if (itemType.StartsWith ("equip")) {
			spr_equip.gameObject.SetActive (true);
			tokens = itemType.Split (':');
			EquipDB db = gd.GetEquipDB (tokens [1], gd.GetEquipType(tokens [1]));
			spr_equip.spriteName = db.IconId;
			gd.SetIconGrade (spr_equip_grade, db.Grade);
		} else if (itemType.StartsWith ("friend")) {
			spr_friend.gameObject.SetActive (true);
			tokens = itemType.Split (':');
			spr_friend.spriteName = tokens [1];
		} else if (itemType.StartsWith ("avatar")) {
			spr_avatar.gameObject.SetActive (true);
			tokens = itemType.Split (':');
			AvatarDB db = gd.GetAvatarDB (tokens [1], gd.GetEquipType(tokens [1]));
			spr_avatar.spriteName = db.IconId;
			gd.SetIconGrade (spr_avatar_grade, db.Grade);
		} else if (itemType.StartsWith ("box")) {
			tokens = itemType.Split (':');
			SetUIBoxActive (tokens [1]);
		} else {
			spr_money.gameObject.SetActive (true);
			spr_money.spriteName = gd.GetSpriteNameCostIcon109 (itemType);
		}
	}

	private void SetUIBoxActive(string rid) {
		spr_box.gameObject.SetActive (true);
		spr_box.spriteName = gd.GetSpriteNameOfBox( rid );
	}

	public void OnClickGet() {
		string itemType = mailBox.itemType;
		if (itemType.StartsWith ("equip")) {
			// Equip and friend mail need one free place; box mail needs room for its whole amount,
			// e.g. 48 held, amount 3 and capacity 50 is refused.
			if ( pd.equipItemList.Count + 1 > pd.openEquipInvenNum ) {
				cParent.main.cLineMsg.SetMsg (gd.GetTxt ("TXT_LACK_EQUIP_INVEN"), 1.0f);
				return;
			}
		} else if (itemType.StartsWith ("friend")) {
			if ( pd.friendItemList.Count + 1 > pd.openFriendInvenNum ) {
				cParent.main.cLineMsg.SetMsg (gd.GetTxt ("TXT_LACK_FRIEND_INVEN"), 1.0f);
				return;
			}
		} else if (itemType.StartsWith ("box")) {
			if (pd.obtainedBoxList.Count + mailBox.amount > pd.openBoxInvenNum) {
				cParent.main.cLineMsg.SetMsg (gd.GetTxt ("TXT_LACK_BOX_INVEN"), 1.0f);
				return;
			}
		}

		// Nothing is granted here; the request carries the player's ids and only the mail number.
		cParent.main.obj_connecting.SetActive (true);
		ClientManager.Instance.SendOpenMailBox(pd.googleId, pd.heroName, mailBox.number);
	}
}
