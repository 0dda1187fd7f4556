/*
 * Shows one equipment option line with its name, its value, an optional min-max range from the
 * option description table, and a marker for the option kind. SetData stores the option, its
 * value, its kind and the owning item, then redraws. An option with a value of zero or less hides
 * the whole line.
 */
using UnityEngine;

public class EquipOptionInfo : MonoBehaviour
{
    public GameObject obj_normal;
    public GameObject obj_trans;
    public GameObject obj_enhance;

    public UILabel lb_type;
	public UILabel lb_value;
	public UILabel lb_minmax;

	private GameType.E_EquipOption type;
    private float value;
    private GameType.E_OptionKind kind;
    private EquipData eData;

	private GameData gd = GameData.GetInstance();

    public void SetData(int type, float value, GameType.E_OptionKind kind, EquipData eData)
    {
		this.type = (GameType.E_EquipOption)type;
		this.value = value;
        this.kind = kind;
        this.eData = eData;
        SetUIInfo();
	}

	/// <summary>
	/// The line starts hidden and is shown only for a positive value.
	/// </summary>
	private void SetUIInfo()
	{
		gameObject.SetActive (false);

		if (value > 0.0f) {
			gameObject.SetActive (true);
			
			// LaguageFont적용
			LangMgr.Instance.SetUILabelFont(lb_type);
			lb_type.text = gd.GetTextOfEquipOption(type);
			
			// These flat options show the raw number, with no percent sign.
			if(type == GameType.E_EquipOption.RUNE_SLOT
			   || type == GameType.E_EquipOption.HEALTH_POINT_ADD
			   || type == GameType.E_EquipOption.FIXED_DAMAGE
			   || type == GameType.E_EquipOption.ATTACK_POINT_ADD
			   || type == GameType.E_EquipOption.DEFENSE_POINT_ADD
			   || type == GameType.E_EquipOption.POTION_ADD)
			{
				lb_value.text = value.ToString();
			}
            else if (type == GameType.E_EquipOption.DAMAGE_REDUCTION)
            {
                // Damage reduction is rounded to two decimals, so 3.456 shows as "3.46%".
                lb_value.text = string.Format("{0:F2}%", value);
            }
            else
            {
				lb_value.text = value + "%";
			}

			SetMinMax();

            if (kind == GameType.E_OptionKind.TRANS)
            {
                obj_normal.SetActive(false);
                obj_trans.SetActive(true);
                obj_enhance.SetActive(false);
                obj_trans.transform.GetComponent<UISprite>().spriteName = gd.GetStarSpriteName(eData); 
            }
            else if(kind == GameType.E_OptionKind.ENHANCE)
            {
                // Only the enhance kind sets the value color, and no other kind sets it back.
                lb_value.color = Color.magenta;
                obj_normal.SetActive(false);
                obj_trans.SetActive(false);
                obj_enhance.SetActive(true);
            }
            else
            {
                obj_normal.SetActive(true);
                obj_trans.SetActive(false);
                obj_enhance.SetActive(false);
            }
		}
	}


	/// <summary>
	/// The range label is optional; when it is not assigned the range step is skipped.
	/// </summary>
	private void SetMinMax()
	{
		if(lb_minmax == null)
		{
			return;
		}

		// Fixed damage never shows a range.
		if(type == GameType.E_EquipOption.FIXED_DAMAGE)
		{
			lb_minmax.gameObject.SetActive(false);
			return;
		}

		// The lookup key joins the item type as a number, its grade and the option name with
		// underscores, so type 2, a grade that prints as 3, and DAMAGE_REDUCTION give
		// "2_3_DAMAGE_REDUCTION". A missing key hides the range.
		string key = ((int)eData.Type).ToString() + '_' + eData.Grade.ToString() + '_' + type.ToString();
		if(gd.optionDescDBList.ContainsKey(key))
		{
			OptionDescDB optDB = gd.optionDescDBList[key];
            if(type == GameType.E_EquipOption.DAMAGE_REDUCTION)
            {
                lb_minmax.text = string.Format("({0:F2}~{1:F2})", optDB.Min, optDB.Max);
            }
            else
            {
                lb_minmax.text = string.Format("({0}~{1})", optDB.Min, optDB.Max);
            }
			lb_minmax.gameObject.SetActive(true);
		}
		else
		{
			lb_minmax.gameObject.SetActive(false);
		}
	}
}
