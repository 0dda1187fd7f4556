/*
 * Declares plain record classes in the Protocol namespace. Each class has only public fields and
 * no methods, so values pass through without checks. Fields left unset keep the language defaults:
 * null for strings, zero for numbers, false for bools. The option arrays are the exception, as
 * they start sized and filled with zeros.
 */
using System;

namespace Protocol {

    /// <summary>
    /// Only S_UserData carries System.Serializable. The other classes lack it, which matters to
    /// serializers that require the attribute, such as BinaryFormatter.
    /// </summary>
    [Serializable]
    public class S_UserData {
        public string uid;
        public string google;
        public string heroName;
        public int intro;
        public int curStageNo;
        public int timeAmpliLevel;
        /// <summary>
        /// byte fields accept only 0 to 255.
        /// </summary>
        public byte goblinHunter;
        public byte autoPosion;
        public int curMagicType;
        public int rebirthNum;
        public int magicKey;
        public int freeBox;
        public int ticket;
        /// <summary>
        /// gold is a long, so it can go past the int limit of 2,147,483,647.
        /// </summary>
        public long gold;
        public int stone;
        public int key;
        public int posion;
        public int soul;
        public long killNum;
        public long playTime;
        public int ether;
        public int blueStone;
        public int orangeStone;
        public int purpleStone;
        public int awStone;
        public int level;
        public int maxLevel;
        public long exp;
        public int vipPoint;
        public int devilCoin;
        public int advLevel;
        public long advExp;
        public int relicTotalLevel;
        public int cntDivinBox;
        public string country;
        public string platform;
        public string version;
        public int curStageTier;
        public int openStageTier;
        public long shard;
        public int hellDust;
        /// <summary>
        /// mat1 is a long, while mat2 to mat10 are ints.
        /// </summary>
        public long mat1;
        public int mat2;
        public int mat3;
        public int mat4;
        public int mat5;
        public int mat6;
        public int mat7;
        public int mat8;
        public int mat9;
        public int mat10;
        public int vipUsePoint;
        public int rewardVip;
        public string pubFriend;
    }

    public class S_FriendData {
        public string google;
        /// <summary>
        /// short holds -32768 to 32767.
        /// </summary>
        public short Index;
        public string UnitId;
        public string Name;
        public long HealthPoint;
        public long MaxHealthPoint;
        public long AttackPoint;
        public long DefensePoint;
        public float AttackSpeed;
        public float MoveSpeed;
        public float AttackDelay;
        public float CriticalRate;
        public int CriticalPoint;
        public float AvoidRate;
        public int MaxLevel;
        public int Level;
        public int Grade;
        public int EquipedIdx;
        public int SlotIdx;
        /// <summary>
        /// A new instance starts with false here.
        /// </summary>
        public bool IsLock;
        public int Rank;
    }

    public class S_EquipData {
        public string google;
        public short index;
        public long unum;
        public string EquipId;
        public string Name;
        public int Grade;
        public int Level;
        public int DropLevel;
        public float AttackSpeed;
        public float AttackDelay;
        public int AttackPoint;
        public int DefensePoint;
        public int HealthPoint;
        public int Type;
        public int PairType;
        public string EquipSetId;
        public int EquipedIdx;
        public int InitValue;
        public bool IsLock;
        public int fallPoint;
        public string jewel;
        public int enhancePoint;
        public string OptionTrans;
        /// <summary>
        /// The initializer runs on every construction, so new records start with five zeros in each
        /// array. Assigning the field can swap in an array of any length.
        /// </summary>
        public int[] OptionIdx = new int[5];
        public float[] OptionValue = new float[5];
    }

    public class S_AvatarData {
        public string google;
        public string AvatarId;
        public string Name;
        public int Grade;
        public int PieceNum;
        public int Type;
        public int PairType;
        public int EquipedIdx;
        /// <summary>
        /// Here the arrays start with four slots each rather than five.
        /// </summary>
        public int[] OptionIdx = new int[4];
        public float[] OptionValue = new float[4];
    }

    public class S_AvoptData {
        public string google;
        public short Index;
        public int Type;
        /// <summary>
        /// These also start with four zeros each.
        /// </summary>
        public int[] OptionIdx = new int[4];
        public float[] OptionValue = new float[4];
    }

    public class S_Option {
        public string google;
        public int curEquipSlotIdx;
        public int openEquipInvenNum;
        public int openBoxInvenNum;
        public bool isEffectMode;
        public bool isBurnInMode;
        public int openAnotherWorldNo;
        public bool isBossKingClear;
        public string openPartySlot;
        public string buffTime;
        public float ampliTime;
        public int openFriendInvenNum;
        public int curFriendSlotIdx;
        public string heroSkillList;
        public int dieCount;
        public string potionTime;
        public string relicList;
        public int cntTicketUsed;
        public int cntCounter;
        public int maxStage;
        public int cntBossKilled;
        public long cntKeyUsed;
    }

    public class S_BoxData {
        public string google;
        public int index;
        public string rewardID;
        public string EquipIndex;
        public string EquipOptionIndex;
        /// <summary>
        /// This is a byte, not a bool, so it can hold values up to 255.
        /// </summary>
        public byte isEquiReforged;
        public string FriendIndex;
        public string moneyType;
        public int moneyCount;
    }

    public class S_ColEquipData {
        public string google;
        public string indexKey;
        public string collected;
        public int reward;
    }

    public class S_MailBox {
        public string number;
        public string title;
        public string content;
        public string itemType;
        public string date;
        public int amount;
    }

    public class S_Event {
        public int eventType;
        public string title;
        /// <summary>
        /// Whole seconds, stored as an int.
        /// </summary>
        public int remainSeconds;
    }

    public class S_Relic {
        public string google;
        public string relicId;
        public int relicLv;
        public string relicVal;
    }

    public class S_Dungeon {
        public string dungeonName;
        public int remainSec;
        public int maxCount;
        public int maxReset;
        public int enterCount;
        public int resetCount;
        /// <summary>
        /// Defaults to false until it is assigned.
        /// </summary>
        public bool isEnter;
    }
}
