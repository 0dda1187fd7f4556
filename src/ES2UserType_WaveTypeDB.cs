/// <summary>
/// Saves a WaveTypeDB as two string arrays followed by one float, and restores them in that order.
/// </summary>
public class ES2UserType_WaveTypeDB : ES2Type
{
    public ES2UserType_WaveTypeDB() : base(typeof(WaveTypeDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (WaveTypeDB) obj;
        // These explicit Write<string> calls take arrays and pair with ReadArray<string> in Read.
        // MonGap alone is scalar.
        writer.Write<string>(data.NumList);
        writer.Write<string>(data.KindNumList);
        writer.Write(data.MonGap);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new WaveTypeDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (WaveTypeDB) c;
        data.NumList = reader.ReadArray<string>();
        data.KindNumList = reader.ReadArray<string>();
        data.MonGap = reader.Read<float>();
    }
}
