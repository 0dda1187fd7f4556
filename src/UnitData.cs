/*
 * Plain data classes for units and friends, equipment, collection rewards, avatars, rolled option
 * sets, mail entries and combined currency amounts; they hold values only. For the classes marked
 * Serializable, Unity's serializer handles the public fields but not the auto-properties.
 */
using UnityEngine;

[System.Serializable]
public class UnitData{
	public string UnitId;

	public string Name{get;set;}

	public long HealthPoint;
	public long MaxHealthPoint;
	public int AttackPoint;
	public int DefensePoint;

	public int PiercePoint;
	public float CriticalRate{get;set;}
	public float CriticalPoint{get;set;}
	public float AvoidRate{get;set;}

	public float AttackSpeed;

	public float MoveSpeed;
	public float AttackDelay;

	public int Grade{get;set;}

	public int Exp{get;set;}
	public int Level;
    public int MaxExp{get;set;}
}

[System.Serializable]
public class FriendData : UnitData{
	public int Rank{get;set;}
	public bool IsLock{get;set;}
	public int EquipedIdx{get;set;}
	public int SlotIdx{get;set;}
	public string PubId{get;set;}

	public bool IsSelected2{ get; set; }
}

[System.Serializable]
public class EquipData{
	public string EquipId{get;set;}
	public int Level{get;set;}
	public int EquipedIdx{get;set;}
	public int InitValue{get;set;}
	public bool IsLock{get;set;}
	/// <summary>
	/// The three option arrays all have five slots, so one slot index addresses its option id,
	/// value and trans flag together. InitValue is the number GameData.IsTrans compares with the
	/// item's stat cap.
	/// </summary>
	public int[] OptionIdx = new int[5];
	public float[] OptionValue = new float[5];
	public bool[] OptionTrans = new bool[5];

	public int Grade{get;set;}
	public float AttackSpeed{get;set;}
	public float AttackDelay{get;set;}
	public int AttackPoint{get;set;}
	public int DefensePoint{get;set;}
	public int HealthPoint{get;set;}
	public GameType.E_EquipType Type{get;set;}
	public int PairType{get;set;}
	public string EquipSetId{get;set;}

	public bool IsSelected{ get; set; }

	public bool IsSelected2{ get; set; }
}




[System.Serializable]
public class CollectEquiptData
{
    public int reward;
    /// <summary>
    /// The explicit false values equal the bool defaults; the length of four is what callers can
    /// index.
    /// </summary>
    public bool[] collected = new bool[4] { false, false, false, false };
}

[System.Serializable]
public class AvatarData{
	public string AvatarId{get;set;}
	public string Name{get;set;}
	public int Grade{get;set;}
	public GameType.E_EquipType Type{get;set;}
	public int PairType{get;set;}
	public int EquipedIdx{get;set;}

	public bool IsSelected{ get; set; }

	/// <summary>
	/// Four option slots here and in RandomOption, one fewer than EquipData has.
	/// </summary>
	public int[] OptionIdx = new int[4];
	public float[] OptionValue = new float[4];
}

[System.Serializable]
public class RandomOption{
	public int[] OptionIdx = new int[4];
	public float[] OptionValue = new float[4];
}

public class MailBox{
	public string number;
	public string date;
	public string title;
	public string content;
	public string itemType;
	public int amount;
	public int hours;
}

/// <summary>
/// gold and starStone are long, unlike the other int amounts, so they can go past the int range.
/// </summary>
public class MoneyTogether{
	public long gold { set; get; }
	public int stone { set; get; }
	public int awStone { set; get; }
	public int ether { set; get; }
	public int blueStone { set; get; }
	public int orangeStone { set; get; }
	public int purpleStone { set; get; }
	public int key { set; get; }
	public int ticket { set; get; }
	public int devilCoin { set; get; }
	public int soul { set; get; }
	public long starStone { set; get; }

	public int ori{ set; get; }
	public int pieceDivine{ set; get; }
	public int pieceSDivine{ set; get; }
	public int pieceHell{ set; get; }

	public int refundVip{ set; get; }
}
