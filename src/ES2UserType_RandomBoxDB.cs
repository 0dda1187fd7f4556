/// <summary>
/// Stores a RandomBoxDB as three ints and reads them back in the same order. The one-argument Read
/// creates the instance and passes it to the overload that fills an existing object.
/// </summary>
public class ES2UserType_RandomBoxDB : ES2Type
{
    public ES2UserType_RandomBoxDB() : base(typeof(RandomBoxDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (RandomBoxDB) obj;
        writer.Write(data.Min);
        writer.Write(data.Max);
        writer.Write(data.Rate);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new RandomBoxDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (RandomBoxDB) c;
        data.Min = reader.Read<int>();
        data.Max = reader.Read<int>();
        data.Rate = reader.Read<int>();
    }
}
