/// <summary>
/// Turns a set of table-row types into a stream of values and back, with one ES2Type subclass per
/// row type, each bound to its row type through the base constructor. In every class, Write pushes
/// the fields one after another in a fixed order, and Read(reader, c) pulls them back in that same
/// order with the matching element type. No field names are stored, so only position decides which
/// value lands in which field. Read(reader) builds a fresh container and fills it through
/// Read(reader, c). Each field written with an explicit Write&lt;T&gt; is read back with
/// ReadArray&lt;T&gt; at the same position, and every other field pairs Write with Read&lt;T&gt;.
/// </summary>
public class ES2UserType_EquipSetDB : ES2Type {
    public ES2UserType_EquipSetDB() : base(typeof(EquipSetDB)) {}
    /// <summary>
    /// Emits fifteen values, all strings except Grade, which is third; Read(reader, c) expects this
    /// exact sequence, so moving Grade here alone would make Read take a string slot as an int and
    /// shift every field after it.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        EquipSetDB data = (EquipSetDB)obj;
        writer.Write(data.EquipSetId);
        writer.Write(data.Name);
        writer.Write(data.Grade);
        writer.Write(data.IconId);
        writer.Write(data.WeaponId);
        writer.Write(data.SubId);
        writer.Write(data.HelmId);
        writer.Write(data.ArmorId);
        writer.Write(data.Set2Option);
        writer.Write(data.Set2Desc);
        writer.Write(data.Set3Option);
        writer.Write(data.Set3Desc);
        writer.Write(data.Set4Option);
        writer.Write(data.Set4Desc);
        writer.Write(data.Desc);
    }

    /// <summary>
    /// Allocates an empty EquipSetDB and lets the two-argument overload fill it, so the decoding
    /// order is kept in one place only.
    /// </summary>
    public override object Read(ES2Reader reader) {
        EquipSetDB container = new EquipSetDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// The cast runs before any value is consumed, so a container of another type throws
    /// InvalidCastException and leaves the reader where it was; any field this method doesn't
    /// assign keeps what the container already held.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        EquipSetDB data = (EquipSetDB)c;
        data.EquipSetId = reader.Read<string>();
        data.Name = reader.Read<string>();
        data.Grade = (int)reader.Read<int>();
        data.IconId = reader.Read<string>();
        data.WeaponId = reader.Read<string>();
        data.SubId = reader.Read<string>();
        data.HelmId = reader.Read<string>();
        data.ArmorId = reader.Read<string>();
        data.Set2Option = reader.Read<string>();
        data.Set2Desc = reader.Read<string>();
        data.Set3Option = reader.Read<string>();
        data.Set3Desc = reader.Read<string>();
        data.Set4Option = reader.Read<string>();
        data.Set4Desc = reader.Read<string>();
        // Desc is the last value Write emits, so this read leaves the reader just past this
        // record.
        data.Desc = reader.Read<string>();
    }
}

public class ES2UserType_FriendDB : ES2Type {
    public ES2UserType_FriendDB() : base(typeof(FriendDB)) {}
    /// <summary>
    /// Sixteen values that mix strings, ints and floats, with one int collection (Rank) near the
    /// end; each position's type must match what Read(reader, c) asks for at that position.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        FriendDB data = (FriendDB)obj;
        writer.Write(data.UnitId);
        writer.Write(data.Grade);
        writer.Write(data.Name);
        writer.Write(data.Type);
        writer.Write(data.TypeDesc);
        writer.Write(data.Rarity);
        writer.Write(data.AttackDelay);
        writer.Write(data.AttackPoint);
        writer.Write(data.HealthPoint);
        writer.Write(data.DefensePoint);
        writer.Write(data.PiercePoint);
        writer.Write(data.CriticalRate);
        writer.Write(data.AvoidRate);
        writer.Write(data.MoveSpeed);
        // Rank goes out with its element type named, as a collection, between MoveSpeed and Desc;
        // Read(reader, c) must call ReadArray<int> at exactly this spot.
        writer.Write<int>(data.Rank);
        writer.Write(data.Desc);
    }

    /// <summary>
    /// Fresh container each call, so records decoded in sequence never share one object.
    /// </summary>
    public override object Read(ES2Reader reader) {
        FriendDB container = new FriendDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Reads in the same order Write used: UnitId, Grade, Name, Type, TypeDesc, Rarity, then the
    /// float AttackDelay, four ints, three floats, the Rank collection and finally Desc.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        FriendDB data = (FriendDB)c;
        data.UnitId = reader.Read<string>();
        data.Grade = (int)reader.Read<int>();
        data.Name = reader.Read<string>();
        data.Type = (int)reader.Read<int>();
        data.TypeDesc = reader.Read<string>();
        data.Rarity = (int)reader.Read<int>();
        // AttackDelay is a float between the ints Rarity and AttackPoint; changing its type on one
        // side only would misread it and every value after it.
        data.AttackDelay = (float)reader.Read<float>();
        data.AttackPoint = (int)reader.Read<int>();
        data.HealthPoint = (int)reader.Read<int>();
        data.DefensePoint = (int)reader.Read<int>();
        data.PiercePoint = (int)reader.Read<int>();
        data.CriticalRate = (float)reader.Read<float>();
        data.AvoidRate = (float)reader.Read<float>();
        data.MoveSpeed = (float)reader.Read<float>();
        // ReadArray<int> pairs with the Write<int> call for Rank; a plain Read<int> here would not
        // match what was written, and Desc would then be read from the wrong place.
        data.Rank = reader.ReadArray<int>();
        data.Desc = reader.Read<string>();
    }
}

public class ES2UserType_FriendData : ES2Type {
    public ES2UserType_FriendData() : base(typeof(FriendData)) {}
    /// <summary>
    /// Seven values in the order int, bool, int, int, string, string, int; Rank is a single int
    /// here, not the collection that FriendDB stores under the same name.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        FriendData data = (FriendData)obj;
        writer.Write(data.Rank);
        writer.Write(data.IsLock);
        writer.Write(data.EquipedIdx);
        writer.Write(data.SlotIdx);
        writer.Write(data.PubId);
        writer.Write(data.UnitId);
        writer.Write(data.Level);
    }

    /// <summary>
    /// Same pattern as the other handlers: a new FriendData filled by the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        FriendData container = new FriendData();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Overwrites all seven fields of the given container in Write's order; the cast fails before
    /// any read if c is not a FriendData.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        FriendData data = (FriendData)c;
        data.Rank = (int)reader.Read<int>();
        // IsLock is the only bool in this record; it sits between the ints Rank and EquipedIdx.
        data.IsLock = (bool)reader.Read<bool>();
        data.EquipedIdx = (int)reader.Read<int>();
        data.SlotIdx = (int)reader.Read<int>();
        // PubId and UnitId are both strings and adjacent, so swapping them on one side only would
        // raise no error but would silently exchange their values.
        data.PubId = reader.Read<string>();
        data.UnitId = reader.Read<string>();
        data.Level = (int)reader.Read<int>();
    }
}

public class ES2UserType_FriendEnhanceDB : ES2Type {
    public ES2UserType_FriendEnhanceDB() : base(typeof(FriendEnhanceDB)) {}
    /// <summary>
    /// One int followed by four int collections; Level must come first because Read(reader, c)
    /// reads it with Read&lt;int&gt; before the four ReadArray&lt;int&gt; calls.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        FriendEnhanceDB data = (FriendEnhanceDB)obj;
        writer.Write(data.Level);
        // Cost, AttackRate, HealthRate and DefenseRate are each written as a separate collection,
        // so their lengths are stored independently and nothing here requires them to match.
        writer.Write<int>(data.Cost);
        writer.Write<int>(data.AttackRate);
        writer.Write<int>(data.HealthRate);
        writer.Write<int>(data.DefenseRate);
    }

    public override object Read(ES2Reader reader) {
        FriendEnhanceDB container = new FriendEnhanceDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Decodes Level and then the four collections in the same order as Write; reordering any of
    /// them here alone would assign one collection's contents to another field without an error,
    /// since all four are int collections.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        FriendEnhanceDB data = (FriendEnhanceDB)c;
        data.Level = (int)reader.Read<int>();
        data.Cost = reader.ReadArray<int>();
        data.AttackRate = reader.ReadArray<int>();
        data.HealthRate = reader.ReadArray<int>();
        data.DefenseRate = reader.ReadArray<int>();
    }
}

public class ES2UserType_GameSpeedDB : ES2Type {
    public ES2UserType_GameSpeedDB() : base(typeof(GameSpeedDB)) {}
    /// <summary>
    /// Four values in the order int, float, int, int; Speed is the only float.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        GameSpeedDB data = (GameSpeedDB)obj;
        writer.Write(data.Cost);
        writer.Write(data.Speed);
        writer.Write(data.Time);
        writer.Write(data.CoolTime);
        
    }

    /// <summary>
    /// Builds a new GameSpeedDB and fills it through the two-argument overload.
    /// </summary>
    public override object Read(ES2Reader reader) {
        GameSpeedDB container = new GameSpeedDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Must mirror Write exactly: Cost as int, Speed as float, then Time and CoolTime as ints.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        GameSpeedDB data = (GameSpeedDB)c;
        data.Cost = (int)reader.Read<int>();
        data.Speed = (float)reader.Read<float>();
        data.Time = (int)reader.Read<int>();
        data.CoolTime = (int)reader.Read<int>();
    }
}

public class ES2UserType_GlobalTextDB : ES2Type {
    public ES2UserType_GlobalTextDB() : base(typeof(GlobalTextDB)) {}
    /// <summary>
    /// Two strings, Value first and Value_chi second.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        GlobalTextDB data = (GlobalTextDB)obj;
        writer.Write(data.Value);
        writer.Write(data.Value_chi);
    }

    public override object Read(ES2Reader reader) {
        GlobalTextDB container = new GlobalTextDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Both fields are strings, so swapping these two reads would not fail but would put each text
    /// into the other field.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        GlobalTextDB data = (GlobalTextDB)c;
        data.Value = reader.Read<string>();
        data.Value_chi = reader.Read<string>();
    }
}

public class ES2UserType_GoldGoblinDB : ES2Type {
    public ES2UserType_GoldGoblinDB() : base(typeof(GoldGoblinDB)) {}
    /// <summary>
    /// Twenty-one values: three ints, three floats (Gab, MoveSpeedMin, MoveSpeedMax), thirteen ints
    /// from HpMin through AwStone, then the string Box1 and the int Count1.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        GoldGoblinDB data = (GoldGoblinDB)obj;
        writer.Write(data.SummonRate);
        writer.Write(data.SummonNumMin);
        writer.Write(data.SummonNumMax);
        writer.Write(data.Gab);
        writer.Write(data.MoveSpeedMin);
        writer.Write(data.MoveSpeedMax);
        writer.Write(data.HpMin);
        writer.Write(data.HpMax);
        writer.Write(data.TouchCount);
        writer.Write(data.GoldRate);
        writer.Write(data.EtherRate);
        writer.Write(data.StoneRate);
        writer.Write(data.AwStoneRate);
        writer.Write(data.GoblinRoomRate);
        writer.Write(data.BoxRate);
        writer.Write(data.Gold);
        writer.Write(data.Ether);
        writer.Write(data.Stone);
        writer.Write(data.AwStone);
        writer.Write(data.Box1);
        writer.Write(data.Count1);
    }

    /// <summary>
    /// Same construction pattern as every handler here: new container, then the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        GoldGoblinDB container = new GoldGoblinDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Reads the twenty-one values in Write's order; with this many adjacent ints, a swap of two of
    /// them here would raise no error and would only show up as wrong values.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        GoldGoblinDB data = (GoldGoblinDB)c;
        data.SummonRate = (int)reader.Read<int>();
        data.SummonNumMin = (int)reader.Read<int>();
        data.SummonNumMax = (int)reader.Read<int>();
        // Gab is where the first float begins; the three floats here match the three written after
        // SummonNumMax.
        data.Gab = (float)reader.Read<float>();
        data.MoveSpeedMin = (float)reader.Read<float>();
        data.MoveSpeedMax = (float)reader.Read<float>();
        data.HpMin = (int)reader.Read<int>();
        data.HpMax = (int)reader.Read<int>();
        data.TouchCount = (int)reader.Read<int>();
        data.GoldRate = (int)reader.Read<int>();
        data.EtherRate = (int)reader.Read<int>();
        data.StoneRate = (int)reader.Read<int>();
        data.AwStoneRate = (int)reader.Read<int>();
        data.GoblinRoomRate = (int)reader.Read<int>();
        data.BoxRate = (int)reader.Read<int>();
        data.Gold = (int)reader.Read<int>();
        data.Ether = (int)reader.Read<int>();
        data.Stone = (int)reader.Read<int>();
        data.AwStone = (int)reader.Read<int>();
        // Box1 is the only string in this record, so its position between AwStone and Count1 has
        // to match Write exactly.
        data.Box1 = reader.Read<string>();
        data.Count1 = (int)reader.Read<int>();
    }
}

public class ES2UserType_HeroDialogDB : ES2Type {
    public ES2UserType_HeroDialogDB() : base(typeof(HeroDialogDB)) {}
    /// <summary>
    /// Ten strings, first ObtainBox, Attack, Hited, Normal and Die, then their _chi counterparts in
    /// the same order.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        HeroDialogDB data = (HeroDialogDB)obj;
        writer.Write(data.ObtainBox);
        writer.Write(data.Attack);
        writer.Write(data.Hited);
        writer.Write(data.Normal);
        writer.Write(data.Die);
        writer.Write(data.ObtainBox_chi);
        writer.Write(data.Attack_chi);
        writer.Write(data.Hited_chi);
        writer.Write(data.Normal_chi);
        writer.Write(data.Die_chi);
    }

    /// <summary>
    /// Returns a new HeroDialogDB filled by the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        HeroDialogDB container = new HeroDialogDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// All ten values are strings, so any mismatch in order between this method and Write goes
    /// unnoticed at runtime and simply places text in the wrong field.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        HeroDialogDB data = (HeroDialogDB)c;
        data.ObtainBox = reader.Read<string>();
        data.Attack = reader.Read<string>();
        data.Hited = reader.Read<string>();
        data.Normal = reader.Read<string>();
        data.Die = reader.Read<string>();
        data.ObtainBox_chi = reader.Read<string>();
        data.Attack_chi = reader.Read<string>();
        data.Hited_chi = reader.Read<string>();
        data.Normal_chi = reader.Read<string>();
        data.Die_chi = reader.Read<string>();
    }
}

public class ES2UserType_HeroLevelDB : ES2Type {
    public ES2UserType_HeroLevelDB() : base(typeof(HeroLevelDB)) {}
    /// <summary>
    /// Ten values: ints Level, Exp, AttackPoint, then the float CriticalRate, four ints, and the
    /// floats AvoidRate and AttackSpeed.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        HeroLevelDB data = (HeroLevelDB)obj;
        writer.Write(data.Level);
        writer.Write(data.Exp);
        writer.Write(data.AttackPoint);
        writer.Write(data.CriticalRate);
        writer.Write(data.CriticalPoint);
        writer.Write(data.HealthPoint);
        writer.Write(data.DefensePoint);
        writer.Write(data.PiercePoint);
        writer.Write(data.AvoidRate);
        writer.Write(data.AttackSpeed);
    }

    /// <summary>
    /// Creates a HeroLevelDB and delegates to the overload that decodes the fields.
    /// </summary>
    public override object Read(ES2Reader reader) {
        HeroLevelDB container = new HeroLevelDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Follows Write's order; CriticalRate and CriticalPoint differ in type (float then int), so
    /// swapping them on one side would misread both.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        HeroLevelDB data = (HeroLevelDB)c;
        data.Level = (int)reader.Read<int>();
        data.Exp = (int)reader.Read<int>();
        data.AttackPoint = (int)reader.Read<int>();
        data.CriticalRate = (float)reader.Read<float>();
        data.CriticalPoint = (int)reader.Read<int>();
        data.HealthPoint = (int)reader.Read<int>();
        data.DefensePoint = (int)reader.Read<int>();
        data.PiercePoint = (int)reader.Read<int>();
        data.AvoidRate = (float)reader.Read<float>();
        // AttackSpeed is the last value written, so this read ends the record.
        data.AttackSpeed = (float)reader.Read<float>();
    }
}

public class ES2UserType_LanguageUIDB : ES2Type {
    public ES2UserType_LanguageUIDB() : base(typeof(LanguageUIDB)) {}
    /// <summary>
    /// Kor is written before Chi; both are strings.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        LanguageUIDB data = (LanguageUIDB)obj;
        writer.Write(data.Kor);
        writer.Write(data.Chi);
    }

    /// <summary>
    /// New LanguageUIDB filled through the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        LanguageUIDB container = new LanguageUIDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Reads Kor then Chi; as both are strings, an order change on one side would swap them
    /// silently.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        LanguageUIDB data = (LanguageUIDB)c;
        data.Kor = reader.Read<string>();
        data.Chi = reader.Read<string>();
    }
}

public class ES2UserType_LoadingTextDB : ES2Type {
    public ES2UserType_LoadingTextDB() : base(typeof(LoadingTextDB)) {}
    /// <summary>
    /// Text then Text_chi, both strings.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        LoadingTextDB data = (LoadingTextDB)obj;
        writer.Write(data.Text);
        writer.Write(data.Text_chi);
    }

    /// <summary>
    /// Allocates a LoadingTextDB and fills it through the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        LoadingTextDB container = new LoadingTextDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Restores the two strings in the order Write emitted them.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        LoadingTextDB data = (LoadingTextDB)c;
        data.Text = reader.Read<string>();
        data.Text_chi = reader.Read<string>();
    }
}

public class ES2UserType_MagicDB : ES2Type {
    public ES2UserType_MagicDB() : base(typeof(MagicDB)) {}
    /// <summary>
    /// Seven values: strings MagicId and Name, ints Rarity, Cool and AttackRate, then strings Param
    /// and Desc.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        MagicDB data = (MagicDB)obj;
        writer.Write(data.MagicId);
        writer.Write(data.Name);
        writer.Write(data.Rarity);
        writer.Write(data.Cool);
        writer.Write(data.AttackRate);
        writer.Write(data.Param);
        writer.Write(data.Desc);
    }

    /// <summary>
    /// New MagicDB filled by the two-argument overload.
    /// </summary>
    public override object Read(ES2Reader reader) {
        MagicDB container = new MagicDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Param is read as a string, not a number, to match the string that Write emits at that
    /// position.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        MagicDB data = (MagicDB)c;
        data.MagicId = reader.Read<string>();
        data.Name = reader.Read<string>();
        data.Rarity = (int)reader.Read<int>();
        data.Cool = (int)reader.Read<int>();
        data.AttackRate = (int)reader.Read<int>();
        data.Param = reader.Read<string>();
        data.Desc = reader.Read<string>();
    }
}

public class ES2UserType_MagicKeyDB : ES2Type {
    public ES2UserType_MagicKeyDB() : base(typeof(MagicKeyDB)) {}
    /// <summary>
    /// Three values: ints Level and Cost, then the float Rate.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        MagicKeyDB data = (MagicKeyDB)obj;
        writer.Write(data.Level);
        writer.Write(data.Cost);
        writer.Write(data.Rate);
    }

    /// <summary>
    /// Creates a MagicKeyDB and lets the two-argument Read decode it.
    /// </summary>
    public override object Read(ES2Reader reader) {
        MagicKeyDB container = new MagicKeyDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Reads Level and Cost as ints and Rate as a float, in Write's order.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        MagicKeyDB data = (MagicKeyDB)c;
        data.Level = (int)reader.Read<int>();
        data.Cost = (int)reader.Read<int>();
        data.Rate = (float)reader.Read<float>();
    }
}

public class ES2UserType_MaterialDB : ES2Type {
    public ES2UserType_MaterialDB() : base(typeof(MaterialDB)) {}
    /// <summary>
    /// Ten values: four int rates followed by six strings from EtherNum through BonusStone.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        MaterialDB data = (MaterialDB)obj;
        writer.Write(data.EtherRate);
        writer.Write(data.AwStoneRate);
        writer.Write(data.TicketRate);
        writer.Write(data.StoneRate);
        writer.Write(data.EtherNum);
        writer.Write(data.AwStoneNum);
        writer.Write(data.TicketNum);
        writer.Write(data.StoneNum);
        writer.Write(data.BonusEther);
        writer.Write(data.BonusStone);
    }

    /// <summary>
    /// Returns a new MaterialDB filled by the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        MaterialDB container = new MaterialDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// The four rates come back as ints, while EtherNum, AwStoneNum, TicketNum, StoneNum,
    /// BonusEther and BonusStone come back as strings, not numbers, since that is what Write emits
    /// for them.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        MaterialDB data = (MaterialDB)c;
        data.EtherRate = (int)reader.Read<int>();
        data.AwStoneRate = (int)reader.Read<int>();
        data.TicketRate = (int)reader.Read<int>();
        data.StoneRate = (int)reader.Read<int>();
        data.EtherNum = reader.Read<string>();
        data.AwStoneNum = reader.Read<string>();
        data.TicketNum = reader.Read<string>();
        data.StoneNum = reader.Read<string>();
        data.BonusEther = reader.Read<string>();
        data.BonusStone = reader.Read<string>();
    }
}

public class ES2UserType_MonDB : ES2Type {
    public ES2UserType_MonDB() : base(typeof(MonDB)) {}
    /// <summary>
    /// Thirteen values: strings UnitId and Name, ints MonType through PiercePoint, floats
    /// AttackDelay and MoveSpeed, int MaxWeakenPoint, float WeakenTime, then ints GoldWeight and
    /// Exp.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        MonDB data = (MonDB)obj;
        writer.Write(data.UnitId);
        writer.Write(data.Name);
        writer.Write(data.MonType);
        writer.Write(data.HealthPoint);
        writer.Write(data.AttackPoint);
        writer.Write(data.DefensePoint);
        writer.Write(data.PiercePoint);
        writer.Write(data.AttackDelay);
        writer.Write(data.MoveSpeed);
        writer.Write(data.MaxWeakenPoint);
        writer.Write(data.WeakenTime);
        writer.Write(data.GoldWeight);
        writer.Write(data.Exp);
    }

    /// <summary>
    /// Builds a new MonDB through the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        MonDB container = new MonDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Mirrors Write's order; GoldWeight is an int here, while MonDropDB stores a field of the same
    /// name as a float.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        MonDB data = (MonDB)c;
        data.UnitId = reader.Read<string>();
        data.Name = reader.Read<string>();
        data.MonType = (int)reader.Read<int>();
        data.HealthPoint = (int)reader.Read<int>();
        data.AttackPoint = (int)reader.Read<int>();
        data.DefensePoint = (int)reader.Read<int>();
        data.PiercePoint = (int)reader.Read<int>();
        data.AttackDelay = (float)reader.Read<float>();
        data.MoveSpeed = (float)reader.Read<float>();
        data.MaxWeakenPoint = (int)reader.Read<int>();
        // WeakenTime is a float between two ints, so its read type must stay float to keep
        // GoldWeight and Exp aligned.
        data.WeakenTime = (float)reader.Read<float>();
        data.GoldWeight = (int)reader.Read<int>();
        data.Exp = (int)reader.Read<int>();
    }
}

public class ES2UserType_MonDropDB : ES2Type {
    public ES2UserType_MonDropDB() : base(typeof(MonDropDB)) {}
    /// <summary>
    /// Five values: float DropRate, int BoxNum, the int collection BoxRate, then floats GoldRate
    /// and GoldWeight.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        MonDropDB data = (MonDropDB)obj;
        writer.Write(data.DropRate);
        writer.Write(data.BoxNum);
        // BoxRate is the only collection in this record; Read(reader, c) reads it with
        // ReadArray<int> right after BoxNum.
        writer.Write<int>(data.BoxRate);
        writer.Write(data.GoldRate);
        writer.Write(data.GoldWeight);
    }

    /// <summary>
    /// New MonDropDB filled by the two-argument overload.
    /// </summary>
    public override object Read(ES2Reader reader) {
        MonDropDB container = new MonDropDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// BoxNum and BoxRate are stored separately, so the number of entries in BoxRate comes from its
    /// own stored collection, not from BoxNum.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        MonDropDB data = (MonDropDB)c;
        data.DropRate = (float)reader.Read<float>();
        data.BoxNum = (int)reader.Read<int>();
        data.BoxRate = reader.ReadArray<int>();
        data.GoldRate = (float)reader.Read<float>();
        data.GoldWeight = (float)reader.Read<float>();
    }
}

public class ES2UserType_MonEntryDB : ES2Type {
    public ES2UserType_MonEntryDB() : base(typeof(MonEntryDB)) {}
    /// <summary>
    /// One int, then three string collections, Bosses, Elites and Mons, in that order.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        MonEntryDB data = (MonEntryDB)obj;
        writer.Write(data.EntryType);
        writer.Write<string>(data.Bosses);
        writer.Write<string>(data.Elites);
        writer.Write<string>(data.Mons);
    }

    /// <summary>
    /// Creates a MonEntryDB and fills it through the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        MonEntryDB container = new MonEntryDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// The three ReadArray&lt;string&gt; calls must keep Write's order; since all three share a
    /// type, a swap would put each list into the wrong field without any error.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        MonEntryDB data = (MonEntryDB)c;
        data.EntryType = (int)reader.Read<int>();
        data.Bosses = reader.ReadArray<string>();
        data.Elites = reader.ReadArray<string>();
        data.Mons = reader.ReadArray<string>();
    }
}

public class ES2UserType_NewShopDB : ES2Type {
    public ES2UserType_NewShopDB() : base(typeof(NewShopDB)) {}
    /// <summary>
    /// Fifteen values; Itemid and Count are collections (string and int) written between Ref and
    /// Rewardid1, and Cost is the only float.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        NewShopDB data = (NewShopDB)obj;
        writer.Write(data.Name);
        writer.Write(data.CostType);
        writer.Write(data.Cost);
        writer.Write(data.ProductSKU);
        writer.Write(data.Ref);
        // Itemid and Count go out as two separate collections, so each keeps its own length in the
        // stream.
        writer.Write<string>(data.Itemid);
        writer.Write<int>(data.Count);
        writer.Write(data.Rewardid1);
        writer.Write(data.RewardCount1);
        writer.Write(data.OptionLv);
        writer.Write(data.ShowCost);
        writer.Write(data.ShowCostOriginal);
        writer.Write(data.ShowCostIOS);
        writer.Write(data.ShowCostOriginalIOS);
        writer.Write(data.Desc);
    }

    /// <summary>
    /// New NewShopDB filled by the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        NewShopDB container = new NewShopDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Reads in Write's order: two strings, the float Cost, two strings, the two collections,
    /// Rewardid1, the ints RewardCount1 and OptionLv, then five strings ending with Desc.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        NewShopDB data = (NewShopDB)c;
        data.Name = reader.Read<string>();
        data.CostType = reader.Read<string>();
        data.Cost = (float)reader.Read<float>();
        data.ProductSKU = reader.Read<string>();
        data.Ref = reader.Read<string>();
        data.Itemid = reader.ReadArray<string>();
        data.Count = reader.ReadArray<int>();
        data.Rewardid1 = reader.Read<string>();
        data.RewardCount1 = (int)reader.Read<int>();
        data.OptionLv = (int)reader.Read<int>();
        // ShowCost, ShowCostOriginal, ShowCostIOS and ShowCostOriginalIOS are four adjacent
        // strings, so their relative order here must match Write exactly or their values swap
        // silently.
        data.ShowCost = reader.Read<string>();
        data.ShowCostOriginal = reader.Read<string>();
        data.ShowCostIOS = reader.Read<string>();
        data.ShowCostOriginalIOS = reader.Read<string>();
        data.Desc = reader.Read<string>();
    }
}

public class ES2UserType_New_BossDungeonDropDB : ES2Type {
    public ES2UserType_New_BossDungeonDropDB() : base(typeof(New_BossDungeonDropDB)) {}
    /// <summary>
    /// Sixteen values: ints Tier and Spin, four collections (Box of strings, OptionLv, Rate and
    /// Count of ints), the four bonus singles, then six ints for the Stone, AwStone and Ether
    /// minimum and maximum.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        New_BossDungeonDropDB data = (New_BossDungeonDropDB)obj;
        writer.Write(data.Tier);
        writer.Write(data.Spin);
        // Box, OptionLv, Rate and Count are written as four independent collections; their lengths
        // are stored separately and are not checked against each other here.
        writer.Write<string>(data.Box);
        writer.Write<int>(data.OptionLv);
        writer.Write<int>(data.Rate);
        writer.Write<int>(data.Count);
        writer.Write(data.BonusBox1);
        writer.Write(data.BonusOptionLv1);
        writer.Write(data.BonusRate1);
        writer.Write(data.BonusCount1);
        writer.Write(data.StoneMin);
        writer.Write(data.StoneMax);
        writer.Write(data.AwStoneMin);
        writer.Write(data.AwStoneMax);
        writer.Write(data.EtherMin);
        writer.Write(data.EtherMax);
    }

    /// <summary>
    /// Creates a New_BossDungeonDropDB through the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        New_BossDungeonDropDB container = new New_BossDungeonDropDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Must follow Write position for position; the collection reads come after Spin and before
    /// BonusBox1, exactly where Write placed the four Write&lt;T&gt; calls.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        New_BossDungeonDropDB data = (New_BossDungeonDropDB)c;
        data.Tier = (int)reader.Read<int>();
        data.Spin = (int)reader.Read<int>();
        data.Box = reader.ReadArray<string>();
        data.OptionLv = reader.ReadArray<int>();
        data.Rate = reader.ReadArray<int>();
        data.Count = reader.ReadArray<int>();
        // BonusBox1 is a single string, read with Read<string>, unlike the Box collection before
        // it.
        data.BonusBox1 = reader.Read<string>();
        data.BonusOptionLv1 = (int)reader.Read<int>();
        data.BonusRate1 = (int)reader.Read<int>();
        data.BonusCount1 = (int)reader.Read<int>();
        data.StoneMin = (int)reader.Read<int>();
        data.StoneMax = (int)reader.Read<int>();
        data.AwStoneMin = (int)reader.Read<int>();
        data.AwStoneMax = (int)reader.Read<int>();
        data.EtherMin = (int)reader.Read<int>();
        data.EtherMax = (int)reader.Read<int>();
    }
}

public class ES2UserType_New_DungeonDropDB : ES2Type {
    public ES2UserType_New_DungeonDropDB() : base(typeof(New_DungeonDropDB)) {}
    /// <summary>
    /// Same layout as New_BossDungeonDropDB except that it opens with StageMin and StageMax instead
    /// of Tier, giving seventeen values in all.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        New_DungeonDropDB data = (New_DungeonDropDB)obj;
        writer.Write(data.StageMin);
        writer.Write(data.StageMax);
        writer.Write(data.Spin);
        writer.Write<string>(data.Box);
        writer.Write<int>(data.OptionLv);
        writer.Write<int>(data.Rate);
        writer.Write<int>(data.Count);
        writer.Write(data.BonusBox1);
        writer.Write(data.BonusOptionLv1);
        writer.Write(data.BonusRate1);
        writer.Write(data.BonusCount1);
        writer.Write(data.StoneMin);
        writer.Write(data.StoneMax);
        writer.Write(data.AwStoneMin);
        writer.Write(data.AwStoneMax);
        writer.Write(data.EtherMin);
        writer.Write(data.EtherMax);
    }

    /// <summary>
    /// New New_DungeonDropDB filled by the two-argument overload.
    /// </summary>
    public override object Read(ES2Reader reader) {
        New_DungeonDropDB container = new New_DungeonDropDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// StageMin, StageMax and Spin are three adjacent ints; after them come the four collections,
    /// the bonus singles and the six min/max ints, all in Write's order.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        New_DungeonDropDB data = (New_DungeonDropDB)c;
        data.StageMin = (int)reader.Read<int>();
        data.StageMax = (int)reader.Read<int>();
        data.Spin = (int)reader.Read<int>();
        data.Box = reader.ReadArray<string>();
        data.OptionLv = reader.ReadArray<int>();
        data.Rate = reader.ReadArray<int>();
        data.Count = reader.ReadArray<int>();
        data.BonusBox1 = reader.Read<string>();
        data.BonusOptionLv1 = (int)reader.Read<int>();
        data.BonusRate1 = (int)reader.Read<int>();
        data.BonusCount1 = (int)reader.Read<int>();
        data.StoneMin = (int)reader.Read<int>();
        data.StoneMax = (int)reader.Read<int>();
        data.AwStoneMin = (int)reader.Read<int>();
        data.AwStoneMax = (int)reader.Read<int>();
        data.EtherMin = (int)reader.Read<int>();
        data.EtherMax = (int)reader.Read<int>();
    }
}

public class ES2UserType_New_RewardDB : ES2Type {
    public ES2UserType_New_RewardDB() : base(typeof(New_RewardDB)) {}
    /// <summary>
    /// Seven values: strings RewardId, Type and ItemId, then ints CountMin, CountMax, ItemRate and
    /// Reforge.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        New_RewardDB data = (New_RewardDB)obj;
        writer.Write(data.RewardId);
        writer.Write(data.Type);
        writer.Write(data.ItemId);
        writer.Write(data.CountMin);
        writer.Write(data.CountMax);
        writer.Write(data.ItemRate);
        writer.Write(data.Reforge);
    }

    /// <summary>
    /// Allocates a New_RewardDB and delegates to the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        New_RewardDB container = new New_RewardDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Type is read as a string here, matching what Write emits, unlike FriendDB, where a field of
    /// that name is an int.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        New_RewardDB data = (New_RewardDB)c;
        data.RewardId = reader.Read<string>();
        data.Type = reader.Read<string>();
        data.ItemId = reader.Read<string>();
        data.CountMin = (int)reader.Read<int>();
        data.CountMax = (int)reader.Read<int>();
        data.ItemRate = (int)reader.Read<int>();
        data.Reforge = (int)reader.Read<int>();
    }
}

public class ES2UserType_New_StageDropDB : ES2Type {
    public ES2UserType_New_StageDropDB() : base(typeof(New_StageDropDB)) {}
    /// <summary>
    /// Same layout as New_DungeonDropDB with TicketMin and TicketMax appended, giving nineteen
    /// values.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        New_StageDropDB data = (New_StageDropDB)obj;
        writer.Write(data.StageMin);
        writer.Write(data.StageMax);
        writer.Write(data.Spin);
        writer.Write<string>(data.Box);
        writer.Write<int>(data.OptionLv);
        writer.Write<int>(data.Rate);
        writer.Write<int>(data.Count);
        writer.Write(data.BonusBox1);
        writer.Write(data.BonusOptionLv1);
        writer.Write(data.BonusRate1);
        writer.Write(data.BonusCount1);
        writer.Write(data.StoneMin);
        writer.Write(data.StoneMax);
        writer.Write(data.AwStoneMin);
        writer.Write(data.AwStoneMax);
        writer.Write(data.EtherMin);
        writer.Write(data.EtherMax);
        writer.Write(data.TicketMin);
        writer.Write(data.TicketMax);
    }

    /// <summary>
    /// New New_StageDropDB filled by the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        New_StageDropDB container = new New_StageDropDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Reads the nineteen values in Write's order; TicketMin and TicketMax are last, so a record
    /// written without them would leave this method reading past the end of the record.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        New_StageDropDB data = (New_StageDropDB)c;
        data.StageMin = (int)reader.Read<int>();
        data.StageMax = (int)reader.Read<int>();
        data.Spin = (int)reader.Read<int>();
        data.Box = reader.ReadArray<string>();
        data.OptionLv = reader.ReadArray<int>();
        data.Rate = reader.ReadArray<int>();
        data.Count = reader.ReadArray<int>();
        data.BonusBox1 = reader.Read<string>();
        data.BonusOptionLv1 = (int)reader.Read<int>();
        data.BonusRate1 = (int)reader.Read<int>();
        data.BonusCount1 = (int)reader.Read<int>();
        data.StoneMin = (int)reader.Read<int>();
        data.StoneMax = (int)reader.Read<int>();
        data.AwStoneMin = (int)reader.Read<int>();
        data.AwStoneMax = (int)reader.Read<int>();
        data.EtherMin = (int)reader.Read<int>();
        data.EtherMax = (int)reader.Read<int>();
        data.TicketMin = (int)reader.Read<int>();
        data.TicketMax = (int)reader.Read<int>();
    }
}

/// <summary>
/// Five values: ints EquipType and Grade, string Option, floats Min and Max.
/// </summary>
public class ES2UserType_OptionDescDB : ES2Type {
    public ES2UserType_OptionDescDB() : base(typeof(OptionDescDB)) {}
    public override void Write(object obj, ES2Writer writer) {
        OptionDescDB data = (OptionDescDB)obj;
        writer.Write(data.EquipType);
        writer.Write(data.Grade);
        writer.Write(data.Option);
        writer.Write(data.Min);
        writer.Write(data.Max);
    }

    /// <summary>
    /// Creates an OptionDescDB and fills it through the two-argument overload.
    /// </summary>
    public override object Read(ES2Reader reader) {
        OptionDescDB container = new OptionDescDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// Min is read before Max, matching Write; both are floats, so swapping them here would not
    /// fail but would reverse the range.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        OptionDescDB data = (OptionDescDB)c;
        data.EquipType = (int)reader.Read<int>();
        data.Grade = (int)reader.Read<int>();
        data.Option = reader.Read<string>();
        data.Min = (float)reader.Read<float>();
        data.Max = (float)reader.Read<float>();
    }
}

public class ES2UserType_OptionNumDB : ES2Type {
    public ES2UserType_OptionNumDB() : base(typeof(OptionNumDB)) {}
    /// <summary>
    /// Four int collections, NormalMin, NormalMax, TransMin and TransMax, each written with its own
    /// length.
    /// </summary>
    public override void Write(object obj, ES2Writer writer) {
        OptionNumDB data = (OptionNumDB)obj;
        writer.Write<int>(data.NormalMin);
        writer.Write<int>(data.NormalMax);
        writer.Write<int>(data.TransMin);
        writer.Write<int>(data.TransMax);
    }

    /// <summary>
    /// New OptionNumDB filled by the two-argument Read.
    /// </summary>
    public override object Read(ES2Reader reader) {
        OptionNumDB container = new OptionNumDB();
        Read(reader, container);
        return container;
    }

    /// <summary>
    /// All four fields come back through ReadArray&lt;int&gt;; because every field has the same
    /// type, the order here alone decides which collection lands in which field.
    /// </summary>
    public override void Read(ES2Reader reader, object c) {
        OptionNumDB data = (OptionNumDB)c;
        data.NormalMin = reader.ReadArray<int>();
        data.NormalMax = reader.ReadArray<int>();
        data.TransMin = reader.ReadArray<int>();
        data.TransMax = reader.ReadArray<int>();
    }
}
