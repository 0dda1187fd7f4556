/*
 * Maps equipment options to localized labels and equipment types to their option tables, rolls and
 * reads gold goblin spawn settings, resolves currency and box icon sprite names, and reads the
 * client version from a bundled text resource. The count, gap and touch-count goblin getters read
 * the entry at goldGoblinIndex, so SetGGoblinIndex must run first to choose it.
 * SetSystemSettingInfo relies on GetVer to turn the version text into clientVersion.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public partial class GameData
{
	/// <summary>
	/// Passes one fixed localization key per option to ChangeLanguage, always with false as the
	/// second argument; an option with no case returns the initial string.Empty.
	/// </summary>
	public string GetTextOfEquipOption(GameType.E_EquipOption eEquipOption){
		string strText = string.Empty;

		switch (eEquipOption) {
		case GameType.E_EquipOption.ATTACK_POINT :

			strText = ChangeLanguage("@equipInfo4", false);

			break;

		case GameType.E_EquipOption.DEFENSE_POINT :

			strText = ChangeLanguage("@equipInfo5", false);

			break;

		case GameType.E_EquipOption.HEALTH_POINT :

			strText = ChangeLanguage("@equipInfo6", false);

			break;

		case GameType.E_EquipOption.ATTACK_SPEED :

			strText = ChangeLanguage("@equipInfo3", false);

			break;

		case GameType.E_EquipOption.CRITICAL_POINT :

			strText = ChangeLanguage("@equipInfo13", false);

			break;

		case GameType.E_EquipOption.CRITICAL_RATE :

			strText = ChangeLanguage("@equipInfo11", false);

			break;

		case GameType.E_EquipOption.FRIEND_ATTACK_POINT :

			strText = ChangeLanguage("@equipInfo16", false);

			break;

		case GameType.E_EquipOption.EXP_AMOUNT :

			strText = ChangeLanguage("@equipInfo17", false);

			break;

		case GameType.E_EquipOption.FRIEND_DEFENSE_POINT :

			strText = ChangeLanguage("@equipInfo18", false);

			break;

		case GameType.E_EquipOption.SKILL_COOL_DOWN :

			strText = ChangeLanguage("@equipInfo19", false);

			break;

		case GameType.E_EquipOption.GOLD_AMOUNT :

			strText = ChangeLanguage("@equipInfo20", false);

			break;

		case GameType.E_EquipOption.SKILL_POINT :

			strText = ChangeLanguage("@equipInfo21", false);

			break;

		case GameType.E_EquipOption.FRIEND_HEALTH_POINT :

			strText = ChangeLanguage("@equipInfo22", false);

			break;

		case GameType.E_EquipOption.POTION_RATE :

			strText = ChangeLanguage("@equipInfo23", false);

			break;

		case GameType.E_EquipOption.DASH_DISTANCE :

			strText = ChangeLanguage("@equipInfo24", false);

			break;

		case GameType.E_EquipOption.AVOID_RATE :

			strText = ChangeLanguage("@equipInfo25", false);

			break;

		case GameType.E_EquipOption.LEGEND_DROP_RATE :

			strText = ChangeLanguage("@equipInfo26", false);

			break;

		case GameType.E_EquipOption.GOBLIN_RATE :

			strText = ChangeLanguage("@equipInfo27", false);

			break;

		case GameType.E_EquipOption.ELITE_BOSS_ATTACK_POINT :

			strText = ChangeLanguage("@equipInfo28", false);

			break;

		case GameType.E_EquipOption.FRIEND_EVOLUTION :

			strText = ChangeLanguage("@equipInfo29", false);

			break;

		case GameType.E_EquipOption.DEC_ATTACK_DELAY :

			strText = ChangeLanguage("@equipInfo30", false);

			break;

		case GameType.E_EquipOption.PIERCE_POINT :

			strText = ChangeLanguage("@equipInfo31", false);

			break;

		case GameType.E_EquipOption.RUNE_SLOT :

			strText = ChangeLanguage("@equipInfo32", false);

			break;

		case GameType.E_EquipOption.ATTACK_POINT_ADD :

			strText = ChangeLanguage("@equipInfo33", false);

			break;

		case GameType.E_EquipOption.DEFENSE_POINT_ADD :

			strText = ChangeLanguage("@equipInfo34", false);

			break;

		case GameType.E_EquipOption.POTION_ADD :

			strText = ChangeLanguage("@equipInfo35", false);

			break;

		case GameType.E_EquipOption.ELITE_ATTACK_POINT :

			strText = ChangeLanguage("@equipInfo36", false);

			break;

		case GameType.E_EquipOption.BOSS_ATTACK_POINT :

			strText = ChangeLanguage("@equipInfo37", false);

			break;

		case GameType.E_EquipOption.FIXED_DAMAGE :

			strText = ChangeLanguage("@equipInfo38", false);

			break;

		case GameType.E_EquipOption.HEALTH_POINT_ADD :

			strText = ChangeLanguage("@equipInfo39", false);

			break;

		case GameType.E_EquipOption.CRITICAL_POINT_ADD :

			strText = ChangeLanguage("@equipInfo40", false);

			break;

		case GameType.E_EquipOption.WEAPON_SKILL_COOL_DOWN :

			strText = ChangeLanguage("@equipInfo41", false);

			break;

		case GameType.E_EquipOption.DAMAGE_REDUCTION:
			strText = ChangeLanguage("@equipInfo42", false);
			break;
		}

		return strText;
	}

	/// <summary>
	/// Compares InitValue with a cap from the item's EquipDB row: weapons use AttackPointMax, helms
	/// and armor DefensePointMax, and sub items the cap of the first positive base stat in the
	/// order attack, defense, health. The test is strict, so with a cap of 100 an InitValue of 100
	/// gives false and 101 gives true. Any other type leaves iMax at 0, so any positive InitValue
	/// gives true.
	/// </summary>
	public bool IsTrans(EquipData eData){
		EquipDB eDB = GetEquipDB (eData.EquipId, eData.Type);

		int iMax = 0;

		if (eData.Type == GameType.E_EquipType.WEAPON) {
			iMax = eDB.AttackPointMax;
		} else if (eData.Type == GameType.E_EquipType.SUB) {
			if (eDB.AttackPoint > 0) {
				iMax = eDB.AttackPointMax;
			} else if (eDB.DefensePoint > 0) {
				iMax = eDB.DefensePointMax;
			} else {
				iMax = eDB.HealthPointMax;
			}
		} else if (eData.Type == GameType.E_EquipType.HELM || eData.Type == GameType.E_EquipType.ARMOR) {
			iMax = eDB.DefensePointMax;
		}

		if (eData.InitValue > iMax) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Hands back the stored dictionary itself, so callers' changes show in later lookups; ARMOR
	/// and every type without its own case get armorOptionDBList.
	/// </summary>
	public Dictionary<string, EquipOptionDB> GetEquipOptionDBDic(GameType.E_EquipType eType){
		Dictionary<string, EquipOptionDB> eDic = null;

		switch (eType) {
		case GameType.E_EquipType.WEAPON :
			eDic = weaponOptionDBList;
			break;

		case GameType.E_EquipType.SUB :
			eDic = subOptionDBList;
			break;

		case GameType.E_EquipType.HELM :
			eDic = helmOptionDBList;
			break;

		default :
			eDic = armorOptionDBList;
			break;
		}

		return eDic;
	}

	/// <summary>
	/// Index into goldGoblinDBList, written by SetGGoblinIndex.
	/// </summary>
	public int goldGoblinIndex{get;set;}

	public float GetGGoblinGenTime(){
		// Both bounds come from two fixed slots of globalDBList.
		return Random.Range (globalDBList [44], globalDBList [45]);
	}

	/// <summary>
	/// Weighted pick by SummonRate. With rates 10, 30 and 60 the total is 100, and the int
	/// Random.Range rolls 0 to 99. A roll of 25 is not below the running sum 10 but is below 40, so
	/// the index is 1. An empty list or a zero total leaves index 0.
	/// </summary>
	public void SetGGoblinIndex(){
		int iSumTotalRate = 0;
		for (int i = 0; i < goldGoblinDBList.Count; i++) {
			iSumTotalRate += goldGoblinDBList [i].SummonRate;
		}

		int iIndex = 0;
		int iTempRate = 0;
		int iRate = Random.Range (0, iSumTotalRate);
		for (int i = 0; i < goldGoblinDBList.Count; i++) {
			iTempRate += goldGoblinDBList [i].SummonRate;
		
			if (iRate < iTempRate) {
				iIndex = i;
				break;
			}
		}

		goldGoblinIndex = iIndex;
	}

	public int GetGGoblinGenCount(){
		GoldGoblinDB gDB = goldGoblinDBList [goldGoblinIndex];
		// The +1 makes SummonNumMax reachable, because the int Random.Range excludes its maximum;
		// min 3 and max 5 yield 3, 4 or 5.
		return Random.Range (gDB.SummonNumMin, gDB.SummonNumMax + 1);
	}

	public float GetGGoblinGap(){
		return goldGoblinDBList [goldGoblinIndex].Gab;
	}

	public float GetGGoblinMoveSpeed(GoldGoblinDB gGDB){
		return Random.Range (gGDB.MoveSpeedMin, gGDB.MoveSpeedMax);
	}

	public int GetGGoblinHp(GoldGoblinDB gGDB){
		// Same +1 as the spawn count, so HpMax itself can be rolled.
		return Random.Range (gGDB.HpMin, gGDB.HpMax + 1);
	}

	public int GetGGoblinTouchCount(GoldGoblinDB gGDB){
		// Reads the entry chosen by the last SetGGoblinIndex call.
		return goldGoblinDBList [goldGoblinIndex].TouchCount;
	}

	public MainScene GetMainSceneComponent(){
		Scene scene = SceneManager.GetActiveScene ();

		// In any other active scene the method returns null without searching for the object.
		if (scene.name == "MainScene") {
			MainScene mainScene = GameObject.Find ("MainScene").GetComponent<MainScene> ();

			if (mainScene != null) {
				return mainScene;
			}
		}
			
		return null;
	}

	public string GetSpriteNameCostIcon109(string moneyName){
		// Lowercasing makes the match case-insensitive, so Gold resolves like gold; a name with no
		// match returns string.Empty.
		string icon = moneyName.ToLower ();

		if (icon == "gold") {
			return "icon_gold_1";
		}

		if (icon == "ether") {
			return "icon_stone_1";
		}

		if (icon == "stone") {
			return "icon_jam_1";
		}

		if (icon == "awstone") {
			return "anotherstone";
		}

		if (icon == "soul") {
			return "brave_stone";
		}

		if (icon == "potion") {
			return "icon_orb1_on";
		}

		if (icon == "ticket") {
			return "invite_icon";
		}

		return string.Empty;
	}

	public string GetSpriteNameOfBox(string rewardIndex){
		// ContainsKey guards the indexer, which would throw for an unknown key; unknown indexes
		// get string.Empty.
		if (boxInfoDBDic.ContainsKey (rewardIndex)) {
			return boxInfoDBDic [rewardIndex].Icon;
		}

		return string.Empty;
	}

	/// <summary>
	/// Splits the resource text on commas. For each piece containing version, it takes the second
	/// '='-separated part as strClientVersion, so the last matching piece wins. For example,
	/// version=1.2.3 stores 1.2.3 and a clientVersion of 1230.
	/// </summary>
	public void SetSystemSettingInfo(){
		TextAsset textAsset = Resources.Load ("systemSettingInfo") as TextAsset;
		string[] strInfos = textAsset.text.Split(char.Parse(","));

		for(int i=0; i<strInfos.Length; i++){
			if(strInfos[i].Contains("version")){
				string[] strMethods = strInfos[i].Split(char.Parse("="));

				strClientVersion = strMethods[1];

				clientVersion = GetVer (strClientVersion);
			}
		}
	}

	/// <summary>
	/// Drops the dots and appends a zero to a three-digit result: 1.2.3 becomes 123, then 1230,
	/// while 1.2.10 becomes 1210. Empty input returns 0, and non-digit text makes int.Parse throw.
	/// </summary>
	public int GetVer(string version){
		if (version == string.Empty) {
			return 0;
		}

		string strVersion = version.Replace (".", string.Empty);

		if (strVersion.Length == 3) {
			strVersion += "0";
		}

		int iVersion = int.Parse (strVersion);

		return iVersion;
	}
}
