/*
 * Fills ES2's shared type table, ES2TypeManager.types, with handler objects for engine, primitive
 * and game data types, and defines handlers that serialize game records field by field. Init
 * rebuilds the table, then sets ES2.initialised. A throwaway ES2Init component calls Init from
 * Awake and removes its own GameObject in Start. Each handler's Write emits fields in a fixed
 * order, and its two-argument Read consumes them in that same order with matching types, so the
 * two lists must always change together. The one-argument Read builds a new instance and hands it
 * to the two-argument overload.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// Makes Awake and Start run in edit mode as well as in play mode, so the table also gets filled
/// while working in the editor.
/// </summary>
[ExecuteInEditMode]
public class ES2Init : MonoBehaviour
{
	/// <summary>
	/// Awake runs before this object's Start, so the table is filled before the GameObject is torn
	/// down.
	/// </summary>
	public void Awake()
	{
		Init();
	}

	/// <summary>
	/// The component exists only to trigger Init. After Awake it has no further use, so it removes
	/// the whole GameObject it sits on.
	/// </summary>
	public void Start()
	{
		// Unity does not allow the deferred Destroy in edit mode, which this class can run in, so
		// the editor path uses DestroyImmediate. A built player uses the normal deferred Destroy.
		if(Application.isEditor)
			DestroyImmediate(gameObject);
		else
			Destroy(gameObject);
	}
	
	// Call this to initialise the ES2Type dictionary before using any ES2 Save/Load functions.
	public static void Init()
	{
		// Each call replaces the whole dictionary, so handlers registered by earlier calls or by
		// other code are dropped. The table holds only what the lines below add. Assigning through
		// the indexer instead of Add means a repeated key overwrites rather than throws.
		ES2TypeManager.types = new Dictionary<Type, ES2Type>();
		// Each entry maps a runtime Type to one handler instance. Serialization of that type is
		// delegated to this instance, so one object is shared by every save and load of the type.
		ES2TypeManager.types[typeof(Vector2)] = new ES2_Vector2();
		ES2TypeManager.types[typeof(Vector3)] = new ES2_Vector3();
		ES2TypeManager.types[typeof(Vector4)] = new ES2_Vector4();
		ES2TypeManager.types[typeof(Texture2D)] = new ES2_Texture2D();
		ES2TypeManager.types[typeof(Quaternion)] = new ES2_Quaternion();
		ES2TypeManager.types[typeof(Mesh)] = new ES2_Mesh();
		ES2TypeManager.types[typeof(Color)] = new ES2_Color();
		ES2TypeManager.types[typeof(Color32)] = new ES2_Color32();
		ES2TypeManager.types[typeof(Material)] = new ES2_Material();
		ES2TypeManager.types[typeof(Rect)] = new ES2_Rect();
		ES2TypeManager.types[typeof(UnityEngine.Bounds)] = new ES2_Bounds();
		ES2TypeManager.types[typeof(Transform)] = new ES2_Transform();
		ES2TypeManager.types[typeof(BoxCollider)] = new ES2_BoxCollider();
		ES2TypeManager.types[typeof(CapsuleCollider)] = new ES2_CapsuleCollider();
		ES2TypeManager.types[typeof(SphereCollider)] = new ES2_SphereCollider();
		ES2TypeManager.types[typeof(MeshCollider)] = new ES2_MeshCollider();
		ES2TypeManager.types[typeof(bool)] = new ES2_bool();
		ES2TypeManager.types[typeof(byte)] = new ES2_byte();
		ES2TypeManager.types[typeof(char)] = new ES2_char();
		ES2TypeManager.types[typeof(decimal)] = new ES2_decimal();
		ES2TypeManager.types[typeof(double)] = new ES2_double();
		ES2TypeManager.types[typeof(float)] = new ES2_float();
		ES2TypeManager.types[typeof(int)] = new ES2_int();
		ES2TypeManager.types[typeof(long)] = new ES2_long();
		ES2TypeManager.types[typeof(short)] = new ES2_short();
		ES2TypeManager.types[typeof(string)] = new ES2_string();
		ES2TypeManager.types[typeof(uint)] = new ES2_uint();
		ES2TypeManager.types[typeof(ulong)] = new ES2_ulong();
		ES2TypeManager.types[typeof(ushort)] = new ES2_ushort();
		// One handler is registered under System.Enum itself rather than under each concrete enum
		// type.
		ES2TypeManager.types[typeof(Enum)] = new ES2_Enum();
		ES2TypeManager.types[typeof(Matrix4x4)] = new ES2_Matrix4x4();
		ES2TypeManager.types[typeof(BoneWeight)] = new ES2_BoneWeight();
		ES2TypeManager.types[typeof(sbyte)] = new ES2_sbyte();
		ES2TypeManager.types[typeof(GradientAlphaKey)] = new ES2_GradientAlphaKey();
		ES2TypeManager.types[typeof(GradientColorKey)] = new ES2_GradientColorKey();
		ES2TypeManager.types[typeof(Gradient)] = new ES2_Gradient();
		ES2TypeManager.types[typeof(Sprite)] = new ES2_Sprite();
		// From here on the entries use the ES2UserType_ handlers, some defined below, which read
		// and write game record classes field by field.
		ES2TypeManager.types[typeof(AnotherWorldCostDB)] = new ES2UserType_AnotherWorldCostDB();
		ES2TypeManager.types[typeof(ArtifactDB)] = new ES2UserType_ArtifactDB();
		ES2TypeManager.types[typeof(AvatarDB)] = new ES2UserType_AvatarDB();
		ES2TypeManager.types[typeof(AvatarData)] = new ES2UserType_AvatarData();
		ES2TypeManager.types[typeof(AvatarShopDB)] = new ES2UserType_AvatarShopDB();
		ES2TypeManager.types[typeof(BoxData)] = new ES2UserType_BoxData();
		ES2TypeManager.types[typeof(BoxInfoDB)] = new ES2UserType_BoxInfoDB();
		ES2TypeManager.types[typeof(BoxLockDB)] = new ES2UserType_BoxLockDB();
		ES2TypeManager.types[typeof(BoxRewardDB)] = new ES2UserType_BoxRewardDB();
		ES2TypeManager.types[typeof(CollectEquiptData)] = new ES2UserType_CollectEquiptData();
		ES2TypeManager.types[typeof(EnhanceAddOptionDB)] = new ES2UserType_EnhanceAddOptionDB();
		ES2TypeManager.types[typeof(EquipDB)] = new ES2UserType_EquipDB();
		ES2TypeManager.types[typeof(EquipData)] = new ES2UserType_EquipData();
		ES2TypeManager.types[typeof(EquipEnhanceCostDB)] = new ES2UserType_EquipEnhanceCostDB();
		ES2TypeManager.types[typeof(EquipEnhanceDB)] = new ES2UserType_EquipEnhanceDB();
		ES2TypeManager.types[typeof(EquipOptionDB)] = new ES2UserType_EquipOptionDB();
		ES2TypeManager.types[typeof(EquipSetDB)] = new ES2UserType_EquipSetDB();
		ES2TypeManager.types[typeof(FriendDB)] = new ES2UserType_FriendDB();
		ES2TypeManager.types[typeof(FriendData)] = new ES2UserType_FriendData();
		ES2TypeManager.types[typeof(FriendEnhanceDB)] = new ES2UserType_FriendEnhanceDB();
		ES2TypeManager.types[typeof(GameSpeedDB)] = new ES2UserType_GameSpeedDB();
		ES2TypeManager.types[typeof(GlobalTextDB)] = new ES2UserType_GlobalTextDB();
		ES2TypeManager.types[typeof(GoldGoblinDB)] = new ES2UserType_GoldGoblinDB();
		ES2TypeManager.types[typeof(HeroDialogDB)] = new ES2UserType_HeroDialogDB();
		ES2TypeManager.types[typeof(HeroLevelDB)] = new ES2UserType_HeroLevelDB();
		ES2TypeManager.types[typeof(LanguageUIDB)] = new ES2UserType_LanguageUIDB();
		ES2TypeManager.types[typeof(LoadingTextDB)] = new ES2UserType_LoadingTextDB();
		ES2TypeManager.types[typeof(MagicDB)] = new ES2UserType_MagicDB();
		ES2TypeManager.types[typeof(MagicKeyDB)] = new ES2UserType_MagicKeyDB();
		ES2TypeManager.types[typeof(MaterialDB)] = new ES2UserType_MaterialDB();
		ES2TypeManager.types[typeof(MonDB)] = new ES2UserType_MonDB();
		ES2TypeManager.types[typeof(MonDropDB)] = new ES2UserType_MonDropDB();
		ES2TypeManager.types[typeof(MonEntryDB)] = new ES2UserType_MonEntryDB();
		ES2TypeManager.types[typeof(NewShopDB)] = new ES2UserType_NewShopDB();
		ES2TypeManager.types[typeof(New_BossDungeonDropDB)] = new ES2UserType_New_BossDungeonDropDB();
		ES2TypeManager.types[typeof(New_DungeonDropDB)] = new ES2UserType_New_DungeonDropDB();
		ES2TypeManager.types[typeof(New_RewardDB)] = new ES2UserType_New_RewardDB();
		ES2TypeManager.types[typeof(New_StageDropDB)] = new ES2UserType_New_StageDropDB();
		ES2TypeManager.types[typeof(OptionDescDB)] = new ES2UserType_OptionDescDB();
		ES2TypeManager.types[typeof(OptionNumDB)] = new ES2UserType_OptionNumDB();
		ES2TypeManager.types[typeof(PubDB)] = new ES2UserType_PubDB();
		ES2TypeManager.types[typeof(RandomBoxDB)] = new ES2UserType_RandomBoxDB();
		ES2TypeManager.types[typeof(RandomOption)] = new ES2UserType_RandomOption();
		ES2TypeManager.types[typeof(RebirthDB)] = new ES2UserType_RebirthDB();
		ES2TypeManager.types[typeof(ReforgeDB)] = new ES2UserType_ReforgeDB();
		ES2TypeManager.types[typeof(RwdDetail)] = new ES2UserType_RwdDetail();
		ES2TypeManager.types[typeof(ShopDB)] = new ES2UserType_ShopDB();
		ES2TypeManager.types[typeof(SpeechDB)] = new ES2UserType_SpeechDB();
		ES2TypeManager.types[typeof(SpeechEntryDB)] = new ES2UserType_SpeechEntryDB();
		ES2TypeManager.types[typeof(StageAbilityDB)] = new ES2UserType_StageAbilityDB();
		ES2TypeManager.types[typeof(StageEntryDB)] = new ES2UserType_StageEntryDB();
		ES2TypeManager.types[typeof(TierDB)] = new ES2UserType_TierDB();
		ES2TypeManager.types[typeof(UnitDialogDB)] = new ES2UserType_UnitDialogDB();
		ES2TypeManager.types[typeof(WaveEntryDB)] = new ES2UserType_WaveEntryDB();
		ES2TypeManager.types[typeof(WaveTypeDB)] = new ES2UserType_WaveTypeDB();
		ES2TypeManager.types[typeof(AudioClip)] = new ES2_AudioClip();
		ES2TypeManager.types[typeof(StageWeightDB)] = new ES2UserType_StageWeightDB();
		// The flag is set only after every entry above has been added, so it marks the table as
		// complete.
		ES2.initialised = true;
	}
}

// ES2 User Type handler for AnotherWorldCostDB.
public class ES2UserType_AnotherWorldCostDB : ES2Type
{
	/// <summary>
	/// Passes the handled Type to the ES2Type base, tying this handler to AnotherWorldCostDB.
	/// </summary>
	public ES2UserType_AnotherWorldCostDB() : base(typeof(AnotherWorldCostDB)){}

	/// <summary>
	/// Writes three ints (Material, Stone, BuffStone) followed by four strings (Box3, Box4, Box5,
	/// DropItem). The Read overload below expects exactly this order.
	/// </summary>
	public override void Write(object obj, ES2Writer writer)
	{
		AnotherWorldCostDB data = (AnotherWorldCostDB)obj;
		writer.Write(data.Material);
		writer.Write(data.Stone);
		writer.Write(data.BuffStone);
		writer.Write(data.Box3);
		writer.Write(data.Box4);
		writer.Write(data.Box5);
		writer.Write(data.DropItem);
	}

	/// <summary>
	/// Creates an empty AnotherWorldCostDB and fills it through the two-argument overload, so a
	/// fresh load and a load into an existing object share one field sequence.
	/// </summary>
	public override object Read(ES2Reader reader)
	{
		AnotherWorldCostDB container = new AnotherWorldCostDB();
		Read(reader, container);
		return container;
	}

	/// <summary>
	/// Overwrites every field of the passed object. The cast throws if c is not an
	/// AnotherWorldCostDB.
	/// </summary>
	public override void Read(ES2Reader reader, object c)
	{
		AnotherWorldCostDB data = (AnotherWorldCostDB)c;
		data.Material = reader.Read<int>();
		data.Stone = reader.Read<int>();
		data.BuffStone = reader.Read<int>();
		// The string fields start here, matching the point where Write switched from ints to
		// strings.
		data.Box3 = reader.Read<string>();
		data.Box4 = reader.Read<string>();
		data.Box5 = reader.Read<string>();
		data.DropItem = reader.Read<string>();
	}
}

// ES2 User Type handler for ArtifactDB.
public class ES2UserType_ArtifactDB : ES2Type
{
	public ES2UserType_ArtifactDB() : base(typeof(ArtifactDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// The field order is Name, IconName, three ints, a float, another int, then Desc. Param1
		// is the only float, sitting between Sec and Param2.
		ArtifactDB data = (ArtifactDB)obj;
		writer.Write(data.Name);
		writer.Write(data.IconName);
		writer.Write(data.Rate);
		writer.Write(data.NoAdRate);
		writer.Write(data.Sec);
		writer.Write(data.Param1);
		writer.Write(data.Param2);
		writer.Write(data.Desc);
	}

	public override object Read(ES2Reader reader)
	{
		ArtifactDB container = new ArtifactDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Reads the fields back in Write's order. Param1 must be read as float and Param2 as int,
		// or every later value shifts.
		ArtifactDB data = (ArtifactDB)c;
		data.Name = reader.Read<string>();
		data.IconName = reader.Read<string>();
		data.Rate = reader.Read<int>();
		data.NoAdRate = reader.Read<int>();
		data.Sec = reader.Read<int>();
		data.Param1 = reader.Read<float>();
		data.Param2 = reader.Read<int>();
		data.Desc = reader.Read<string>();
	}
}

// ES2 User Type handler for AvatarDB.
public class ES2UserType_AvatarDB : ES2Type
{
	public ES2UserType_AvatarDB() : base(typeof(AvatarDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Eleven scalar fields come first. The last field, optionValue, goes through the generic
		// Write<float>, which writes it as a float array.
		AvatarDB data = (AvatarDB)obj;
		writer.Write(data.AvatarId);
		writer.Write(data.ResId);
		writer.Write(data.IconId);
		writer.Write(data.IdleClipName);
		writer.Write(data.BodyId);
		writer.Write(data.WingId);
		writer.Write(data.MufflerId);
		writer.Write(data.Type);
		writer.Write(data.Grade);
		writer.Write(data.Name);
		writer.Write(data.PairType);
		writer.Write<float>(data.optionValue);
	}

	public override object Read(ES2Reader reader)
	{
		AvatarDB container = new AvatarDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Reads the eleven scalars in Write's order, then optionValue with ReadArray<float>,
		// pairing with the array write above.
		AvatarDB data = (AvatarDB)c;
		data.AvatarId = reader.Read<string>();
		data.ResId = reader.Read<string>();
		data.IconId = reader.Read<string>();
		data.IdleClipName = reader.Read<string>();
		data.BodyId = reader.Read<string>();
		data.WingId = reader.Read<string>();
		data.MufflerId = reader.Read<string>();
		data.Type = reader.Read<int>();
		data.Grade = reader.Read<int>();
		data.Name = reader.Read<string>();
		data.PairType = reader.Read<int>();
		data.optionValue = reader.ReadArray<float>();
	}
}

// ES2 User Type handler for AvatarData.
public class ES2UserType_AvatarData : ES2Type
{
	public ES2UserType_AvatarData() : base(typeof(AvatarData)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Type is written with an explicit enum type argument so it is stored as
		// GameType.E_EquipType. OptionIdx and OptionValue are written as int and float arrays
		// after the four scalars.
		AvatarData data = (AvatarData)obj;
		writer.Write(data.AvatarId);
		writer.Write(data.Name);
		writer.Write(data.Grade);
		writer.Write<GameType.E_EquipType>(data.Type);
		writer.Write(data.PairType);
		writer.Write(data.EquipedIdx);
		writer.Write<int>(data.OptionIdx);
		writer.Write<float>(data.OptionValue);
	}

	public override object Read(ES2Reader reader)
	{
		AvatarData container = new AvatarData();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Reads AvatarId, Name and Grade, then Type with the same E_EquipType argument used in
		// Write. It then reads the two scalars and the two arrays in the same order.
		AvatarData data = (AvatarData)c;
		data.AvatarId = reader.Read<string>();
		data.Name = reader.Read<string>();
		data.Grade = reader.Read<int>();
		data.Type = reader.Read<GameType.E_EquipType>();
		data.PairType = reader.Read<int>();
		data.EquipedIdx = reader.Read<int>();
		data.OptionIdx = reader.ReadArray<int>();
		data.OptionValue = reader.ReadArray<float>();
	}
}

// ES2 User Type handler for AvatarShopDB.
public class ES2UserType_AvatarShopDB : ES2Type
{
	public ES2UserType_AvatarShopDB() : base(typeof(AvatarShopDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// SaleType is an int written before three strings. Type and CostType are strings here,
		// followed by five ints starting with Cost.
		AvatarShopDB data = (AvatarShopDB)obj;
		writer.Write(data.SaleType);
		writer.Write(data.AvatarId);
		writer.Write(data.ResId);
		writer.Write(data.Name);
		writer.Write(data.Type);
		writer.Write(data.CostType);
		writer.Write(data.Cost);
		writer.Write(data.BonusAwStone);
		writer.Write(data.BonusStone);
		writer.Write(data.BonusGold);
		writer.Write(data.BonusSoul);
	}

	public override object Read(ES2Reader reader)
	{
		AvatarShopDB container = new AvatarShopDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Type and CostType are read as strings, unlike the int Type fields of other records in
		// this file. This matches what Write emits for this class.
		AvatarShopDB data = (AvatarShopDB)c;
		data.SaleType = reader.Read<int>();
		data.AvatarId = reader.Read<string>();
		data.ResId = reader.Read<string>();
		data.Name = reader.Read<string>();
		data.Type = reader.Read<string>();
		data.CostType = reader.Read<string>();
		data.Cost = reader.Read<int>();
		data.BonusAwStone = reader.Read<int>();
		data.BonusStone = reader.Read<int>();
		data.BonusGold = reader.Read<int>();
		data.BonusSoul = reader.Read<int>();
	}
}

// ES2 User Type handler for BoxData.
public class ES2UserType_BoxData : ES2Type
{
	public ES2UserType_BoxData() : base(typeof(BoxData)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Data is an EquipData nested inside the box. A null value is swapped for a placeholder
		// before writing, so the nested EquipData handler always gets an object.
		BoxData data = (BoxData)obj;
		EquipData boxEquip = data.Data;
		// With no equipment attached, a new EquipData with empty EquipId and EquipSetId is written
		// instead. Loading such a box therefore yields a placeholder object in Data rather than
		// null.
		if(boxEquip == null)
		{
			boxEquip = new EquipData();
			boxEquip.EquipId = string.Empty;
			boxEquip.EquipSetId = string.Empty;
		}
		// The typed Write routes the nested object to the EquipData handler registered in Init, so
		// the box stores EquipData's full field layout inline. The same holds for RwdDetail below.
		writer.Write<EquipData>(boxEquip);
		writer.Write(data.isOpened);
		writer.Write<RwdDetail>(data.Detail);
	}

	public override object Read(ES2Reader reader)
	{
		BoxData container = new BoxData();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Reads the nested EquipData, the opened flag, and the nested RwdDetail in the order Write
		// produced them. Each nested read goes through that type's own handler.
		BoxData data = (BoxData)c;
		data.Data = reader.Read<EquipData>();
		data.isOpened = reader.Read<bool>();
		data.Detail = reader.Read<RwdDetail>();
	}
}

// ES2 User Type handler for BoxInfoDB.
public class ES2UserType_BoxInfoDB : ES2Type
{
	public ES2UserType_BoxInfoDB() : base(typeof(BoxInfoDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Writes a string, an int and a string, in that order.
		BoxInfoDB data = (BoxInfoDB)obj;
		writer.Write(data.RewardId);
		writer.Write(data.Grade);
		writer.Write(data.Icon);
	}

	public override object Read(ES2Reader reader)
	{
		BoxInfoDB container = new BoxInfoDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		BoxInfoDB data = (BoxInfoDB)c;
		data.RewardId = reader.Read<string>();
		data.Grade = reader.Read<int>();
		data.Icon = reader.Read<string>();
	}
}

// ES2 User Type handler for BoxLockDB.
public class ES2UserType_BoxLockDB : ES2Type
{
	public ES2UserType_BoxLockDB() : base(typeof(BoxLockDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// BoxNum and Cost are ints around the string Type. The reader below must keep the int,
		// string, int order.
		BoxLockDB data = (BoxLockDB)obj;
		writer.Write(data.BoxNum);
		writer.Write(data.Type);
		writer.Write(data.Cost);
	}

	public override object Read(ES2Reader reader)
	{
		BoxLockDB container = new BoxLockDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		BoxLockDB data = (BoxLockDB)c;
		data.BoxNum = reader.Read<int>();
		data.Type = reader.Read<string>();
		data.Cost = reader.Read<int>();
	}
}

// ES2 User Type handler for BoxRewardDB.
public class ES2UserType_BoxRewardDB : ES2Type
{
	public ES2UserType_BoxRewardDB() : base(typeof(BoxRewardDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Type is a single int. BoxRate and Reward go through the generic Write as an int array
		// and a string array.
		BoxRewardDB data = (BoxRewardDB)obj;
		writer.Write(data.Type);
		writer.Write<int>(data.BoxRate);
		writer.Write<string>(data.Reward);
	}

	public override object Read(ES2Reader reader)
	{
		BoxRewardDB container = new BoxRewardDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		BoxRewardDB data = (BoxRewardDB)c;
		// Type is read as a scalar and the other two fields with ReadArray, matching the array
		// writes above.
		data.Type = reader.Read<int>();
		data.BoxRate = reader.ReadArray<int>();
		data.Reward = reader.ReadArray<string>();
	}
}

// ES2 User Type handler for CollectEquiptData.
public class ES2UserType_CollectEquiptData : ES2Type
{
	public ES2UserType_CollectEquiptData() : base(typeof(CollectEquiptData)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// collected is written as a bool array and reward as a single int.
		CollectEquiptData data = (CollectEquiptData)obj;
		writer.Write<bool>(data.collected);
		writer.Write(data.reward);
	}

	public override object Read(ES2Reader reader)
	{
		CollectEquiptData container = new CollectEquiptData();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// collected comes back through ReadArray<bool>, since Write stored an array, before the
		// scalar reward.
		CollectEquiptData data = (CollectEquiptData)c;
		data.collected = reader.ReadArray<bool>();
		data.reward = reader.Read<int>();
	}
}

// ES2 User Type handler for EnhanceAddOptionDB.
public class ES2UserType_EnhanceAddOptionDB : ES2Type
{
	public ES2UserType_EnhanceAddOptionDB() : base(typeof(EnhanceAddOptionDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Level is the only scalar. It is followed by four groups of three arrays (option index
		// strings, float values, description strings) in group order 1_1, 1_2, 2_1, 2_2.
		EnhanceAddOptionDB data = (EnhanceAddOptionDB)obj;
		writer.Write(data.Level);
		writer.Write<string>(data.OptionIdx1_1);
		writer.Write<float>(data.OptionValue1_1);
		writer.Write<string>(data.Desc1_1);
		writer.Write<string>(data.OptionIdx1_2);
		writer.Write<float>(data.OptionValue1_2);
		writer.Write<string>(data.Desc1_2);
		writer.Write<string>(data.OptionIdx2_1);
		writer.Write<float>(data.OptionValue2_1);
		writer.Write<string>(data.Desc2_1);
		writer.Write<string>(data.OptionIdx2_2);
		writer.Write<float>(data.OptionValue2_2);
		writer.Write<string>(data.Desc2_2);
	}

	public override object Read(ES2Reader reader)
	{
		EnhanceAddOptionDB container = new EnhanceAddOptionDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Each group is read as string array, float array, string array, in the same group order
		// Write used. Swapping two groups would load each group's data into the other's fields.
		EnhanceAddOptionDB data = (EnhanceAddOptionDB)c;
		data.Level = reader.Read<int>();
		data.OptionIdx1_1 = reader.ReadArray<string>();
		data.OptionValue1_1 = reader.ReadArray<float>();
		data.Desc1_1 = reader.ReadArray<string>();
		data.OptionIdx1_2 = reader.ReadArray<string>();
		data.OptionValue1_2 = reader.ReadArray<float>();
		data.Desc1_2 = reader.ReadArray<string>();
		data.OptionIdx2_1 = reader.ReadArray<string>();
		data.OptionValue2_1 = reader.ReadArray<float>();
		data.Desc2_1 = reader.ReadArray<string>();
		data.OptionIdx2_2 = reader.ReadArray<string>();
		data.OptionValue2_2 = reader.ReadArray<float>();
		data.Desc2_2 = reader.ReadArray<string>();
	}
}

// ES2 User Type handler for EquipDB.
public class ES2UserType_EquipDB : ES2Type
{
	public ES2UserType_EquipDB() : base(typeof(EquipDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Writes all 34 fields of EquipDB in declaration order: mostly strings, with ints for
		// WingShader, Type, Grade, PairType, Rarity and the attack, defense and health values, and
		// floats for the speed and time values.
		EquipDB data = (EquipDB)obj;
		writer.Write(data.EquipId);
		writer.Write(data.CostumeId);
		writer.Write(data.ResId);
		writer.Write(data.IconId);
		writer.Write(data.IdleClipName);
		writer.Write(data.BodyId);
		writer.Write(data.WingId);
		writer.Write(data.WingShader);
		writer.Write(data.MufflerId);
		writer.Write(data.EffectId);
		writer.Write(data.Type);
		writer.Write(data.Grade);
		writer.Write(data.Name);
		writer.Write(data.PairType);
		writer.Write(data.Rarity);
		writer.Write(data.RewardCategory);
		writer.Write(data.MoveSpeed);
		writer.Write(data.DashCoolTime);
		writer.Write(data.AttackSpeed);
		writer.Write(data.AttackDelay);
		writer.Write(data.AttackPoint);
		writer.Write(data.AttackPointMax);
		writer.Write(data.DefensePoint);
		writer.Write(data.DefensePointMax);
		writer.Write(data.HealthPoint);
		writer.Write(data.HealthPointMax);
		writer.Write(data.EquipSetId);
		writer.Write(data.Attack1Param);
		writer.Write(data.Attack2Param);
		writer.Write(data.Attack3Param);
		writer.Write(data.SkillName);
		writer.Write(data.CoolTime);
		writer.Write(data.SkillParam);
		writer.Write(data.SkillDesc);
	}

	public override object Read(ES2Reader reader)
	{
		EquipDB container = new EquipDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Each Read type argument must match the type Write emitted at that position. For example,
		// WingShader is the one int among the leading strings, and CoolTime is a float between
		// SkillName and SkillParam.
		EquipDB data = (EquipDB)c;
		data.EquipId = reader.Read<string>();
		data.CostumeId = reader.Read<string>();
		data.ResId = reader.Read<string>();
		data.IconId = reader.Read<string>();
		data.IdleClipName = reader.Read<string>();
		data.BodyId = reader.Read<string>();
		data.WingId = reader.Read<string>();
		data.WingShader = reader.Read<int>();
		data.MufflerId = reader.Read<string>();
		data.EffectId = reader.Read<string>();
		data.Type = reader.Read<int>();
		data.Grade = reader.Read<int>();
		data.Name = reader.Read<string>();
		data.PairType = reader.Read<int>();
		data.Rarity = reader.Read<int>();
		data.RewardCategory = reader.Read<string>();
		data.MoveSpeed = reader.Read<float>();
		data.DashCoolTime = reader.Read<float>();
		data.AttackSpeed = reader.Read<float>();
		data.AttackDelay = reader.Read<float>();
		data.AttackPoint = reader.Read<int>();
		data.AttackPointMax = reader.Read<int>();
		data.DefensePoint = reader.Read<int>();
		data.DefensePointMax = reader.Read<int>();
		data.HealthPoint = reader.Read<int>();
		data.HealthPointMax = reader.Read<int>();
		data.EquipSetId = reader.Read<string>();
		data.Attack1Param = reader.Read<string>();
		data.Attack2Param = reader.Read<string>();
		data.Attack3Param = reader.Read<string>();
		data.SkillName = reader.Read<string>();
		data.CoolTime = reader.Read<float>();
		data.SkillParam = reader.Read<string>();
		data.SkillDesc = reader.Read<string>();
	}
}

// ES2 User Type handler for EquipData.
public class ES2UserType_EquipData : ES2Type
{
	public ES2UserType_EquipData() : base(typeof(EquipData)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Four scalars (EquipId, Level, EquipedIdx, InitValue) and the IsLock flag come first,
		// then three arrays: int option indexes, float option values and bool OptionTrans flags.
		EquipData data = (EquipData)obj;
		writer.Write(data.EquipId);
		writer.Write(data.Level);
		writer.Write(data.EquipedIdx);
		writer.Write(data.InitValue);
		writer.Write(data.IsLock);
		writer.Write<int>(data.OptionIdx);
		writer.Write<float>(data.OptionValue);
		writer.Write<bool>(data.OptionTrans);
	}

	public override object Read(ES2Reader reader)
	{
		EquipData container = new EquipData();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Reads the five scalars, then the three arrays, in Write's order. BoxData loads its
		// nested equipment through this same method.
		EquipData data = (EquipData)c;
		data.EquipId = reader.Read<string>();
		data.Level = reader.Read<int>();
		data.EquipedIdx = reader.Read<int>();
		data.InitValue = reader.Read<int>();
		data.IsLock = reader.Read<bool>();
		data.OptionIdx = reader.ReadArray<int>();
		data.OptionValue = reader.ReadArray<float>();
		data.OptionTrans = reader.ReadArray<bool>();
	}
}

// ES2 User Type handler for EquipEnhanceCostDB.
public class ES2UserType_EquipEnhanceCostDB : ES2Type
{
	public ES2UserType_EquipEnhanceCostDB() : base(typeof(EquipEnhanceCostDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// All three fields are int arrays written through the generic Write<int>. The record has
		// no scalar fields.
		EquipEnhanceCostDB data = (EquipEnhanceCostDB)obj;
		writer.Write<int>(data.Gold);
		writer.Write<int>(data.Ether);
		writer.Write<int>(data.DownStone);
	}

	public override object Read(ES2Reader reader)
	{
		EquipEnhanceCostDB container = new EquipEnhanceCostDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Reads the three int arrays back in Gold, Ether, DownStone order.
		EquipEnhanceCostDB data = (EquipEnhanceCostDB)c;
		data.Gold = reader.ReadArray<int>();
		data.Ether = reader.ReadArray<int>();
		data.DownStone = reader.ReadArray<int>();
	}
}

// ES2 User Type handler for EquipEnhanceDB.
public class ES2UserType_EquipEnhanceDB : ES2Type
{
	public ES2UserType_EquipEnhanceDB() : base(typeof(EquipEnhanceDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Level is written as a scalar, then three int arrays. StatRate goes last through the same
		// Write<int> call, which stores it as a two-dimensional int array.
		EquipEnhanceDB data = (EquipEnhanceDB)obj;
		writer.Write(data.Level);
		writer.Write<int>(data.SuccessRate);
		writer.Write<int>(data.FailRate);
		writer.Write<int>(data.DownRate);
		writer.Write<int>(data.StatRate);
	}

	public override object Read(ES2Reader reader)
	{
		EquipEnhanceDB container = new EquipEnhanceDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// StatRate is the one field read with Read2DArray, pairing with the two-dimensional write
		// above. The three rate arrays before it use ReadArray.
		EquipEnhanceDB data = (EquipEnhanceDB)c;
		data.Level = reader.Read<int>();
		data.SuccessRate = reader.ReadArray<int>();
		data.FailRate = reader.ReadArray<int>();
		data.DownRate = reader.ReadArray<int>();
		data.StatRate = reader.Read2DArray<int>();
	}
}

// ES2 User Type handler for EquipOptionDB.
public class ES2UserType_EquipOptionDB : ES2Type
{
	public ES2UserType_EquipOptionDB() : base(typeof(EquipOptionDB)){}

	public override void Write(object obj, ES2Writer writer)
	{
		// Four scalars (OptionID, Grade, PairType, OptionLv) are written first. Then come two
		// parallel groups, base and Trans, each made of a string array of options and three int
		// arrays for rate, min and max.
		EquipOptionDB data = (EquipOptionDB)obj;
		writer.Write(data.OptionID);
		writer.Write(data.Grade);
		writer.Write(data.PairType);
		writer.Write(data.OptionLv);
		writer.Write<string>(data.Option);
		writer.Write<int>(data.OptionRate);
		writer.Write<int>(data.OptionMin);
		writer.Write<int>(data.OptionMax);
		writer.Write<string>(data.TransOption);
		writer.Write<int>(data.TransOptionRate);
		writer.Write<int>(data.TransOptionMin);
		writer.Write<int>(data.TransOptionMax);
	}

	public override object Read(ES2Reader reader)
	{
		EquipOptionDB container = new EquipOptionDB();
		Read(reader, container);
		return container;
	}

	public override void Read(ES2Reader reader, object c)
	{
		// Reads the four scalars, then the base group and the Trans group. Each group is one
		// string array followed by three int arrays, matching Write's layout.
		EquipOptionDB data = (EquipOptionDB)c;
		data.OptionID = reader.Read<string>();
		data.Grade = reader.Read<int>();
		data.PairType = reader.Read<int>();
		data.OptionLv = reader.Read<int>();
		data.Option = reader.ReadArray<string>();
		data.OptionRate = reader.ReadArray<int>();
		data.OptionMin = reader.ReadArray<int>();
		data.OptionMax = reader.ReadArray<int>();
		data.TransOption = reader.ReadArray<string>();
		data.TransOptionRate = reader.ReadArray<int>();
		data.TransOptionMin = reader.ReadArray<int>();
		data.TransOptionMax = reader.ReadArray<int>();
	}
}
