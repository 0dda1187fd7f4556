/*
 * One recruit card in the pub popup. SetData destroys any unit model left from earlier data, then
 * either hides the info block for null or fills name, type, rank, grade, stats, a freshly loaded
 * unit model and the recruit cost. Rank indexes the per-rank arrays of both the friend and pub
 * tables, so it must stay inside their bounds.
 */
using UnityEngine;

public class PubItem : MonoBehaviour {

	public PopPub cParent;
	public GameObject unitInfo;
	public GameObject[] statType;
	public Transform t_rank;
	public UILabel txt_type;
	public UILabel txt_name;
	public UILabel txt_grade;
	public UILabel txt_att;
	public UILabel txt_heal;
	public UILabel txt_def;
	public UILabel txt_hp;
	public GameObject unit_eff;
	public UILabel txt_cost;
	public UISprite spr_cost_icon;
	public Transform t_unit;

	private GameData gd = GameData.GetInstance();
	private GameObject unit;

	public FriendData unitData { get; set; }

	private void OnDestroy() {
		ResetUnit ();
	}

	public void SetData( FriendData data ) {
		ResetUnit ();

		unitData = data;

		HideRank();

		if (unitData == null) {
			unitInfo.SetActive (false);
		} else {
			unitInfo.SetActive (true);
			FriendDB friendDB = gd.GetUnitFriendDB (unitData.UnitId);
			gd.SetLabelLanguage (txt_name, friendDB.Name, false);
			gd.SetNameColorGrade (txt_name, unitData.Grade);
			gd.SetLabelLanguage (txt_type, friendDB.TypeDesc, false);
			SetStatType (friendDB.Type);
			SetRank ();
			SetGrade ();
			SetStat (friendDB.Type);
			SetUnit ();
			SetCost ();
		}
	}

	private void HideRank() {
		for ( int i=0 ; i<t_rank.childCount ; i++ ) {
			t_rank.GetChild (i).gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Rank children are zero-based: rank 2 lights child 1, and rank 0 lights none.
	/// </summary>
	private void SetRank() {
		if ( unitData.Rank > 0 ) {
			t_rank.GetChild (unitData.Rank - 1).gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// type indexes statType directly and also decides in SetStat whether the attack value goes to
	/// txt_att (0) or txt_heal (any other).
	/// </summary>
	private void SetStatType(int type) {
		for (int i = 0; i < statType.Length; i++) {
			statType [i].SetActive (false);
		}
		statType[type].SetActive (true);
	}

	private void SetStat(int type) {
		FriendDB friendDB = gd.GetUnitFriendDB (unitData.UnitId);

		if (type == 0) {
			// Both branches use AttackPoint; the second value is the extra that gd computes from
			// the table's entry for the unit's rank.
			txt_att.text = GetUIStatus (friendDB.AttackPoint, gd.GetRankAddedStatus (friendDB.AttackPoint, friendDB.Rank [unitData.Rank]));
		} else {
			txt_heal.text = GetUIStatus (friendDB.AttackPoint, gd.GetRankAddedStatus (friendDB.AttackPoint, friendDB.Rank [unitData.Rank]));
		}

		txt_def.text = GetUIStatus (friendDB.DefensePoint, gd.GetRankAddedStatus (friendDB.DefensePoint, friendDB.Rank [unitData.Rank]));
		txt_hp.text = GetUIStatus (friendDB.HealthPoint, gd.GetRankAddedStatus (friendDB.HealthPoint, friendDB.Rank [unitData.Rank] ));
	}

	/// <summary>
	/// Example: original 120 and adding 15 give "120[52FF70FF]+15[-]", an NGUI color tag around the
	/// bonus; adding 0 or less shows only "120".
	/// </summary>
	private string GetUIStatus(int original, int adding) {
		if (adding > 0) {
			return string.Format ("{0}[52FF70FF]+{1}[-]", original, adding);
		}
		return string.Format ("{0}", original);
	}

	/// <summary>
	/// Grades 1 to 3 map to fixed names; every other value, including 0, shows ANCIENT and turns
	/// the effect on.
	/// </summary>
	private void SetGrade() {
		unit_eff.SetActive (false);
		if (unitData.Grade == 1) {
			txt_grade.text = "NORMAL";
		} else if (unitData.Grade == 2) {
			txt_grade.text = "RARE";
		} else if (unitData.Grade == 3) {
			txt_grade.text = "LEGEND";
		} else  {
			txt_grade.text = "ANCIENT";
			unit_eff.SetActive (true);
		}
		gd.SetNameColorGrade (txt_grade, unitData.Grade);
	}

	private void SetCost() {
		// "awstone" and "stone" cost types pick their own icons and any other type uses the third;
		// cost type and amount are read at the unit's rank.
		PubDB pubDB = gd.pubDBList [unitData.PubId];
		if (pubDB != null) {
			if (pubDB.CostType[unitData.Rank] == "awstone") {
				spr_cost_icon.spriteName = "anotherstone";
			} else if(pubDB.CostType[unitData.Rank] == "stone" ){
				spr_cost_icon.spriteName = "jam_icon";
			} else {
				spr_cost_icon.spriteName = "brave_stone";
			}
			txt_cost.text = pubDB.Cost [unitData.Rank].ToString ();
		}
	}

	private void ResetUnit() {
		if ( unit != null ) {
			Destroy ( unit );
		}
		unit = null;
	}

	/// <summary>
	/// The model is loaded by unit id from the friends prefab folder, placed under t_unit at zero
	/// offset and unit scale, and kept in unit so ResetUnit can destroy it later.
	/// </summary>
	private void SetUnit() {
		GameObject obj = Instantiate (Resources.Load ("Prefabs/UI/Main/Friends/"+unitData.UnitId)) as GameObject;
		if (obj != null) {
			obj.transform.parent = t_unit;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			unit = obj;
		}
	}

	/// <summary>
	/// Changes the first tk2dSprite found under t_unit, so a model must be loaded first.
	/// </summary>
	public void SetUnitOrder(int z) {
		tk2dSprite sprite = t_unit.GetComponentInChildren<tk2dSprite> ();
		sprite.SortingOrder = z;
	}
}
