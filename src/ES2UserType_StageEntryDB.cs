/// <summary>
/// Converts a StageEntryDB to and from an ES2 stream as fifteen scalar fields, with ints, strings
/// and floats interleaved, in one order shared by Write and Read. Write picks each overload from
/// the field's declared type, so the typed Read calls below must match those types one for one.
/// </summary>
public class ES2UserType_StageEntryDB : ES2Type
{
    public ES2UserType_StageEntryDB() : base(typeof(StageEntryDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (StageEntryDB) obj;
        writer.Write(data.StageNo);
        writer.Write(data.MapNo);
        writer.Write(data.ZoomFactor);
        writer.Write(data.Name);
        writer.Write(data.BgmNormal);
        writer.Write(data.BgmBoss);
        writer.Write(data.WaveEntryType);
        writer.Write(data.MonEntryType);
        writer.Write(data.RareDropRate);
        writer.Write(data.HpWeight);
        writer.Write(data.AttWeight);
        writer.Write(data.DefWeight);
        writer.Write(data.Gold);
        writer.Write(data.MonLevel);
        writer.Write(data.DropExpWeight);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new StageEntryDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (StageEntryDB) c;
        data.StageNo = reader.Read<int>();
        data.MapNo = reader.Read<string>();
        data.ZoomFactor = reader.Read<float>();
        data.Name = reader.Read<string>();
        data.BgmNormal = reader.Read<string>();
        data.BgmBoss = reader.Read<string>();
        data.WaveEntryType = reader.Read<string>();
        data.MonEntryType = reader.Read<string>();
        // The four floats from RareDropRate through DefWeight are contiguous. Changing the type of
        // any one means changing both the overload Write resolves and this Read<float>.
        data.RareDropRate = reader.Read<float>();
        data.HpWeight = reader.Read<float>();
        data.AttWeight = reader.Read<float>();
        data.DefWeight = reader.Read<float>();
        data.Gold = reader.Read<int>();
        data.MonLevel = reader.Read<int>();
        // DropExpWeight is the last value, so any new field must be appended after it in both
        // methods.
        data.DropExpWeight = reader.Read<float>();
    }
}
