/// <summary>
/// Defines plain record classes made only of public fields, with no methods, constructors or
/// validation. Each array field is allocated by its initializer with a fixed length when an
/// instance is created, so any index below that length is valid at once. Int and float fields start
/// at 0, and string fields, including each string array slot, start null. Within a class, arrays
/// that share a length can be read with one index across them. In this first class, StageNo and
/// BossStageNo hold six ints each, and Point and RewardIcon hold three entries each.
/// </summary>
public class TierDB
{
    public int[] StageNo = new int[6];
    public int[] BossStageNo = new int[6];
    public int[] Point = new int[3];
    public string[] RewardIcon = new string[3];
    public int Tier;
    public int UnlockStage;
    public int Ticket;
    public int Stone;
    public int BossGauge;
    public int Time;
    public string Desc;
}
/// <summary>
/// Has no arrays. Every field is a single value that starts at 0 or null until it is assigned.
/// </summary>
public class StageEntryDB
{
    public int StageNo;
    public string MapNo;
    public float ZoomFactor;
    public string Name;
    public string BgmNormal;
    public string BgmBoss;
    public string WaveEntryType;
    public string MonEntryType;
    public float RareDropRate;
    public float HpWeight;
    public float AttWeight;
    public float DefWeight;
    public int Gold;
    public int MonLevel;
    public float DropExpWeight;
}
/// <summary>
/// All five arrays have length 20, so indexes 0 to 19 are valid in each, and one index reads one
/// entry from every array. For example, Hp[19] and Soul[19] are both the last slots.
/// </summary>
public class StageAbilityDB
{
    public int StageNo;
    public float[] Hp = new float[20];
    public float[] Att = new float[20];
    public float[] Def = new float[20];
    public int[] MonLevel = new int[20];
    public int[] Soul = new int[20];
}
/// <summary>
/// StageMin and StageMax are two independent ints. Nothing here checks their order or whether they
/// overlap with another instance's range.
/// </summary>
public class StageWeightDB
{
    public int StageMin;
    public int StageMax;
    public int GoldWeight;
    public int ExpWeight;
    public int GoldWeightAdd;
}
/// <summary>
/// Bosses has length 5, while Elites and Mons have length 6, so index 5 is valid only for Elites
/// and Mons.
/// </summary>
public class MonEntryDB
{
    public int EntryType;
    public string[] Bosses = new string[5];
    public string[] Elites = new string[6];
    public string[] Mons = new string[6];
}
/// <summary>
/// WaveList starts as ten zeros, so a slot that is never assigned reads 0 rather than being absent.
/// </summary>
public class WaveEntryDB
{
    public int EntryType;
    public int[] WaveList = new int[10];
}
/// <summary>
/// Both arrays hold three strings, and each string is null until assigned. MonGap starts at 0.
/// </summary>
public class WaveTypeDB
{
    public float MonGap;
    public string[] NumList = new string[3];
    public string[] KindNumList = new string[3];
}
public class HeroLevelDB
{
    public int Level;
    public int Exp;
    public int AttackPoint;
    public float CriticalRate;
    public int CriticalPoint;
    public int HealthPoint;
    public int DefensePoint;
    public int PiercePoint;
    public float AvoidRate;
    public float AttackSpeed;
}
/// <summary>
/// Rank holds six ints. Every other field is a single value.
/// </summary>
public class FriendDB
{
    public string UnitId;
    public int Grade;
    public string Name;
    public int Type;
    public string TypeDesc;
    public int Rarity;
    public float AttackDelay;
    public int AttackPoint;
    public int HealthPoint;
    public int DefensePoint;
    public int PiercePoint;
    public float CriticalRate;
    public float AvoidRate;
    public float MoveSpeed;
    public string Desc;
    public int[] Rank = new int[6];
}
/// <summary>
/// Has no arrays. The string fields UnitId and Name start null.
/// </summary>
public class MonDB
{
    public string UnitId;
    public string Name;
    public int MonType;
    public int HealthPoint;
    public int AttackPoint;
    public int DefensePoint;
    public int PiercePoint;
    public float AttackDelay;
    public float MoveSpeed;
    public int MaxWeakenPoint;
    public float WeakenTime;
    public int GoldWeight;
    public int Exp;
}
/// <summary>
/// Holds four arrays of five ints. A Normal pair and a Trans pair share the same index range, 0 to
/// 4. No relation between a Min entry and its Max entry is enforced.
/// </summary>
public class OptionNumDB
{
    public int[] NormalMin = new int[5];
    public int[] NormalMax = new int[5];
    public int[] TransMin = new int[5];
    public int[] TransMax = new int[5];
}
/// <summary>
/// All eight arrays have length 12, split into a normal set and a Trans set. Any index from 0 to 11
/// is valid across all eight arrays.
/// </summary>
public class EquipOptionDB
{
    public string OptionID;
    public int Grade;
    public int PairType;
    public int OptionLv;
    public string[] Option = new string[12];
    public int[] OptionRate = new int[12];
    public int[] OptionMin = new int[12];
    public int[] OptionMax = new int[12];
    public string[] TransOption = new string[12];
    public int[] TransOptionRate = new int[12];
    public int[] TransOptionMin = new int[12];
    public int[] TransOptionMax = new int[12];
}
/// <summary>
/// Four groups, suffixed 1_1, 1_2, 2_1 and 2_2, each hold an index array, a float value array and a
/// description array. All twelve arrays have length 4, so one index from 0 to 3 works across every
/// group.
/// </summary>
public class EnhanceAddOptionDB
{
    public int Level;
    public string[] OptionIdx1_1 = new string[4];
    public float[] OptionValue1_1 = new float[4];
    public string[] Desc1_1 = new string[4];
    public string[] OptionIdx1_2 = new string[4];
    public float[] OptionValue1_2 = new float[4];
    public string[] Desc1_2 = new string[4];
    public string[] OptionIdx2_1 = new string[4];
    public float[] OptionValue2_1 = new float[4];
    public string[] Desc2_1 = new string[4];
    public string[] OptionIdx2_2 = new string[4];
    public float[] OptionValue2_2 = new float[4];
    public string[] Desc2_2 = new string[4];
}
/// <summary>
/// Min and Max are floats here, while OptionNumDB and EquipOptionDB store their bounds as ints.
/// </summary>
public class OptionDescDB
{
    public int EquipType;
    public int Grade;
    public string Option;
    public float Min;
    public float Max;
}
/// <summary>
/// Has no arrays. AttackPoint, DefensePoint and HealthPoint each have a separate Max field, and
/// each of these six ints starts at 0 independently of the others.
/// </summary>
public class EquipDB
{
    public string EquipId;
    public string CostumeId;
    public string ResId;
    public string IconId;
    public string IdleClipName;
    public string BodyId;
    public string WingId;
    public int WingShader;
    public string MufflerId;
    public string EffectId;
    public int Type;
    public int Grade;
    public string Name;
    public int PairType;
    public int Rarity;
    public string RewardCategory;
    public float MoveSpeed;
    public float DashCoolTime;
    public float AttackSpeed;
    public float AttackDelay;
    public int AttackPoint;
    public int AttackPointMax;
    public int DefensePoint;
    public int DefensePointMax;
    public int HealthPoint;
    public int HealthPointMax;
    public string EquipSetId;
    public string Attack1Param;
    public string Attack2Param;
    public string Attack3Param;
    public string SkillName;
    public float CoolTime;
    public string SkillParam;
    public string SkillDesc;
}
/// <summary>
/// Holds four equipment id strings and three set option and description pairs, numbered 2 to 4. All
/// of them are null until assigned.
/// </summary>
public class EquipSetDB
{
    public string EquipSetId;
    public string Name;
    public int Grade;
    public string IconId;
    public string WeaponId;
    public string SubId;
    public string HelmId;
    public string ArmorId;
    public string Set2Option;
    public string Set2Desc;
    public string Set3Option;
    public string Set3Desc;
    public string Set4Option;
    public string Set4Desc;
    public string Desc;
}
/// <summary>
/// StatRate is a rectangular 5 by 4 array, so StatRate.Length is 20, GetLength(0) is 5 and
/// GetLength(1) is 4. Its first index shares the range 0 to 4 with SuccessRate, FailRate and
/// DownRate. StatRate[4,3] is its last cell.
/// </summary>
public class EquipEnhanceDB
{
    public int Level;
    public int[] SuccessRate = new int[5];
    public int[] FailRate = new int[5];
    public int[] DownRate = new int[5];
    public int[,] StatRate = new int[5, 4];
}
/// <summary>
/// Gold, Ether and DownStone each hold five ints, so indexes 0 to 4 are valid across all three.
/// </summary>
public class EquipEnhanceCostDB
{
    public int[] Gold = new int[5];
    public int[] Ether = new int[5];
    public int[] DownStone = new int[5];
}
/// <summary>
/// Cost and the three Rate arrays each have length 4, which is one slot fewer than the arrays in
/// the equipment enhance classes.
/// </summary>
public class FriendEnhanceDB
{
    public int Level;
    public int[] Cost = new int[4];
    public int[] AttackRate = new int[4];
    public int[] HealthRate = new int[4];
    public int[] DefenseRate = new int[4];
}
/// <summary>
/// CostType, Cost and Rank each have length 6, so one index reads a cost type string together with
/// its int entries.
/// </summary>
public class PubDB
{
    public string PubId;
    public int SlotIdx;
    public string UnitId;
    public int Rarity;
    public string[] CostType = new string[6];
    public int[] Cost = new int[6];
    public int[] Rank = new int[6];
}
/// <summary>
/// BoxRate holds five ints. DropRate, GoldRate and GoldWeight are floats.
/// </summary>
public class MonDropDB
{
    public float DropRate;
    public int BoxNum;
    public float GoldRate;
    public float GoldWeight;
    public int[] BoxRate = new int[5];
}
/// <summary>
/// BoxRate and Reward both have length 5, so index i reads an int and a string that sit side by
/// side.
/// </summary>
public class BoxRewardDB
{
    public int Type;
    public int[] BoxRate = new int[5];
    public string[] Reward = new string[5];
}
/// <summary>
/// Cost here is an int, while NewShopDB declares its Cost as a float.
/// </summary>
public class ShopDB
{
    public string Name;
    public int Cost;
    public int Product;
}
/// <summary>
/// Itemid and Count hold two slots each. Rewardid1 and RewardCount1 are separate single fields, not
/// a third array slot. Each of the four ShowCost strings starts null.
/// </summary>
public class NewShopDB
{
    public string Name;
    public string CostType;
    public float Cost;
    public string ProductSKU;
    public string Ref;
    public string[] Itemid = new string[2];
    public int[] Count = new int[2];
    public string Rewardid1;
    public int RewardCount1;
    public int OptionLv;
    public string ShowCost;
    public string ShowCostOriginal;
    public string ShowCostIOS;
    public string ShowCostOriginalIOS;
    public string Desc;
}
public class GameSpeedDB
{
    public int Cost;
    public float Speed;
    public int Time;
    public int CoolTime;
}
/// <summary>
/// Has no arrays. All seven fields are ints that start at 0.
/// </summary>
public class RebirthDB
{
    public int StageNo;
    public int RebirthStage;
    public int StartStage;
    public int StartLevel;
    public int MaxLevel;
    public int Soul;
    public int FreeBox;
}
public class MagicKeyDB
{
    public int Level;
    public int Cost;
    public float Rate;
}
public class MagicDB
{
    public string MagicId;
    public string Name;
    public int Rarity;
    public int Cool;
    public int AttackRate;
    public string Param;
    public string Desc;
}
/// <summary>
/// The four Rate fields are ints, while the Num and Bonus fields are strings. A numeric reading of
/// those strings would have to be parsed by whatever code uses them.
/// </summary>
public class MaterialDB
{
    public int EtherRate;
    public int AwStoneRate;
    public int TicketRate;
    public int StoneRate;
    public string EtherNum;
    public string AwStoneNum;
    public string TicketNum;
    public string StoneNum;
    public string BonusEther;
    public string BonusStone;
}
public class BoxLockDB
{
    public int BoxNum;
    public string Type;
    public int Cost;
}
/// <summary>
/// optionValue holds 34 floats, with valid indexes 0 to 33.
/// </summary>
public class AvatarDB
{
    public string AvatarId;
    public string ResId;
    public string IconId;
    public string IdleClipName;
    public string BodyId;
    public string WingId;
    public string MufflerId;
    public int Type;
    public int Grade;
    public string Name;
    public int PairType;
    public float[] optionValue = new float[34];
}
/// <summary>
/// Type and CostType are strings here, while AvatarDB declares Type as an int.
/// </summary>
public class AvatarShopDB
{
    public int SaleType;
    public string AvatarId;
    public string ResId;
    public string Name;
    public string Type;
    public string CostType;
    public int Cost;
    public int BonusAwStone;
    public int BonusStone;
    public int BonusGold;
    public int BonusSoul;
}
/// <summary>
/// Box, OptionLv, Rate and Count each have five slots, and one index reads across all four. Besides
/// the bonus box fields, this class has Stone, AwStone, Ether and Ticket min and max pairs.
/// </summary>
public class New_StageDropDB
{
    public int StageMin;
    public int StageMax;
    public int Spin;
    public string[] Box = new string[5];
    public int[] OptionLv = new int[5];
    public int[] Rate = new int[5];
    public int[] Count = new int[5];
	public string BonusBox1;
	public int BonusOptionLv1;
	public int BonusRate1;
	public int BonusCount1;
	public int StoneMin;
	public int StoneMax;
	public int AwStoneMin;
	public int AwStoneMax;
	public int EtherMin;
	public int EtherMax;
	public int TicketMin;
	public int TicketMax;
}
/// <summary>
/// Has the same layout as New_StageDropDB but no TicketMin or TicketMax fields.
/// </summary>
public class New_DungeonDropDB
{
    public int StageMin;
    public int StageMax;
    public int Spin;
    public string[] Box = new string[5];
    public int[] OptionLv = new int[5];
    public int[] Rate = new int[5];
    public int[] Count = new int[5];
	public string BonusBox1;
	public int BonusOptionLv1;
	public int BonusRate1;
	public int BonusCount1;
	public int StoneMin;
	public int StoneMax;
	public int AwStoneMin;
	public int AwStoneMax;
	public int EtherMin;
	public int EtherMax;
}
/// <summary>
/// CountMin and CountMax are independent ints. Reforge is a plain int, not a bool.
/// </summary>
public class New_RewardDB
{
    public string RewardId;
    public string Type;
    public string ItemId;
    public int CountMin;
    public int CountMax;
    public int ItemRate;
	public int Reforge;
}
/// <summary>
/// Box, OptionLv, Rate and Count each have ten slots here, twice the stage and dungeon drop
/// classes. The table is keyed by Tier instead of a stage range.
/// </summary>
public class New_BossDungeonDropDB
{
    public int Tier;
    public int Spin;
    public string[] Box = new string[10];
    public int[] OptionLv = new int[10];
    public int[] Rate = new int[10];
    public int[] Count = new int[10];
	public string BonusBox1;
	public int BonusOptionLv1;
	public int BonusRate1;
	public int BonusCount1;
	public int StoneMin;
	public int StoneMax;
	public int AwStoneMin;
	public int AwStoneMax;
	public int EtherMin;
	public int EtherMax;
}
public class BoxInfoDB
{
    public string RewardId;
    public int Grade;
    public string Icon;
}
/// <summary>
/// Each of the paired Min and Max fields, for summon count, move speed and Hp, is independent, with
/// no order enforced between them.
/// </summary>
public class GoldGoblinDB
{
    public int SummonRate;
    public int SummonNumMin;
    public int SummonNumMax;
    public float Gab;
    public float MoveSpeedMin;
    public float MoveSpeedMax;
    public int HpMin;
    public int HpMax;
    public int TouchCount;
    public int GoldRate;
    public int EtherRate;
    public int StoneRate;
    public int AwStoneRate;
    public int GoblinRoomRate;
    public int BoxRate;
    public int Gold;
    public int Ether;
    public int Stone;
    public int AwStone;
    public string Box1;
    public int Count1;
}
public class AnotherWorldCostDB
{
	public int Material;
	public int Stone;
	public int BuffStone;
	public string Box3;
	public string Box4;
	public string Box5;
	public string DropItem;
}
/// <summary>
/// Has no arrays. All seven fields are ints.
/// </summary>
public class ReforgeDB
{
    public int Gold;
    public int Stone;
    public int Ether;
    public int BlueStone;
    public int OrangeStone;
    public int PurpleStone;
    public int Limit;
}
public class RandomBoxDB
{
    public int Min;
    public int Max;
    public int Rate;
}
/// <summary>
/// Every text class from here on stores a base string alongside a Chinese counterpart, marked Chi
/// or _chi, and each one starts null.
/// </summary>
public class LanguageUIDB
{
    public string Kor;
    public string Chi;
}
public class LoadingTextDB
{
    public string Text;
    public string Text_chi;
}
public class GlobalTextDB
{
    public string Value;
    public string Value_chi;
}
/// <summary>
/// StartIdx and EndIdx are plain ints, and no order between them is enforced here.
/// </summary>
public class SpeechEntryDB
{
    public string SpeechId;
    public int StartIdx;
    public int EndIdx;
}
public class SpeechDB
{
    public string SpeechId;
    public string Name;
    public string Name_chi;
    public string FaceId;
    public int FacePos;
    public string EventId;
    public string Dialog;
    public string Dialog_chi;
}
/// <summary>
/// Each of the five dialog fields has a matching _chi field, giving ten strings in total.
/// </summary>
public class HeroDialogDB
{
    public string ObtainBox;
    public string Attack;
    public string Hited;
    public string Normal;
    public string Die;
    public string ObtainBox_chi;
    public string Attack_chi;
    public string Hited_chi;
    public string Normal_chi;
    public string Die_chi;
}
/// <summary>
/// Seven dialog fields each have a _chi partner, while UnitId has none.
/// </summary>
public class UnitDialogDB
{
    public string UnitId;
    public string Normal;
    public string Normal2;
    public string Normal3;
    public string Start;
    public string Attack;
    public string Hited;
    public string Die;
    public string Normal_chi;
    public string Normal2_chi;
    public string Normal3_chi;
    public string Start_chi;
    public string Attack_chi;
    public string Hited_chi;
    public string Die_chi;
}
