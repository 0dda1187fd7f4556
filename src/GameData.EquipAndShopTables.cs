/*
 * Fills GameData's lookup tables from parsed LitJson rows. Each Set...Data method takes an array
 * of JsonData objects, one per table row, builds one record per row by reading named columns, and
 * stores it in a member collection. Integer columns use JsonData's explicit int cast, which
 * LitJson allows only on cells it stored as int; text columns use ToString; float columns go
 * through ParseTableFloat, which accepts int, long, double or culture-invariant text. Tables with
 * an id are added by key, and two of them skip and log duplicates; the rest are appended, so a
 * record's list index is its row position. Nothing clears a collection first, so a second call
 * adds to what is already there.
 */
using UnityEngine;
using LitJson;
using System.Globalization;

public partial class GameData {

	/// <summary>
	/// Converts one table cell to float by checking which kind of number LitJson stored: a double
	/// is narrowed, an int or long is widened, and anything else is turned back into text and
	/// parsed with the invariant culture. The type checks come first so numeric cells never
	/// round-trip through text. Narrowing loses precision on large values, e.g. a long 16777217
	/// becomes 16777216f. Text that is not a number makes float.Parse throw FormatException, which
	/// stops the calling loader partway through its rows.
	/// </summary>
	private static float ParseTableFloat(JsonData value)
	{
		if (value.IsDouble) return (float)(double)value;
		if (value.IsInt) return (int)value;
		if (value.IsLong) return (long)value;
		return float.Parse(value.ToString(), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Builds one EquipOptionDB per row with twelve normal option slots and twelve trans option
	/// slots. Column number N maps to array index N-1, e.g. Option5, OptionRate5, OptionMin5 and
	/// OptionMax5 all land at index 4. Each slot keeps its option id, rate and min/max bounds at
	/// the same index across four parallel arrays, so those arrays must hold at least twelve
	/// entries and stay aligned. Every column is read unconditionally, so each row must carry all
	/// 96 option columns plus the four header ones.
	/// </summary>
	public void SetArmorOptionData(JsonData[] datas)
	{
		foreach(JsonData data in datas)
		{
			EquipOptionDB _data = new EquipOptionDB();
			_data.OptionID = data["OptionID"].ToString();
			_data.Grade = (int)data["Grade"];
			_data.PairType = (int)data["PairType"];
			_data.OptionLv = (int)data["OptionLv"];
			_data.Option[0] = data["Option1"].ToString();
			_data.OptionRate[0] = (int)data["OptionRate1"];
			_data.OptionMin[0] = (int)data["OptionMin1"];
			_data.OptionMax[0] = (int)data["OptionMax1"];
			_data.Option[1] = data["Option2"].ToString();
			_data.OptionRate[1] = (int)data["OptionRate2"];
			_data.OptionMin[1] = (int)data["OptionMin2"];
			_data.OptionMax[1] = (int)data["OptionMax2"];
			_data.Option[2] = data["Option3"].ToString();
			_data.OptionRate[2] = (int)data["OptionRate3"];
			_data.OptionMin[2] = (int)data["OptionMin3"];
			_data.OptionMax[2] = (int)data["OptionMax3"];
			_data.Option[3] = data["Option4"].ToString();
			_data.OptionRate[3] = (int)data["OptionRate4"];
			_data.OptionMin[3] = (int)data["OptionMin4"];
			_data.OptionMax[3] = (int)data["OptionMax4"];
			_data.Option[4] = data["Option5"].ToString();
			_data.OptionRate[4] = (int)data["OptionRate5"];
			_data.OptionMin[4] = (int)data["OptionMin5"];
			_data.OptionMax[4] = (int)data["OptionMax5"];
			_data.Option[5] = data["Option6"].ToString();
			_data.OptionRate[5] = (int)data["OptionRate6"];
			_data.OptionMin[5] = (int)data["OptionMin6"];
			_data.OptionMax[5] = (int)data["OptionMax6"];
			_data.Option[6] = data["Option7"].ToString();
			_data.OptionRate[6] = (int)data["OptionRate7"];
			_data.OptionMin[6] = (int)data["OptionMin7"];
			_data.OptionMax[6] = (int)data["OptionMax7"];
			_data.Option[7] = data["Option8"].ToString();
			_data.OptionRate[7] = (int)data["OptionRate8"];
			_data.OptionMin[7] = (int)data["OptionMin8"];
			_data.OptionMax[7] = (int)data["OptionMax8"];
			_data.Option[8] = data["Option9"].ToString();
			_data.OptionRate[8] = (int)data["OptionRate9"];
			_data.OptionMin[8] = (int)data["OptionMin9"];
			_data.OptionMax[8] = (int)data["OptionMax9"];
			_data.Option[9] = data["Option10"].ToString();
			_data.OptionRate[9] = (int)data["OptionRate10"];
			_data.OptionMin[9] = (int)data["OptionMin10"];
			_data.OptionMax[9] = (int)data["OptionMax10"];
			_data.Option[10] = data["Option11"].ToString();
			_data.OptionRate[10] = (int)data["OptionRate11"];
			_data.OptionMin[10] = (int)data["OptionMin11"];
			_data.OptionMax[10] = (int)data["OptionMax11"];
			_data.Option[11] = data["Option12"].ToString();
			_data.OptionRate[11] = (int)data["OptionRate12"];
			_data.OptionMin[11] = (int)data["OptionMin12"];
			_data.OptionMax[11] = (int)data["OptionMax12"];
			// Trans slots follow the same numbering as the normal ones: TransOptionN and its rate,
			// min and max go to index N-1 of the four Trans arrays.
			_data.TransOption[0] = data["TransOption1"].ToString();
			_data.TransOptionRate[0] = (int)data["TransOptionRate1"];
			_data.TransOptionMin[0] = (int)data["TransOptionMin1"];
			_data.TransOptionMax[0] = (int)data["TransOptionMax1"];
			_data.TransOption[1] = data["TransOption2"].ToString();
			_data.TransOptionRate[1] = (int)data["TransOptionRate2"];
			_data.TransOptionMin[1] = (int)data["TransOptionMin2"];
			_data.TransOptionMax[1] = (int)data["TransOptionMax2"];
			_data.TransOption[2] = data["TransOption3"].ToString();
			_data.TransOptionRate[2] = (int)data["TransOptionRate3"];
			_data.TransOptionMin[2] = (int)data["TransOptionMin3"];
			_data.TransOptionMax[2] = (int)data["TransOptionMax3"];
			_data.TransOption[3] = data["TransOption4"].ToString();
			_data.TransOptionRate[3] = (int)data["TransOptionRate4"];
			_data.TransOptionMin[3] = (int)data["TransOptionMin4"];
			_data.TransOptionMax[3] = (int)data["TransOptionMax4"];
			_data.TransOption[4] = data["TransOption5"].ToString();
			_data.TransOptionRate[4] = (int)data["TransOptionRate5"];
			_data.TransOptionMin[4] = (int)data["TransOptionMin5"];
			_data.TransOptionMax[4] = (int)data["TransOptionMax5"];
			_data.TransOption[5] = data["TransOption6"].ToString();
			_data.TransOptionRate[5] = (int)data["TransOptionRate6"];
			_data.TransOptionMin[5] = (int)data["TransOptionMin6"];
			_data.TransOptionMax[5] = (int)data["TransOptionMax6"];
			_data.TransOption[6] = data["TransOption7"].ToString();
			_data.TransOptionRate[6] = (int)data["TransOptionRate7"];
			_data.TransOptionMin[6] = (int)data["TransOptionMin7"];
			_data.TransOptionMax[6] = (int)data["TransOptionMax7"];
			_data.TransOption[7] = data["TransOption8"].ToString();
			_data.TransOptionRate[7] = (int)data["TransOptionRate8"];
			_data.TransOptionMin[7] = (int)data["TransOptionMin8"];
			_data.TransOptionMax[7] = (int)data["TransOptionMax8"];
			_data.TransOption[8] = data["TransOption9"].ToString();
			_data.TransOptionRate[8] = (int)data["TransOptionRate9"];
			_data.TransOptionMin[8] = (int)data["TransOptionMin9"];
			_data.TransOptionMax[8] = (int)data["TransOptionMax9"];
			_data.TransOption[9] = data["TransOption10"].ToString();
			_data.TransOptionRate[9] = (int)data["TransOptionRate10"];
			_data.TransOptionMin[9] = (int)data["TransOptionMin10"];
			_data.TransOptionMax[9] = (int)data["TransOptionMax10"];
			_data.TransOption[10] = data["TransOption11"].ToString();
			_data.TransOptionRate[10] = (int)data["TransOptionRate11"];
			_data.TransOptionMin[10] = (int)data["TransOptionMin11"];
			_data.TransOptionMax[10] = (int)data["TransOptionMax11"];
			_data.TransOption[11] = data["TransOption12"].ToString();
			_data.TransOptionRate[11] = (int)data["TransOptionRate12"];
			_data.TransOptionMin[11] = (int)data["TransOptionMin12"];
			_data.TransOptionMax[11] = (int)data["TransOptionMax12"];

			// Stored by OptionID with no ContainsKey check, unlike the option-desc and pub
			// loaders, so a repeated OptionID goes straight to Add.
			armorOptionDBList.Add(_data.OptionID, _data);
		}
	}

	/// <summary>
	/// Builds one EnhanceAddOptionDB per row, holding two option tiers, each with two entries (_1
	/// and _2). The array index picks the equipment slot: 0 weapon, 1 sub, 2 helm, 3 armor. For
	/// each entry, the option id, its value and its description sit at the same index in three
	/// parallel arrays. Rows are appended, so the list index follows row order rather than the
	/// Level column.
	/// </summary>
	public void SetEnhanceAddOptionData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			EnhanceAddOptionDB _data = new EnhanceAddOptionDB();
			_data.Level = (int)data["Level"];
			_data.OptionIdx1_1[0] = data["WeaponOption1_1"].ToString();
			// Values are read independently of the current culture, so a value like "1.5" reads
			// the same on a locale that uses a comma as the decimal separator.
			_data.OptionValue1_1[0] = ParseTableFloat(data["WeaponOptionValue1_1"]);
			_data.Desc1_1[0] = data["WeaponOptionDesc1_1"].ToString();
			_data.OptionIdx1_2[0] = data["WeaponOption1_2"].ToString();
			_data.OptionValue1_2[0] = ParseTableFloat(data["WeaponOptionValue1_2"]);
			_data.Desc1_2[0] = data["WeaponOptionDesc1_2"].ToString();
			_data.OptionIdx1_1[1] = data["SubOption1_1"].ToString();
			_data.OptionValue1_1[1] = ParseTableFloat(data["SubOptionValue1_1"]);
			_data.Desc1_1[1] = data["SubOptionDesc1_1"].ToString();
			_data.OptionIdx1_2[1] = data["SubOption1_2"].ToString();
			_data.OptionValue1_2[1] = ParseTableFloat(data["SubOptionValue1_2"]);
			_data.Desc1_2[1] = data["SubOptionDesc1_2"].ToString();
			_data.OptionIdx1_1[2] = data["HelmOption1_1"].ToString();
			_data.OptionValue1_1[2] = ParseTableFloat(data["HelmOptionValue1_1"]);
			_data.Desc1_1[2] = data["HelmOptionDesc1_1"].ToString();
			_data.OptionIdx1_2[2] = data["HelmOption1_2"].ToString();
			_data.OptionValue1_2[2] = ParseTableFloat(data["HelmOptionValue1_2"]);
			_data.Desc1_2[2] = data["HelmOptionDesc1_2"].ToString();
			_data.OptionIdx1_1[3] = data["ArmorOption1_1"].ToString();
			_data.OptionValue1_1[3] = ParseTableFloat(data["ArmorOptionValue1_1"]);
			_data.Desc1_1[3] = data["ArmorOptionDesc1_1"].ToString();
			_data.OptionIdx1_2[3] = data["ArmorOption1_2"].ToString();
			_data.OptionValue1_2[3] = ParseTableFloat(data["ArmorOptionValue1_2"]);
			_data.Desc1_2[3] = data["ArmorOptionDesc1_2"].ToString();
			// Tier 2 is read from the table only for the weapon and sub slots, indexes 0 and 1.
			_data.OptionIdx2_1[0] = data["WeaponOption2_1"].ToString();
			_data.OptionValue2_1[0] = ParseTableFloat(data["WeaponOptionValue2_1"]);
			_data.Desc2_1[0] = data["WeaponOptionDesc2_1"].ToString();
			_data.OptionIdx2_2[0] = data["WeaponOption2_2"].ToString();
			_data.OptionValue2_2[0] = ParseTableFloat(data["WeaponOptionValue2_2"]);
			_data.Desc2_2[0] = data["WeaponOptionDesc2_2"].ToString();
			_data.OptionIdx2_1[1] = data["SubOption2_1"].ToString();
			_data.OptionValue2_1[1] = ParseTableFloat(data["SubOptionValue2_1"]);
			_data.Desc2_1[1] = data["SubOptionDesc2_1"].ToString();
			_data.OptionIdx2_2[1] = data["SubOption2_2"].ToString();
			_data.OptionValue2_2[1] = ParseTableFloat(data["SubOptionValue2_2"]);
			_data.Desc2_2[1] = data["SubOptionDesc2_2"].ToString();
			// Helm and armor have no tier-2 columns, so their tier-2 entries at indexes 2 and 3
			// get the literal "~" for id and description and 0 for the value instead of being
			// read.
			_data.OptionIdx2_1[2] = "~";
			_data.OptionValue2_1[2] = 0;
			_data.Desc2_1[2] = "~";
			_data.OptionIdx2_2[2] = "~";
			_data.OptionValue2_2[2] = 0;
			_data.Desc2_2[2] = "~";
			_data.OptionIdx2_1[3] = "~";
			_data.OptionValue2_1[3] = 0;
			_data.Desc2_1[3] = "~";
			_data.OptionIdx2_2[3] = "~";
			_data.OptionValue2_2[3] = 0;
			_data.Desc2_2[3] = "~";
			
			enhanceAddOptionDBList.Add(_data);
		}
	}
	
	/// <summary>
	/// Keys each OptionDescDB by equip type, grade and option id joined with underscores, e.g.
	/// EquipType 2, Grade 3 and Option "A1" give "2_3_A1". Min and Max are not part of the key, so
	/// two rows that differ only in their range collide. The first row for a key is kept; later
	/// ones are logged and dropped rather than replacing it.
	/// </summary>
	public void SetOptionDescData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			OptionDescDB _data = new OptionDescDB();
			_data.EquipType = (int)data["EquipType"];
			_data.Grade = (int)data["Grade"];
			_data.Option = data["Option"].ToString();
			_data.Min = ParseTableFloat(data["Min"]);
			_data.Max = ParseTableFloat(data["Max"]);

			string optionDBKey = _data.EquipType + "_" + _data.Grade + "_" + _data.Option;
			if(!optionDescDBList.ContainsKey(optionDBKey)) 
			{
				optionDescDBList.Add(optionDBKey, _data);
			}
			else
			{
				PLogger.Log("duplicated id : " + optionDBKey);
			}
		}
	}

	/// <summary>
	/// Loads weapon rows as EquipDB records. The weapon table alone supplies movement, dash, attack
	/// timing, attack params and skill fields. Body, wing and muffler ids come only from the armor
	/// table, so they are set to empty strings here. Numeric fields this table lacks, such as
	/// DefensePoint, are not assigned and keep whatever EquipDB gives them.
	/// </summary>
	public void SetEquipWeaponData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			EquipDB _data = new EquipDB();
			_data.EquipId = data["EquipId"].ToString();
			_data.CostumeId = data["CostumeId"].ToString();
			_data.ResId = data["ResId"].ToString();
			_data.IconId = data["IconId"].ToString();
			_data.IdleClipName = data["IdleClipName"].ToString();
			_data.EffectId = data["EffectId"].ToString();
			
			// Type is not a column but is fixed by which loader ran: 0 weapon, 1 sub, 2 helm, 3
			// armor. The same slot order indexes the second dimension of EquipEnhanceDB.StatRate
			// and the slot arrays of EnhanceAddOptionDB.
			_data.Type = 0;
			_data.Grade = (int)data["Grade"];
			_data.Name = data["Name"].ToString();
			_data.PairType = (int)data["PairType"];
			_data.Rarity = (int)data["Rarity"];
			_data.RewardCategory = data["RewardCategory"].ToString();
			_data.MoveSpeed = ParseTableFloat(data["MoveSpeed"]);
			_data.DashCoolTime = ParseTableFloat(data["DashCoolTime"]);
			_data.AttackSpeed = ParseTableFloat(data["AttackSpeed"]);
			_data.AttackDelay = ParseTableFloat(data["AttackDelay"]);
			_data.AttackPoint = (int)data["AttackPoint"];
			_data.AttackPointMax = (int)data["AttackPointMax"];
			_data.Attack1Param = data["Attack1Param"].ToString();
			_data.Attack2Param = data["Attack2Param"].ToString();
			_data.Attack3Param = data["Attack3Param"].ToString();
			_data.EquipSetId = data["EquipSetId"].ToString();
			
			_data.SkillName = data["SkillName"].ToString();
			_data.CoolTime = ParseTableFloat(data["CoolTime"]);
			_data.SkillParam = data["SkillParam"].ToString();
			_data.SkillDesc = data["SkillDesc"].ToString();

			_data.BodyId = string.Empty;
			_data.WingId = string.Empty;
			_data.MufflerId = string.Empty;
			
			// Each equip type has its own keyed collection, so the same EquipId appearing in two
			// equip tables does not collide here.
			equipWeaponDBList.Add(_data.EquipId, _data);
		}
	}
	
	/// <summary>
	/// Sub rows read attack, defense and health, each with a max value; this is the only equip
	/// table carrying all three. The weapon-only and armor-only text fields are set to empty
	/// strings, so readers of the shared EquipDB type see empty text instead of unset fields.
	/// </summary>
	public void SetEquipSubData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			EquipDB _data = new EquipDB();
			_data.EquipId = data["EquipId"].ToString();
			_data.CostumeId = data["CostumeId"].ToString();
			_data.ResId = data["ResId"].ToString();
			_data.IconId = data["IconId"].ToString();

			_data.Type = 1;
			_data.Grade = (int)data["Grade"];
			_data.Name = data["Name"].ToString();
			_data.PairType = (int)data["PairType"];
			_data.Rarity = (int)data["Rarity"];
			_data.RewardCategory = data["RewardCategory"].ToString();
			_data.AttackPoint = (int)data["AttackPoint"];
			_data.AttackPointMax = (int)data["AttackPointMax"];
			_data.DefensePoint = (int)data["DefensePoint"];
			_data.DefensePointMax = (int)data["DefensePointMax"];
			_data.HealthPoint = (int)data["HealthPoint"];
			_data.HealthPointMax = (int)data["HealthPointMax"];
			_data.EquipSetId = data["EquipSetId"].ToString();
			
			_data.EffectId = string.Empty;
			_data.IdleClipName = string.Empty;
			_data.BodyId = string.Empty;
			_data.WingId = string.Empty;
			_data.MufflerId = string.Empty;
			_data.Attack1Param = string.Empty;
			_data.Attack2Param = string.Empty;
			_data.Attack3Param = string.Empty;
			_data.SkillName = string.Empty;
			_data.SkillParam = string.Empty;
			_data.SkillDesc = string.Empty;

			equipSubDBList.Add(_data.EquipId, _data);
		}
	}
	
	/// <summary>
	/// Helm rows carry defense values and an EffectId only. The weapon-only and armor-only text
	/// fields are blanked the same way as for sub equipment.
	/// </summary>
	public void SetEquipHelmData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			EquipDB _data = new EquipDB();
			_data.EquipId = data["EquipId"].ToString();
			_data.CostumeId = data["CostumeId"].ToString();
			_data.ResId = data["ResId"].ToString();
			_data.IconId = data["IconId"].ToString();
			_data.EffectId = data["EffectId"].ToString();

			_data.Type = 2;
			_data.Grade = (int)data["Grade"];
			_data.Name = data["Name"].ToString();
			_data.PairType = (int)data["PairType"];
			_data.Rarity = (int)data["Rarity"];
			_data.RewardCategory = data["RewardCategory"].ToString();
			_data.DefensePoint = (int)data["DefensePoint"];
			_data.DefensePointMax = (int)data["DefensePointMax"];
			_data.EquipSetId = data["EquipSetId"].ToString();

			_data.IdleClipName = string.Empty;
			_data.BodyId = string.Empty;
			_data.WingId = string.Empty;
			_data.MufflerId = string.Empty;
			_data.Attack1Param = string.Empty;
			_data.Attack2Param = string.Empty;
			_data.Attack3Param = string.Empty;
			_data.SkillName = string.Empty;
			_data.SkillParam = string.Empty;
			_data.SkillDesc = string.Empty;
			
			equipHelmDBList.Add(_data.EquipId, _data);
		}
	}
	
	/// <summary>
	/// Armor is the only equip table that fills BodyId, WingId, MufflerId and the int WingShader.
	/// Like the helm, it carries defense values only, and the weapon-only fields are blanked.
	/// </summary>
	public void SetEquipArmorData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			EquipDB _data = new EquipDB();
			_data.EquipId = data["EquipId"].ToString();
			_data.CostumeId = data["CostumeId"].ToString();
			_data.ResId = data["ResId"].ToString();
			_data.IconId = data["IconId"].ToString();
			_data.BodyId = data["BodyId"].ToString();
			_data.WingId = data["WingId"].ToString();
			_data.WingShader = (int)data["WingShader"];
			_data.MufflerId = data["MufflerId"].ToString();
			_data.EffectId = data["EffectId"].ToString();

			_data.Type = 3;
			_data.Grade = (int)data["Grade"];
			_data.Name = data["Name"].ToString();
			_data.PairType = (int)data["PairType"];
			_data.Rarity = (int)data["Rarity"];
			_data.RewardCategory = data["RewardCategory"].ToString();
			_data.DefensePoint = (int)data["DefensePoint"];
			_data.DefensePointMax = (int)data["DefensePointMax"];
			_data.EquipSetId = data["EquipSetId"].ToString();

			_data.IdleClipName = string.Empty;
			_data.Attack1Param = string.Empty;
			_data.Attack2Param = string.Empty;
			_data.Attack3Param = string.Empty;
			_data.SkillName = string.Empty;
			_data.SkillParam = string.Empty;
			_data.SkillDesc = string.Empty;
			
			equipArmorDBList.Add(_data.EquipId, _data);
		}
	}
	
	/// <summary>
	/// Each set names one equipment id per slot (weapon, sub, helm, armor), plus a bonus option and
	/// a description for 2, 3 and 4 pieces. The EquipSetId column read by every equip loader above
	/// refers to these keys. The slot ids are stored as text and are not checked against the equip
	/// collections here.
	/// </summary>
	public void SetEquipSetData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			EquipSetDB _data = new EquipSetDB();
			_data.EquipSetId = data["EquipSetId"].ToString();
			_data.Name = data["Name"].ToString();
			_data.Grade = (int)data["Grade"];
			_data.IconId = data["IconId"].ToString();
			_data.WeaponId = data["WeaponId"].ToString();
			_data.SubId = data["SubId"].ToString();
			_data.HelmId = data["HelmId"].ToString();
			_data.ArmorId = data["ArmorId"].ToString();
			_data.Set2Option = data["Set2Option"].ToString();
			_data.Set2Desc = data["Set2Desc"].ToString();
			_data.Set3Option = data["Set3Option"].ToString();
			_data.Set3Desc = data["Set3Desc"].ToString();
			_data.Set4Option = data["Set4Option"].ToString();
			_data.Set4Desc = data["Set4Desc"].ToString();
			_data.Desc = data["Desc"].ToString();
			
			equipSetDBList.Add(_data.EquipSetId, _data);
		}
	}

	/// <summary>
	/// One row per enhance level, with per-rarity arrays indexed 0 Normal, 1 Rare, 2 Legend, 3
	/// Ancient, 4 Divine for success, fail and down rates. StatRate is a rarity-by-slot grid, so
	/// StatRate[2, 3] holds LegendArmorRate. Rows are appended, so the list index follows row
	/// order; Level is stored on the record but not used as a key.
	/// </summary>
	public void SetEquipEnhanceData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			EquipEnhanceDB _data = new EquipEnhanceDB();
			_data.Level = (int)data["Level"];
			_data.SuccessRate[0] = (int)data["NormalSuccessRate"];
			_data.SuccessRate[1] = (int)data["RareSuccessRate"];
			_data.SuccessRate[2] = (int)data["LegendSuccessRate"];
			_data.SuccessRate[3] = (int)data["AncientSuccessRate"];
			_data.SuccessRate[4] = (int)data["DivineSuccessRate"];
			_data.FailRate[0] = (int)data["NormalFailRate"];
			_data.FailRate[1] = (int)data["RareFailRate"];
			_data.FailRate[2] = (int)data["LegendFailRate"];
			_data.FailRate[3] = (int)data["AncientFailRate"];
			_data.FailRate[4] = (int)data["DivineFailRate"];
			_data.DownRate[0] = (int)data["NormalDownRate"];
			_data.DownRate[1] = (int)data["RareDownRate"];
			_data.DownRate[2] = (int)data["LegendDownRate"];
			_data.DownRate[3] = (int)data["AncientDownRate"];
			_data.DownRate[4] = (int)data["DivineDownRate"];
			
			_data.StatRate[0, 0] = (int)data["NormalWeaponRate"];
			_data.StatRate[0, 1] = (int)data["NormalSubRate"];
			_data.StatRate[0, 2] = (int)data["NormalHelmRate"];
			_data.StatRate[0, 3] = (int)data["NormalArmorRate"];

			_data.StatRate[1, 0] = (int)data["RareWeaponRate"];
			_data.StatRate[1, 1] = (int)data["RareSubRate"];
			_data.StatRate[1, 2] = (int)data["RareHelmRate"];
			_data.StatRate[1, 3] = (int)data["RareArmorRate"];

			_data.StatRate[2, 0] = (int)data["LegendWeaponRate"];
			_data.StatRate[2, 1] = (int)data["LegendSubRate"];
			_data.StatRate[2, 2] = (int)data["LegendHelmRate"];
			_data.StatRate[2, 3] = (int)data["LegendArmorRate"];
			
			_data.StatRate[3, 0] = (int)data["AncientWeaponRate"];
			_data.StatRate[3, 1] = (int)data["AncientSubRate"];
			_data.StatRate[3, 2] = (int)data["AncientHelmRate"];
			_data.StatRate[3, 3] = (int)data["AncientArmorRate"];
			
			_data.StatRate[4, 0] = (int)data["DivineWeaponRate"];
			_data.StatRate[4, 1] = (int)data["DivineSubRate"];
			_data.StatRate[4, 2] = (int)data["DivineHelmRate"];
			_data.StatRate[4, 3] = (int)data["DivineArmorRate"];

			equipEnhanceDBList.Add(_data);
		}
	}

	/// <summary>
	/// Cost rows have no level or id column, so a row's position in the list is the only thing
	/// identifying it. Gold, Ether and DownStone use the same five-rarity indexing as
	/// SetEquipEnhanceData, from 0 Normal to 4 Divine.
	/// </summary>
	public void SetEquipEnhanceCostData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			EquipEnhanceCostDB _data = new EquipEnhanceCostDB();

			_data.Gold[0] = (int)data["NormalGold"];
			_data.Ether[0] = (int)data["NormalEther"];
			_data.DownStone[0] = (int)data["NormalDownStone"];

			_data.Gold[1] = (int)data["RareGold"];
			_data.Ether[1] = (int)data["RareEther"];
			_data.DownStone[1] = (int)data["RareDownStone"];
			
			_data.Gold[2] = (int)data["LegendGold"];
			_data.Ether[2] = (int)data["LegendEther"];
			_data.DownStone[2] = (int)data["LegendDownStone"];
			
			_data.Gold[3] = (int)data["AncientGold"];
			_data.Ether[3] = (int)data["AncientEther"];
			_data.DownStone[3] = (int)data["AncientDownStone"];
			
			_data.Gold[4] = (int)data["DivineGold"];
			_data.Ether[4] = (int)data["DivineEther"];
			_data.DownStone[4] = (int)data["DivineDownStone"];
			

			equipEnhanceCostDBList.Add(_data);
		}
	}

	/// <summary>
	/// Uses four rarities, indexes 0 to 3 from Normal to Ancient, with no Divine columns, unlike
	/// the equipment enhance tables. Cost and the three stat rates share that index, so Cost[2] and
	/// AttackRate[2] both belong to Legend.
	/// </summary>
	public void SetFriendEnhanceData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			FriendEnhanceDB _data = new FriendEnhanceDB();

			_data.Level = (int)data["Level"];
			_data.Cost[0] = (int)data["NormalCost"];
			_data.Cost[1] = (int)data["RareCost"];
			_data.Cost[2] = (int)data["LegendCost"];
			_data.Cost[3] = (int)data["AncientCost"];

			_data.AttackRate[0] = (int)data["NormalAttackRate"];
			_data.HealthRate[0] = (int)data["NormalHealthRate"];
			_data.DefenseRate[0] = (int)data["NormalDefenseRate"];

			_data.AttackRate[1] = (int)data["RareAttackRate"];
			_data.HealthRate[1] = (int)data["RareHealthRate"];
			_data.DefenseRate[1] = (int)data["RareDefenseRate"];

			_data.AttackRate[2] = (int)data["LegendAttackRate"];
			_data.HealthRate[2] = (int)data["LegendHealthRate"];
			_data.DefenseRate[2] = (int)data["LegendDefenseRate"];

			_data.AttackRate[3] = (int)data["AncientAttackRate"];
			_data.HealthRate[3] = (int)data["AncientHealthRate"];
			_data.DefenseRate[3] = (int)data["AncientDefenseRate"];

			friendEnhanceDBList.Add(_data);
		}
	}

	/// <summary>
	/// Each pub slot keeps six parallel rank arrays indexed 0 NoRank, 1 C, 2 B, 3 A, 4 AA, 5 S, so
	/// CostType[i], Cost[i] and Rank[i] describe the same rank. Rows are keyed by PubId; the first
	/// row for an id wins, and later ones are logged and skipped.
	/// </summary>
	public void SetPubData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			PubDB _data = new PubDB();
			
			_data.PubId = data["PubId"].ToString();
			_data.SlotIdx = (int)data["SlotIdx"];
			_data.UnitId = data["UnitId"].ToString();
			_data.Rarity = (int)data["Rarity"];

			_data.CostType[0] = data["NoRankCostType"].ToString();
			_data.CostType[1] = data["CRankCostType"].ToString();
			_data.CostType[2] = data["BRankCostType"].ToString();
			_data.CostType[3] = data["ARankCostType"].ToString();
			_data.CostType[4] = data["AARankCostType"].ToString();
			_data.CostType[5] = data["SRankCostType"].ToString();
			_data.Cost[0] = (int)data["NoRankCost"];
			_data.Cost[1] = (int)data["CRankCost"];
			_data.Cost[2] = (int)data["BRankCost"];
			_data.Cost[3] = (int)data["ARankCost"];
			_data.Cost[4] = (int)data["AARankCost"];
			_data.Cost[5] = (int)data["SRankCost"];
			_data.Rank[0] = (int)data["NoRank"];
			_data.Rank[1] = (int)data["CRank"];
			_data.Rank[2] = (int)data["BRank"];
			_data.Rank[3] = (int)data["ARank"];
			_data.Rank[4] = (int)data["AARank"];
			_data.Rank[5] = (int)data["SRank"];

			if (!pubDBList.ContainsKey(_data.PubId)) {
				pubDBList.Add(_data.PubId, _data);
			} else {
				PLogger.Log("duplicated id :" + _data.PubId);
			}
		}
	}

	/// <summary>
	/// DropRate, GoldRate and GoldWeight are read as floats. The five box rates are ints at indexes
	/// 0 to 4, from Box1Rate to Box5Rate. BoxNum is stored as its own column and does not limit how
	/// many box rates are read; all five are always required.
	/// </summary>
	public void SetMonDropData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			MonDropDB _data = new MonDropDB();

			_data.DropRate = ParseTableFloat(data["DropRate"]);
			_data.BoxNum = (int)data["BoxNum"];

			_data.BoxRate[0] = (int)data["Box1Rate"];
			_data.BoxRate[1] = (int)data["Box2Rate"];
			_data.BoxRate[2] = (int)data["Box3Rate"];
			_data.BoxRate[3] = (int)data["Box4Rate"];
			_data.BoxRate[4] = (int)data["Box5Rate"];

			_data.GoldRate = ParseTableFloat(data["GoldRate"]);
			_data.GoldWeight = ParseTableFloat(data["GoldWeight"]);

			monDropDBList.Add(_data);
		}
	}

	/// <summary>
	/// Pairs five box rates with five reward strings at matching indexes, so BoxRate[i] and
	/// Reward[i] come from Box{i+1}Rate and Reward{i+1}. Type is stored as a plain field, and rows
	/// are appended in table order.
	/// </summary>
	public void SetBoxRewardData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			BoxRewardDB _data = new BoxRewardDB();
			
			_data.Type = (int)data["Type"];

			_data.BoxRate[0] = (int)data["Box1Rate"];
			_data.BoxRate[1] = (int)data["Box2Rate"];
			_data.BoxRate[2] = (int)data["Box3Rate"];
			_data.BoxRate[3] = (int)data["Box4Rate"];
			_data.BoxRate[4] = (int)data["Box5Rate"];

			_data.Reward[0] = data["Reward1"].ToString();
			_data.Reward[1] = data["Reward2"].ToString();
			_data.Reward[2] = data["Reward3"].ToString();
			_data.Reward[3] = data["Reward4"].ToString();
			_data.Reward[4] = data["Reward5"].ToString();
			
			boxRewardDBList.Add(_data);
		}
	}

	/// <summary>
	/// Cost here uses the int cast, so a cost this table's JSON stores as a double, such as 1.5,
	/// makes the cast throw; the new shop table reads its cost as a float instead.
	/// </summary>
	public void SetShopData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			ShopDB _data = new ShopDB();

			_data.Name = data["Name"].ToString();
			_data.Cost = (int)data["Cost"];
			_data.Product = (int)data["Product"];
			
			shopDBList.Add(_data);
		}
	}

	/// <summary>
	/// Reads two item/count pairs at indexes 0 and 1, one reward id with its count, and display
	/// prices kept as text, with separate iOS variants. Only Cost is read as a number among the
	/// price fields.
	/// </summary>
	public void SetNewShopData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			NewShopDB _data = new NewShopDB();
			
			_data.Name = data["Name"].ToString();
			_data.CostType = data["CostType"].ToString();
			// A value written as an int in the JSON is still read as a float, so whole-number
			// costs are accepted here.
			_data.Cost = ParseTableFloat(data["Cost"]);
			_data.ProductSKU = data["ProductSKU"].ToString();
			_data.Ref = data["Ref"].ToString();
			_data.Itemid[0] = data["Itemid1"].ToString();
			_data.Count[0] = (int)data["Count1"];
			_data.Itemid[1] = data["Itemid2"].ToString();
			_data.Count[1] = (int)data["Count2"];
			_data.Rewardid1 = data["Rewardid1"].ToString();
			_data.RewardCount1 = (int)data["RewardCount1"];
			_data.OptionLv = (int)data["OptionLv"];
			_data.ShowCost = data["ShowCost"].ToString();
			_data.ShowCostOriginal = data["ShowCostOriginal"].ToString();
			_data.ShowCostIOS = data["ShowCostIOS"].ToString();
			_data.ShowCostOriginalIOS = data["ShowCostOriginalIOS"].ToString();
			_data.Desc = data["Desc"].ToString();

			newShopDBList.Add(_data);
		}
	}

	/// <summary>
	/// Keys each GameSpeedDB by the Level column. Level is read into a local and not stored on the
	/// record, so a record's level is known only through its key.
	/// </summary>
	public void SetGameSpeedData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			GameSpeedDB _data = new GameSpeedDB();

			int _level				= (int)data["Level"];
			_data.Cost 				= (int)data["Cost"];
			_data.Speed 			= ParseTableFloat(data["Speed"]);
			_data.Time 				= (int)data["Time"];
			_data.CoolTime 			= (int)data["CoolTime"];
			
			gameSpeedDBList.Add(_level, _data);
		}
	}

	/// <summary>
	/// Keeps only the Param column of each row. The result is a flat float list whose index, in row
	/// order, is the only way to find a given parameter, so reordering table rows changes which
	/// value each index returns.
	/// </summary>
	public void SetGlobalData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			float param = ParseTableFloat(data["Param"]);
			globalDBList.Add(param);
		}
	}

	/// <summary>
	/// Param1 goes through ParseTableFloat while Param2 uses the int cast, so only Param1 may hold
	/// a fractional value. Records are appended in row order with no key.
	/// </summary>
	public void SetArtifactData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			ArtifactDB _data = new ArtifactDB();
			
			_data.Name = data["Name"].ToString();
			_data.IconName = data["IconName"].ToString();
			_data.Rate = (int)data["Rate"];
			_data.NoAdRate = (int)data["NoAdRate"];
			_data.Sec = (int)data["Sec"];
			_data.Param1 = ParseTableFloat(data["Param1"]);
			_data.Param2 = (int)data["Param2"];
			_data.Desc = data["Desc"].ToString();
			
			artifactDBList.Add(_data);
		}
	}

	/// <summary>
	/// Only the columns numbered 1 of the soul and free box series are read, into Soul and FreeBox.
	/// The stage and level fields are stored as ints, and rows are appended in table order.
	/// </summary>
	public void SetRebirthData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			RebirthDB _data = new RebirthDB();

			_data.StageNo = (int)data["StageNo"];
			_data.RebirthStage = (int)data["RebirthStage"];
			_data.StartStage = (int)data["StartStage"];
			_data.StartLevel = (int)data["StartLevel"];
			_data.MaxLevel = (int)data["MaxLevel"];
			_data.Soul = (int)data["Soul1"];
			_data.FreeBox = (int)data["FreeBox1"];
			
			rebirthDBList.Add(_data);
		}
	}

	/// <summary>
	/// Cost is an int and Rate a float for each row. Rows are appended, so Level is stored on the
	/// record but not used for lookup.
	/// </summary>
	public void SetMagicKeyData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			MagicKeyDB _data = new MagicKeyDB();

			_data.Level 			= (int)data["Level"];
			_data.Cost 				= (int)data["Cost"];
			_data.Rate 				= ParseTableFloat(data["Rate"]);

			magicKeyDBList.Add(_data);
		}
	}


	/// <summary>
	/// Param stays as raw text, and the numeric columns use the int cast. Records are appended
	/// rather than keyed by MagicId, so a repeated MagicId adds a second entry.
	/// </summary>
	public void SetMagicData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			MagicDB _data = new MagicDB();

			_data.MagicId = data["MagicId"].ToString();
			_data.Name 				= data["Name"].ToString();
			_data.Rarity 			= (int)data["Rarity"];
			_data.Cool 				= (int)data["Cool"];
			_data.AttackRate 		= (int)data["AttackRate"];
			_data.Param 			= data["Param"].ToString();
			_data.Desc 				= data["Desc"].ToString();

			magicDBList.Add(_data);
		}
	}

	/// <summary>
	/// The four rates are ints, while the four amount columns and the two bonus columns are kept as
	/// text and are not converted here.
	/// </summary>
	public void SetMaterialData(JsonData[] datas)
	{
		foreach (JsonData data in datas)
		{
			MaterialDB _data = new MaterialDB();
			
			_data.EtherRate = (int)data["EtherRate"];
			_data.AwStoneRate = (int)data["AwStoneRate"];
			_data.TicketRate = (int)data["TicketRate"];
			_data.StoneRate = (int)data["StoneRate"];
			_data.EtherNum = data["EtherNum"].ToString();
			_data.AwStoneNum = data["AwStoneNum"].ToString();
			_data.TicketNum = data["TicketNum"].ToString();
			_data.StoneNum = data["StoneNum"].ToString();
			_data.BonusEther = data["BonusEther"].ToString();
			_data.BonusStone = data["BonusStone"].ToString();

			materialDBList.Add(_data);
		}
	}
}
