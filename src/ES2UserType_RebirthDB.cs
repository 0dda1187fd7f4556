/// <summary>
/// Serializes a RebirthDB as seven consecutive ints and reads them back in the same sequence. Read
/// passes no keys, so each value is matched only by its position. Inserting, removing or reordering
/// a field on either side shifts every later value.
/// </summary>
public class ES2UserType_RebirthDB : ES2Type
{
    public ES2UserType_RebirthDB() : base(typeof(RebirthDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (RebirthDB) obj;
        writer.Write(data.StageNo);
        writer.Write(data.RebirthStage);
        writer.Write(data.StartStage);
        writer.Write(data.StartLevel);
        writer.Write(data.MaxLevel);
        writer.Write(data.Soul);
        writer.Write(data.FreeBox);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new RebirthDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (RebirthDB) c;
        data.StageNo = reader.Read<int>();
        data.RebirthStage = reader.Read<int>();
        data.StartStage = reader.Read<int>();
        data.StartLevel = reader.Read<int>();
        data.MaxLevel = reader.Read<int>();
        data.Soul = reader.Read<int>();
        data.FreeBox = reader.Read<int>();
    }
}
