/// <summary>
/// Writes a ReforgeDB as seven ints, from Gold through Limit, and reads them back in the same
/// sequence. The one-argument Read creates a ReforgeDB and hands it to the two-argument Read.
/// </summary>
public class ES2UserType_ReforgeDB : ES2Type
{
    public ES2UserType_ReforgeDB() : base(typeof(ReforgeDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (ReforgeDB) obj;
        writer.Write(data.Gold);
        writer.Write(data.Stone);
        writer.Write(data.Ether);
        writer.Write(data.BlueStone);
        writer.Write(data.OrangeStone);
        writer.Write(data.PurpleStone);
        writer.Write(data.Limit);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new ReforgeDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (ReforgeDB) c;
        // Reads must follow Write's order. Because every field has the same int type, swapping two
        // lines here would exchange their values without any type mismatch.
        data.Gold = reader.Read<int>();
        data.Stone = reader.Read<int>();
        data.Ether = reader.Read<int>();
        data.BlueStone = reader.Read<int>();
        data.OrangeStone = reader.Read<int>();
        data.PurpleStone = reader.Read<int>();
        data.Limit = reader.Read<int>();
    }
}
