/// <summary>
/// Writes a WaveEntryDB as an int entry type followed by an int array, and reads them back with
/// Read&lt;int&gt; and then ReadArray&lt;int&gt;.
/// </summary>
public class ES2UserType_WaveEntryDB : ES2Type
{
    public ES2UserType_WaveEntryDB() : base(typeof(WaveEntryDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (WaveEntryDB) obj;
        writer.Write(data.EntryType);
        // Write<int> with an array argument selects the array form, which matches ReadArray<int>.
        writer.Write<int>(data.WaveList);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new WaveEntryDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (WaveEntryDB) c;
        data.EntryType = reader.Read<int>();
        data.WaveList = reader.ReadArray<int>();
    }
}
