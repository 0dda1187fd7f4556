/// <summary>
/// Saves a ShopDB as a name followed by two ints and restores it in the same order. The
/// one-argument Read creates the instance and then fills it.
/// </summary>
public class ES2UserType_ShopDB : ES2Type
{
    public ES2UserType_ShopDB() : base(typeof(ShopDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (ShopDB) obj;
        writer.Write(data.Name);
        writer.Write(data.Cost);
        writer.Write(data.Product);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new ShopDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (ShopDB) c;
        data.Name = reader.Read<string>();
        data.Cost = reader.Read<int>();
        data.Product = reader.Read<int>();
    }
}
