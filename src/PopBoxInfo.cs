/*
 * Read-only popup describing one EquipData. Open fills it before activating it, and gd.isSinglePop
 * stays true while it is shown. Stat, random option, rune, limit, set option and skill parts are
 * filled by the equip popup reached through main.cPopEquip.
 */
using UnityEngine;

public class PopBoxInfo : PopSubBase {

	public MainScene main;
	public UISprite spr_icon;
	public UISprite spr_grade;
	public Transform trf_grade;
	public Transform trf_trans;
	public Transform t_rune;
	public UILabel txt_name;
	public UILabel txt_set;
	public UILabel txt_level;
	public UILabel txt_pairType;
	public Transform stat;
	public Transform randAttr;
	public Transform setAttr;
	public Transform skill;
	public UIGrid setOptionGrid;
	public UIGrid randOptionGrid;

	private EquipData equipData;
	private GameData gd = GameData.GetInstance ();

	public void Open( EquipData data ) {
		SetData (data);
		this.gameObject.SetActive (true);
	}

	/// <summary>
	/// Because Open fills before activating, the grids are laid out again here with their rows
	/// already in place.
	/// </summary>
	private void OnEnable() {
		gd.isSinglePop = true;

		setOptionGrid.Reposition ();
		randOptionGrid.Reposition ();
	}

	private void OnDisable() {
		gd.isSinglePop = false;
	}

	private void SetData( EquipData data ) {

		equipData = data;
		EquipDB db = gd.GetEquipDB (data.EquipId, data.Type);

		spr_icon.spriteName = db.IconId;
		gd.SetUIIconGrade (spr_grade, db);
		gd.HideUIGrade(trf_grade);
		gd.SetUIGrade( trf_grade, equipData );
		main.cPopEquip.SetLimit( trf_trans, equipData );

		gd.SetLabelLanguage (txt_name, db.Name, false);
		txt_name.color = gd.ColorForName (gd.GetGrade(db));
		gd.SetPairType(txt_pairType, data.PairType);

		// "~" marks no equipment set; the set label follows the data's set id while the set block
		// below follows the table entry's.
		txt_set.gameObject.SetActive (data.EquipSetId != "~");
		SetLevel ();

		main.cPopEquip.SetStatData( stat, equipData );
		main.cPopEquip.SetRandOptionData( randAttr, equipData );
		randOptionGrid.Reposition ();
		main.cPopEquip.SetRune( t_rune, equipData );

		if (db.EquipSetId == "~") {
			setAttr.transform.parent.gameObject.SetActive (false);
		} else {
			setAttr.transform.parent.gameObject.SetActive (true);
			main.cPopEquip.SetSetOptionData (setAttr, equipData);
			setOptionGrid.Reposition ();
		}

		main.cPopEquip.SetSkillData (skill, equipData);
	}

	/// <summary>
	/// A level of 0 or below hides the label's parent entirely.
	/// </summary>
	public void SetLevel() {
		if ( equipData.Level > 0 ) {
			txt_level.text = equipData.Level.ToString();
			txt_level.transform.parent.gameObject.SetActive (true);
		} else {
			txt_level.transform.parent.gameObject.SetActive (false);
		}
	}

	public void OnClickOk() {
		Close ();
	}
}
