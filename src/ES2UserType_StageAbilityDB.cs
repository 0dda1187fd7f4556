/// <summary>
/// Serializes a StageAbilityDB as one int followed by five arrays, three of float and two of int,
/// and rebuilds them with ReadArray in the same order.
/// </summary>
public class ES2UserType_StageAbilityDB : ES2Type
{
    public ES2UserType_StageAbilityDB() : base(typeof(StageAbilityDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (StageAbilityDB) obj;
        writer.Write(data.StageNo);
        // The explicit type argument selects the array form of Write. Each call pairs with
        // ReadArray<float> or ReadArray<int> at the same position in Read.
        writer.Write<float>(data.Hp);
        writer.Write<float>(data.Att);
        writer.Write<float>(data.Def);
        writer.Write<int>(data.MonLevel);
        writer.Write<int>(data.Soul);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new StageAbilityDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (StageAbilityDB) c;
        data.StageNo = reader.Read<int>();
        data.Hp = reader.ReadArray<float>();
        data.Att = reader.ReadArray<float>();
        data.Def = reader.ReadArray<float>();
        data.MonLevel = reader.ReadArray<int>();
        data.Soul = reader.ReadArray<int>();
    }
}
