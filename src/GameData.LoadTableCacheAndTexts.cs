/*
 * Loads the game's static data tables from ES2 files in Unity Resources into the GameData
 * collections, then offers lookups that turn those tables into UI text and sprites. LoadDBFromFile
 * must run before any getter here, since ChangeLanguage, GetTxt, GetLoadingText and the dialog
 * getters index the collections it fills. Every text getter reads LangMgr.Instance._eLan and picks
 * a Chi or _chi column for CHI and the default column for any other language. Equipment grades
 * pass through GetGrade, which turns the tables' one-based Grade into the zero-based E_GRADE that
 * the sprite, label and UI-grade helpers switch on.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public partial class GameData
{
	/// <summary>
	/// Reads every table below in one synchronous pass. Each table is handled on its own, so a
	/// missing file leaves only that field with whatever it held before, and the rest still load.
	/// </summary>
	public void LoadDBFromFile()
	{
		Debug.Log("LoadDBFromFile Start.");


		// Each block follows the same pattern: ES2.Exists checks the resources path, Clear empties
		// the collection instance currently in the field, and the load then points the field at a
		// new collection. Because Clear runs on the old instance, any code still holding that
		// reference sees it empty afterward. The field must already be non-null whenever its file
		// exists.
		if (ES2.Exists("Data/GlobalTextDB.bytes?savelocation=resources"))
		{
			this.globalTextDBList.Clear();
			// Keys are the text keys that GetTxt looks up, and each value carries Value and
			// Value_chi.
			this.globalTextDBList = ES2.LoadDictionary<string, GlobalTextDB>("Data/GlobalTextDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/LoadingTextDB.bytes?savelocation=resources"))
		{
			this.loadingTextDBList.Clear();
			// GetLoadingText reads this by position, so the row order in the file decides which
			// index returns which text.
			this.loadingTextDBList = ES2.LoadList<LoadingTextDB>("Data/LoadingTextDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/GlobalDB.bytes?savelocation=resources"))
		{
			this.globalDBList.Clear();
			// Stored as bare floats, so entries can only be reached by index.
			this.globalDBList = ES2.LoadList<float>("Data/GlobalDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/LanguageDB.bytes?savelocation=resources"))
		{
			this.languageDBList.Clear();
			// ChangeLanguage checks this before languageUITextDBList, so a key present in both
			// resolves from this table.
			this.languageDBList = ES2.LoadDictionary<string, LanguageUIDB>("Data/LanguageDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/LanguageUITextDB.bytes?savelocation=resources"))
		{
			this.languageUITextDBList.Clear();
			this.languageUITextDBList = ES2.LoadDictionary<string, LanguageUIDB>("Data/LanguageUITextDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/ArtifactDB.bytes?savelocation=resources"))
		{
			this.artifactDBList.Clear();
			this.artifactDBList = ES2.LoadList<ArtifactDB>("Data/ArtifactDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/BoxRewardDB.bytes?savelocation=resources"))
		{
			this.boxRewardDBList.Clear();
			this.boxRewardDBList = ES2.LoadList<BoxRewardDB>("Data/BoxRewardDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipWeaponDB.bytes?savelocation=resources"))
		{
			this.equipWeaponDBList.Clear();
			// The weapon, sub, helm and armor tables share EquipDB as their value type, so the
			// EquipDB grade helpers below accept entries from any of them.
			this.equipWeaponDBList = ES2.LoadDictionary<string, EquipDB>("Data/EquipWeaponDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipSubDB.bytes?savelocation=resources"))
		{
			this.equipSubDBList.Clear();
			this.equipSubDBList = ES2.LoadDictionary<string, EquipDB>("Data/EquipSubDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipHelmDB.bytes?savelocation=resources"))
		{
			this.equipHelmDBList.Clear();
			this.equipHelmDBList = ES2.LoadDictionary<string, EquipDB>("Data/EquipHelmDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipArmorDB.bytes?savelocation=resources"))
		{
			this.equipArmorDBList.Clear();
			this.equipArmorDBList = ES2.LoadDictionary<string, EquipDB>("Data/EquipArmorDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipEnhanceDB.bytes?savelocation=resources"))
		{
			this.equipEnhanceDBList.Clear();
			this.equipEnhanceDBList = ES2.LoadList<EquipEnhanceDB>("Data/EquipEnhanceDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipEnhanceCostDB.bytes?savelocation=resources"))
		{
			this.equipEnhanceCostDBList.Clear();
			this.equipEnhanceCostDBList = ES2.LoadList<EquipEnhanceCostDB>("Data/EquipEnhanceCostDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/OptionNumDB.bytes?savelocation=resources"))
		{
			this.optionNumDBList.Clear();
			this.optionNumDBList = ES2.LoadList<OptionNumDB>("Data/OptionNumDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipOptionWeaponDB.bytes?savelocation=resources"))
		{
			this.weaponOptionDBList.Clear();
			// The four equipment option tables are string-keyed dictionaries of EquipOptionDB.
			this.weaponOptionDBList = ES2.LoadDictionary<string, EquipOptionDB>("Data/EquipOptionWeaponDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipOptionSubDB.bytes?savelocation=resources"))
		{
			this.subOptionDBList.Clear();
			this.subOptionDBList = ES2.LoadDictionary<string, EquipOptionDB>("Data/EquipOptionSubDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipOptionHelmDB.bytes?savelocation=resources"))
		{
			this.helmOptionDBList.Clear();
			this.helmOptionDBList = ES2.LoadDictionary<string, EquipOptionDB>("Data/EquipOptionHelmDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipOptionArmorDB.bytes?savelocation=resources"))
		{
			this.armorOptionDBList.Clear();
			this.armorOptionDBList = ES2.LoadDictionary<string, EquipOptionDB>("Data/EquipOptionArmorDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EnhanceAddOptionDB.bytes?savelocation=resources"))
		{
			this.enhanceAddOptionDBList.Clear();
			this.enhanceAddOptionDBList = ES2.LoadList<EnhanceAddOptionDB>("Data/EnhanceAddOptionDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/OptionDescDB.bytes?savelocation=resources"))
		{
			this.optionDescDBList.Clear();
			this.optionDescDBList = ES2.LoadDictionary<string, OptionDescDB>("Data/OptionDescDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EquipSetDB.bytes?savelocation=resources"))
		{
			this.equipSetDBList.Clear();
			this.equipSetDBList = ES2.LoadDictionary<string, EquipSetDB>("Data/EquipSetDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/FriendDB.bytes?savelocation=resources"))
		{
			this.unitFriendDBList.Clear();
			this.unitFriendDBList = ES2.LoadDictionary<string, FriendDB>("Data/FriendDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/FriendEnhanceDB.bytes?savelocation=resources"))
		{
			this.friendEnhanceDBList.Clear();
			this.friendEnhanceDBList = ES2.LoadList<FriendEnhanceDB>("Data/FriendEnhanceDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/PubDB.bytes?savelocation=resources"))
		{
			this.pubDBList.Clear();
			this.pubDBList = ES2.LoadDictionary<string, PubDB>("Data/PubDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/HeroDialogDB.bytes?savelocation=resources"))
		{
			this.heroDialogDBList.Clear();
			// GetHeroDialogText reads these rows by index.
			this.heroDialogDBList = ES2.LoadList<HeroDialogDB>("Data/HeroDialogDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/HeroLevelDB.bytes?savelocation=resources"))
		{
			this.heroLevelDBList.Clear();
			this.heroLevelDBList = ES2.LoadList<HeroLevelDB>("Data/HeroLevelDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/MagicDB.bytes?savelocation=resources"))
		{
			// Unlike the other blocks, these three skip Clear. The previous list instance keeps
			// its contents, and only the field is repointed.
			this.magicDBList = ES2.LoadList<MagicDB>("Data/MagicDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/MaterialDB.bytes?savelocation=resources"))
		{
			this.materialDBList = ES2.LoadList<MaterialDB>("Data/MaterialDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/MagicKeyDB.bytes?savelocation=resources"))
		{
			this.magicKeyDBList = ES2.LoadList<MagicKeyDB>("Data/MagicKeyDB.bytes?savelocation=resources");
		}
			
		if (ES2.Exists("Data/MonDB.bytes?savelocation=resources"))
		{
			this.unitMonDBList.Clear();
			this.unitMonDBList = ES2.LoadDictionary<string, MonDB>("Data/MonDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/MonDropDB.bytes?savelocation=resources"))
		{
			this.monDropDBList.Clear();
			this.monDropDBList = ES2.LoadList<MonDropDB>("Data/MonDropDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/RebirthDB.bytes?savelocation=resources"))
		{
			this.rebirthDBList.Clear();
			this.rebirthDBList = ES2.LoadList<RebirthDB>("Data/RebirthDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/ShopDB.bytes?savelocation=resources"))
		{
			this.shopDBList.Clear();
			this.shopDBList = ES2.LoadList<ShopDB>("Data/ShopDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/NewShopDB.bytes?savelocation=resources"))
		{
			this.newShopDBList.Clear();
			this.newShopDBList = ES2.LoadList<NewShopDB>("Data/NewShopDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/GameSpeedDB.bytes?savelocation=resources"))
		{
			this.gameSpeedDBList.Clear();
			// Keyed by int rather than string.
			this.gameSpeedDBList = ES2.LoadDictionary<int, GameSpeedDB>("Data/GameSpeedDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/MainSpeechEntryDB.bytes?savelocation=resources"))
		{
			this.mainSpeechEntryDBList.Clear();
			// Main speech and regular speech are kept as separate entry/line pairs of the same
			// types. GetSpeechTextName and GetSpeechTextDialogue take the list as a parameter, so
			// either SpeechDB list can be passed to them.
			this.mainSpeechEntryDBList = ES2.LoadDictionary<string, SpeechEntryDB>("Data/MainSpeechEntryDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/MainSpeechDB.bytes?savelocation=resources"))
		{
			this.mainSpeechDBList.Clear();
			this.mainSpeechDBList = ES2.LoadList<SpeechDB>("Data/MainSpeechDB.bytes?savelocation=resources");
		}


		if (ES2.Exists("Data/SpeechEntryDB.bytes?savelocation=resources"))
		{
			this.speechEntryDBList.Clear();
			this.speechEntryDBList = ES2.LoadDictionary<string, SpeechEntryDB>("Data/SpeechEntryDB.bytes?savelocation=resources");
		}
			
		if (ES2.Exists("Data/SpeechDB.bytes?savelocation=resources"))
		{
			this.speechDBList.Clear();
			this.speechDBList = ES2.LoadList<SpeechDB>("Data/SpeechDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/ChallengeTierDB.bytes?savelocation=resources"))
		{
			this.challengeTierDBList.Clear();
			this.challengeTierDBList = ES2.LoadList<TierDB>("Data/ChallengeTierDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/StageAbilityDB.bytes?savelocation=resources"))
		{
			this.stageAbilityDBList.Clear();
			this.stageAbilityDBList = ES2.LoadList<StageAbilityDB>("Data/StageAbilityDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/StageEntryDB.bytes?savelocation=resources"))
		{
			this.stageEntryDBList.Clear();
			this.stageEntryDBList = ES2.LoadList<StageEntryDB>("Data/StageEntryDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/StageWeightDB.bytes?savelocation=resources"))
		{
			this.stageWeightDBList.Clear();
			this.stageWeightDBList = ES2.LoadList<StageWeightDB>("Data/StageWeightDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/ChallengeEntryDB.bytes?savelocation=resources"))
		{
			this.challengeEntryDBList.Clear();
			// Uses the same StageEntryDB row type as stageEntryDBList, but stored as a
			// string-keyed dictionary rather than a list.
			this.challengeEntryDBList = ES2.LoadDictionary<string, StageEntryDB>("Data/ChallengeEntryDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/GoblinStageEntryDB.bytes?savelocation=resources"))
		{
			this.goblinStageEntryDBList.Clear();
			this.goblinStageEntryDBList = ES2.LoadList<StageEntryDB>("Data/GoblinStageEntryDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/FriendDialogDB.bytes?savelocation=resources"))
		{
			this.friendDialogDBList.Clear();
			// The three dialog dictionaries share UnitDialogDB and are read by key in
			// GetFriendDialogText, GetBossDialogText and GetEliteDialogText.
			this.friendDialogDBList = ES2.LoadDictionary<string, UnitDialogDB>("Data/FriendDialogDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/BossDialogDB.bytes?savelocation=resources"))
		{
			this.bossDialogDBList.Clear();
			this.bossDialogDBList = ES2.LoadDictionary<string, UnitDialogDB>("Data/BossDialogDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/EliteDialogDB.bytes?savelocation=resources"))
		{
			this.eliteDialogDBList.Clear();
			this.eliteDialogDBList = ES2.LoadDictionary<string, UnitDialogDB>("Data/EliteDialogDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/WaveEntryDB.bytes?savelocation=resources"))
		{
			this.waveEntryDBList.Clear();
			this.waveEntryDBList = ES2.LoadList<WaveEntryDB>("Data/WaveEntryDB.bytes?savelocation=resources");
		}
			
		if (ES2.Exists("Data/WaveTypeDB.bytes?savelocation=resources"))
		{
			this.waveTypeDBList.Clear();
			this.waveTypeDBList = ES2.LoadList<WaveTypeDB>("Data/WaveTypeDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/MonEntryDB.bytes?savelocation=resources"))
		{
			this.monEntryDBList.Clear();
			this.monEntryDBList = ES2.LoadList<MonEntryDB>("Data/MonEntryDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/MonExtraEntryDB.bytes?savelocation=resources"))
		{
			this.monExtraEntryDBList.Clear();
			// Uses the same MonEntryDB row type as monEntryDBList.
			this.monExtraEntryDBList = ES2.LoadList<MonEntryDB>("Data/MonExtraEntryDB.bytes?savelocation=resources");
		}
			
		if (ES2.Exists("Data/BoxLockDB.bytes?savelocation=resources"))
		{
			this.boxLockDBList.Clear();
			this.boxLockDBList = ES2.LoadList<BoxLockDB>("Data/BoxLockDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/RandomBoxDB.bytes?savelocation=resources"))
		{
			this.randomboxDBList.Clear();
			this.randomboxDBList = ES2.LoadList<RandomBoxDB>("Data/RandomBoxDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/AvatarWeaponDB.bytes?savelocation=resources"))
		{
			this.avatarWeaponDBList.Clear();
			this.avatarWeaponDBList = ES2.LoadDictionary<string, AvatarDB>("Data/AvatarWeaponDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/AvatarSubDB.bytes?savelocation=resources"))
		{
			this.avatarSubDBList.Clear();
			this.avatarSubDBList = ES2.LoadDictionary<string, AvatarDB>("Data/AvatarSubDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/AvatarHelmDB.bytes?savelocation=resources"))
		{
			this.avatarHelmDBList.Clear();
			this.avatarHelmDBList = ES2.LoadDictionary<string, AvatarDB>("Data/AvatarHelmDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/AvatarArmorDB.bytes?savelocation=resources"))
		{
			this.avatarArmorDBList.Clear();
			this.avatarArmorDBList = ES2.LoadDictionary<string, AvatarDB>("Data/AvatarArmorDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/AvatarOptionWeaponDB.bytes?savelocation=resources"))
		{
			this.avatarWeaponOptionDBList.Clear();
			// The avatar option tables reuse EquipOptionDB but load as lists, whereas the
			// equipment option tables above load as dictionaries.
			this.avatarWeaponOptionDBList = ES2.LoadList<EquipOptionDB>("Data/AvatarOptionWeaponDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/AvatarOptionSubDB.bytes?savelocation=resources"))
		{
			this.avatarSubOptionDBList.Clear();
			this.avatarSubOptionDBList = ES2.LoadList<EquipOptionDB>("Data/AvatarOptionSubDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/AvatarOptionHelmDB.bytes?savelocation=resources"))
		{
			this.avatarHelmOptionDBList.Clear();
			this.avatarHelmOptionDBList = ES2.LoadList<EquipOptionDB>("Data/AvatarOptionHelmDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/AvatarOptionArmorDB.bytes?savelocation=resources"))
		{
			this.avatarArmorOptionDBList.Clear();
			this.avatarArmorOptionDBList = ES2.LoadList<EquipOptionDB>("Data/AvatarOptionArmorDB.bytes?savelocation=resources");
		}


		if (ES2.Exists("Data/New_StageDropDB.bytes?savelocation=resources"))
		{
			this.newStageDropDBList.Clear();
			this.newStageDropDBList = ES2.LoadList<New_StageDropDB>("Data/New_StageDropDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/New_DungeonDropDB.bytes?savelocation=resources"))
		{
			this.newDungeonDropDBList.Clear();
			this.newDungeonDropDBList = ES2.LoadList<New_DungeonDropDB>("Data/New_DungeonDropDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/New_RewardDB.bytes?savelocation=resources"))
		{
			this.newRewardDBList.Clear();
			this.newRewardDBList = ES2.LoadList<New_RewardDB>("Data/New_RewardDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/New_BossDungeonDropDB.bytes?savelocation=resources"))
		{
			this.newBossDungeonDropDBDic.Clear();
			// Int-keyed, like gameSpeedDBList.
			this.newBossDungeonDropDBDic = ES2.LoadDictionary<int, New_BossDungeonDropDB>("Data/New_BossDungeonDropDB.bytes?savelocation=resources");
		}

		if (ES2.Exists("Data/BoxInfoDB.bytes?savelocation=resources"))
		{
			this.boxInfoDBDic.Clear();
			this.boxInfoDBDic = ES2.LoadDictionary<string, BoxInfoDB>("Data/BoxInfoDB.bytes?savelocation=resources");
		}

		if(ES2.Exists("Data/GoldGoblinDB.bytes?savelocation=resources"))
		{
			this.goldGoblinDBList.Clear();
			this.goldGoblinDBList = ES2.LoadList<GoldGoblinDB>("Data/GoldGoblinDB.bytes?savelocation=resources");
		}

		// Logged even if some files were absent, because missing tables are skipped without any
		// message.
		Debug.Log("LoadDBFromFile Complete.");
	}
	/// <summary>
	/// Maps an equipment id to its slot by prefix. The checks do not depend on their order, because
	/// "WS_" does not start with "W_": for "WS_12", "W_" fails at the second character and the SUB
	/// case matches. An id with none of the four prefixes gets ALL, and a null id throws
	/// NullReferenceException from StartsWith.
	/// </summary>
	public GameType.E_EquipType GetEquipType(string equipId)
	{	
		if (equipId.StartsWith("W_"))
			return GameType.E_EquipType.WEAPON;
		if (equipId.StartsWith("WS_"))
			return GameType.E_EquipType.SUB;
		if (equipId.StartsWith("H_"))
			return GameType.E_EquipType.HELM;
		if (equipId.StartsWith("A_"))
			return GameType.E_EquipType.ARMOR;

		return GameType.E_EquipType.ALL;
	}
		
	/// <summary>
	/// Takes the zero-based E_GRADE and builds the sprite name from eGrade + 1, which restores the
	/// table's one-based Grade. An item with Grade 3 becomes E_GRADE 2 and gets sprite "GRADE_3".
	/// Enum values of 0 or below, meaning stored Grade 1 or less, hide the sprite instead. A null
	/// sprite is ignored.
	/// </summary>
	void SetUIIconGrade(UISprite spr_grade, GameType.E_GRADE eGrade)
	{
		if (spr_grade != null)
		{
			if ((int)eGrade >= 1)
			{
				spr_grade.spriteName = "GRADE_" + ((int)(eGrade + 1)).ToString();
				spr_grade.gameObject.SetActive(true);
			}
			else
			{
				spr_grade.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Takes the one-based grade directly. A grade of 1 therefore shows "GRADE_1" here, while the
	/// E_GRADE overload hides the sprite for the same stored Grade 1.
	/// </summary>
	public void SetIconGrade(UISprite spr_grade, int grade)
	{
		if (spr_grade != null)
		{
			if (grade >= 1)
			{
				spr_grade.spriteName = "GRADE_" + grade;
				spr_grade.gameObject.SetActive(true);
			}
			else
			{
				spr_grade.gameObject.SetActive(false);
			}
		}
	}
		
	/// <summary>
	/// Converts the table's Grade through GetGrade, so this overload follows the same show/hide
	/// rule as the private E_GRADE version.
	/// </summary>
	public void SetUIIconGrade(UISprite spr_grade, EquipDB eDB)
	{
		SetUIIconGrade(spr_grade, GetGrade(eDB));
	}
		
	public void SetUIIconGrade(UISprite spr_grade, EquipData eData)
	{
		SetUIIconGrade(spr_grade, GetGrade(eData));
	}
		
	/// <summary>
	/// The stored Grade is one-based while E_GRADE is zero-based, so every GetGrade overload
	/// subtracts one: Grade 1 becomes enum value 0. A null argument throws on the property access.
	/// Values outside the enum still cast without error, and in the switches below they leave the
	/// result as an empty string.
	/// </summary>
	public GameType.E_GRADE GetGrade(EquipSetDB db)
	{
		return (GameType.E_GRADE)(db.Grade - 1);
	}

	public GameType.E_GRADE GetGrade(EquipData equip)
	{
		return (GameType.E_GRADE)(equip.Grade - 1);
	}

	public GameType.E_GRADE GetGrade(EquipDB eDB)
	{
		return (GameType.E_GRADE)(eDB.Grade - 1);
	}
		
	/// <summary>
	/// Grades share icons in pairs, SDIVINE with HELL and RARE with LEGEND. NORMAL and any unlisted
	/// value return an empty string.
	/// </summary>
	public string GetStarSpriteName(EquipData data)
	{
		string result = string.Empty;
		GameType.E_GRADE grade = GetGrade(data);
		switch (grade)
		{
		case GameType.E_GRADE.SDIVINE:
		case GameType.E_GRADE.HELL:
			result = "icon_star_2";
			break;
		case GameType.E_GRADE.DIVINE:
			result = "icon_divine_star";
			break;
		case GameType.E_GRADE.ANCIENT:
			result = "icon_ancient_star";
			break;
		case GameType.E_GRADE.RARE:
		case GameType.E_GRADE.LEGEND:
			result = "icon_legent_star";
			break;
		}

		return result;
	}

	/// <summary>
	/// HELL, SDIVINE and DIVINE all give the same box icon. NORMAL or an unlisted grade returns an
	/// empty string.
	/// </summary>
	public string GetBoxSpriteName(EquipSetDB equipSet)
	{
		string result = string.Empty;
		GameType.E_GRADE grade = GetGrade(equipSet);
		switch (grade)
		{
		case GameType.E_GRADE.HELL:
			result = "divinebox_icon";
			break;
		case GameType.E_GRADE.SDIVINE:
			result = "divinebox_icon";
			break;
		case GameType.E_GRADE.DIVINE:
			result = "divinebox_icon";
			break;
		case GameType.E_GRADE.ANCIENT:
			result = "icon_box_devil";
			break;
		case GameType.E_GRADE.LEGEND:
			result = "icon_goldgoblinbox";
			break;
		case GameType.E_GRADE.RARE:
			result = "icon_box_legend";
			break;
		}

		return result;
	}
		
	/// <summary>
	/// Returns fixed labels that never pass through GetTxt, so they read the same in every
	/// language. An unlisted grade returns an empty string.
	/// </summary>
	public string GetTextOfGrade(EquipData equip)
	{
		string result = string.Empty;

		GameType.E_GRADE grade = GetGrade(equip);
		switch (grade)
		{
		case GameType.E_GRADE.HELL:
			result = "HELL";
			break;
		case GameType.E_GRADE.SDIVINE:
			result = "S.DIVINE";
			break;
		case GameType.E_GRADE.DIVINE:
			result = "DIVINE";
			break;
		case GameType.E_GRADE.ANCIENT:
			result = "ANCIENT";
			break;
		case GameType.E_GRADE.LEGEND:
			result = "LEGEND";
			break;
		case GameType.E_GRADE.RARE:
			result = "RARE";
			break;
		case GameType.E_GRADE.NORMAL:
			result = "NORMAL";
			break;
		}
			
		return result;
	}

	/// <summary>
	/// Localized set names come from globalTextDBList through GetTxt, so a missing text key also
	/// yields an empty string. NORMAL has its own case but leaves the result empty.
	/// </summary>
	string GetTextSetOfGrade(GameType.E_GRADE grade)
	{
		string result = string.Empty;

		switch (grade)
		{
		case GameType.E_GRADE.HELL:
			result = GetTxt("TXT_HELL_SET");
			break;
		case GameType.E_GRADE.SDIVINE:
			result = GetTxt("TXT_SDIVINE_SET");
			break;
		case GameType.E_GRADE.DIVINE:
			result = GetTxt("TXT_DIVINE_SET");
			break;
		case GameType.E_GRADE.ANCIENT:
			result = GetTxt("TXT_ANCIENT_SET");
			break;
		case GameType.E_GRADE.LEGEND:
			result = GetTxt("TXT_LEGEND_SET");
			break;
		case GameType.E_GRADE.RARE:
			result = GetTxt("TXT_RARE_SET");
			break;
		case GameType.E_GRADE.NORMAL:
			break;
		}

		return result;
	}
		
	/// <summary>
	/// Converts the set's stored Grade to E_GRADE before choosing the localized text.
	/// </summary>
	public string GetTextSetOfGrade(EquipSetDB equipSet)
	{
		return GetTextSetOfGrade(GetGrade(equipSet));
	}
		
	/// <summary>
	/// Sets the label's font through LangMgr first, then assigns the text resolved by
	/// ChangeLanguage. noAt is passed through, so keys without a leading "@" can still be
	/// translated.
	/// </summary>
	public void SetLabelLanguage(UILabel lb, string keyVal, bool noAt = false)
	{
		LangMgr.Instance.SetUILabelFont(lb);
		lb.text = ChangeLanguage(keyVal, noAt);
	}

	/// <summary>
	/// Applies the same font step as SetLabelLanguage, but assigns the string as given with no
	/// table lookup.
	/// </summary>
	public void SetStringLanguage(UILabel lb, string str)
	{
		LangMgr.Instance.SetUILabelFont(lb);
		lb.text = str;
	}
		
	public string ChangeLanguage(string value, bool noAt = false)
	{
		if (value.StartsWith("@") == true || noAt == true)
		{
			if (this.languageDBList.ContainsKey(value))
			{
				switch (LangMgr.Instance._eLan)
				{
				default:
					value = this.languageDBList[value].Kor;
					break;
				case LangMgr.E_Lan.CHI:
					value = this.languageDBList[value].Chi;
					break;
				}
			}
			else if (this.languageUITextDBList.ContainsKey(value))
			{
				switch (LangMgr.Instance._eLan)
				{
				default:
					value = this.languageUITextDBList[value].Kor;
					break;
				case LangMgr.E_Lan.CHI:
					value = this.languageUITextDBList[value].Chi;
					break;
				}
			}
			else
			{
				// Only a miss is logged. value keeps its original text, leading "@" included, so
				// the caller gets the key itself back.
				PLogger.Log("changeLanguage no key: " + value);
			}
		}

		return value;
	}
		
	/// <summary>
	/// index must be within loadingTextDBList, or the list indexer throws
	/// ArgumentOutOfRangeException. There is no fallback text.
	/// </summary>
	public string GetLoadingText(int index)
	{
		switch (LangMgr.Instance._eLan)
		{
		default:
			return this.loadingTextDBList[index].Text;
		case LangMgr.E_Lan.CHI:
			return this.loadingTextDBList[index].Text_chi;
		}
	}

	/// <summary>
	/// Unlike ChangeLanguage, a missing key is not logged and yields an empty string rather than
	/// the key. Languages other than CHI read Value.
	/// </summary>
	public string GetTxt(string key)
	{
		if (this.globalTextDBList.ContainsKey(key))
		{
			switch (LangMgr.Instance._eLan)
			{
			default:
				return this.globalTextDBList[key].Value;
			case LangMgr.E_Lan.CHI:
				return this.globalTextDBList[key].Value_chi;
			}
		}

		return string.Empty;
	}
		
	/// <summary>
	/// The list is passed in, so this works for mainSpeechDBList or speechDBList alike. index must
	/// be in range for that list.
	/// </summary>
	public string GetSpeechTextName(List<SpeechDB> sDBList, int index)
	{
		switch (LangMgr.Instance._eLan)
		{
		default:
			return sDBList[index].Name;
		case LangMgr.E_Lan.CHI:
			return sDBList[index].Name_chi;
		}
	}
		
	/// <summary>
	/// Same language rule as GetSpeechTextName, but reads the Dialog or Dialog_chi column.
	/// </summary>
	public string GetSpeechTextDialogue(List<SpeechDB> sDBList, int index)
	{
		switch (LangMgr.Instance._eLan)
		{
		default:
			return sDBList[index].Dialog;
		case LangMgr.E_Lan.CHI:
			return sDBList[index].Dialog_chi;
		}
	}

	/// <summary>
	/// Both language branches check the types in the same order. Any type other than ObtainBox,
	/// Attack, Hited or Normal returns the Die column. index must be within heroDialogDBList.
	/// </summary>
	public string GetHeroDialogText(E_HeroDialog type, int index)
	{
		switch (LangMgr.Instance._eLan)
		{
		default:
			if (type == E_HeroDialog.ObtainBox)
			{
				return this.heroDialogDBList[index].ObtainBox;
			}
			if (type == E_HeroDialog.Attack)
			{
				return this.heroDialogDBList[index].Attack;
			}
			if (type == E_HeroDialog.Hited)
			{
				return this.heroDialogDBList[index].Hited;
			}
			if (type == E_HeroDialog.Normal)
			{
				return this.heroDialogDBList[index].Normal;
			}
			return this.heroDialogDBList[index].Die;
		case LangMgr.E_Lan.CHI:
			if (type == E_HeroDialog.ObtainBox)
			{
				return this.heroDialogDBList[index].ObtainBox_chi;
			}
			if (type == E_HeroDialog.Attack)
			{
				return this.heroDialogDBList[index].Attack_chi;
			}
			if (type == E_HeroDialog.Hited)
			{
				return this.heroDialogDBList[index].Hited_chi;
			}
			if (type == E_HeroDialog.Normal)
			{
				return this.heroDialogDBList[index].Normal_chi;
			}
			return this.heroDialogDBList[index].Die_chi;
		}
	}

	/// <summary>
	/// The key must exist in friendDialogDBList, or the indexer throws KeyNotFoundException.
	/// E_FriendDialog.Normal maps to the Normal column, and any type other than Normal or Normal2 gets
	/// Normal3.
	/// </summary>
	public string GetFriendDialogText(E_FriendDialog type, string key)
	{
		switch (LangMgr.Instance._eLan)
		{
		default:
			if (type == E_FriendDialog.Normal)
			{
				return this.friendDialogDBList[key].Normal;
			}
			if (type == E_FriendDialog.Normal2)
			{
				return this.friendDialogDBList[key].Normal2;
			}
			return this.friendDialogDBList[key].Normal3;
		// Mirrors the default branch, reading the _chi columns.
		case LangMgr.E_Lan.CHI:
			if (type == E_FriendDialog.Normal)
			{
				return this.friendDialogDBList[key].Normal_chi;
			}
			if (type == E_FriendDialog.Normal2)
			{
				return this.friendDialogDBList[key].Normal2_chi;
			}
			return this.friendDialogDBList[key].Normal3_chi;
		}
	}

	/// <summary>
	/// key must exist in bossDialogDBList, or the indexer throws KeyNotFoundException. Start,
	/// Attack and Hited map to their own columns, and every other type maps to Die, with the _chi
	/// columns under CHI.
	/// </summary>
	public string GetBossDialogText(E_UnitDialog type, string key)
	{
		switch (LangMgr.Instance._eLan)
		{
		default:
			if (type == E_UnitDialog.Start)
			{
				return this.bossDialogDBList[key].Start;
			}
			if (type == E_UnitDialog.Attack)
			{
				return this.bossDialogDBList[key].Attack;
			}
			if (type == E_UnitDialog.Hited)
			{
				return this.bossDialogDBList[key].Hited;
			}
			return this.bossDialogDBList[key].Die;
		case LangMgr.E_Lan.CHI:
			if (type == E_UnitDialog.Start)
			{
				return this.bossDialogDBList[key].Start_chi;
			}
			if (type == E_UnitDialog.Attack)
			{
				return this.bossDialogDBList[key].Attack_chi;
			}
			if (type == E_UnitDialog.Hited)
			{
				return this.bossDialogDBList[key].Hited_chi;
			}
			return this.bossDialogDBList[key].Die_chi;
		}
	}

	/// <summary>
	/// Same mapping as GetBossDialogText, but reads eliteDialogDBList.
	/// </summary>
	public string GetEliteDialogText(E_UnitDialog type, string key)
	{
		switch (LangMgr.Instance._eLan)
		{
		default:
			if (type == E_UnitDialog.Start)
			{
				return this.eliteDialogDBList[key].Start;
			}
			if (type == E_UnitDialog.Attack)
			{
				return this.eliteDialogDBList[key].Attack;
			}
			if (type == E_UnitDialog.Hited)
			{
				return this.eliteDialogDBList[key].Hited;
			}
			return this.eliteDialogDBList[key].Die;
		case LangMgr.E_Lan.CHI:
			if (type == E_UnitDialog.Start)
			{
				return this.eliteDialogDBList[key].Start_chi;
			}
			if (type == E_UnitDialog.Attack)
			{
				return this.eliteDialogDBList[key].Attack_chi;
			}
			if (type == E_UnitDialog.Hited)
			{
				return this.eliteDialogDBList[key].Hited_chi;
			}
			return this.eliteDialogDBList[key].Die_chi;
		}
	}
		
	#region GradeStar
	/// <summary>
	/// Deactivates every child of trf_grade. SetUIGrade only turns one child on and never turns any
	/// off, so call this first when the same grade transform is reused.
	/// </summary>
	public void HideUIGrade(Transform trf_grade)
	{
		for (int i = 0; i < trf_grade.childCount; i++)
		{
			trf_grade.GetChild(i).gameObject.SetActive(false);
		}
	}
		
	/// <summary>
	/// Activates the child at index E_GRADE - 1, which is the stored Grade minus two: Grade 4 gives
	/// E_GRADE 3 and child 2. An E_GRADE below 1 (stored Grade 1 or less) changes nothing. The
	/// transform needs more than E_GRADE - 1 children, or GetChild fails.
	/// </summary>
	public void SetUIGrade(Transform trf_grade, EquipData eData)
	{
		GameType.E_GRADE grade = GetGrade(eData);
		if ((int)grade < 1)
			return;
		trf_grade.GetChild((int)grade - 1).gameObject.SetActive(true);
	}
	#endregion
}
