/// <summary>
/// Converts PubDB records to and from an ES2 stream, one field at a time. Write emits four scalars
/// and then three arrays. The one-argument Read allocates a new PubDB and fills it through the
/// two-argument Read, so the field order there must match Write exactly.
/// </summary>
public class ES2UserType_PubDB : ES2Type
{
    public ES2UserType_PubDB() : base(typeof(PubDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (PubDB) obj;
        writer.Write(data.PubId);
        writer.Write(data.SlotIdx);
        writer.Write(data.UnitId);
        writer.Write(data.Rarity);
        // The explicit element type sends these arrays to Write's array form, which ReadArray
        // reads back in Read.
        writer.Write<string>(data.CostType);
        writer.Write<int>(data.Cost);
        writer.Write<int>(data.Rank);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new PubDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (PubDB) c;
        data.PubId = reader.Read<string>();
        data.SlotIdx = reader.Read<int>();
        data.UnitId = reader.Read<string>();
        data.Rarity = reader.Read<int>();
        data.CostType = reader.ReadArray<string>();
        data.Cost = reader.ReadArray<int>();
        data.Rank = reader.ReadArray<int>();
    }
}
