/// <summary>
/// Stores a StageWeightDB as five ints, a stage range followed by three weights, and reads them
/// back in that sequence.
/// </summary>
public class ES2UserType_StageWeightDB : ES2Type
{
    public ES2UserType_StageWeightDB() : base(typeof(StageWeightDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (StageWeightDB) obj;
        writer.Write(data.StageMin);
        writer.Write(data.StageMax);
        writer.Write(data.GoldWeight);
        writer.Write(data.ExpWeight);
        writer.Write(data.GoldWeightAdd);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new StageWeightDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (StageWeightDB) c;
        // All five values are ints, so a reordering here would not fail on type. It would swap
        // values instead, for example StageMin with StageMax.
        data.StageMin = reader.Read<int>();
        data.StageMax = reader.Read<int>();
        data.GoldWeight = reader.Read<int>();
        data.ExpWeight = reader.Read<int>();
        data.GoldWeightAdd = reader.Read<int>();
    }
}
