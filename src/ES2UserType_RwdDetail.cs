/// <summary>
/// Round-trips a RwdDetail through an ES2 stream in one fixed order shared by Write and Read:
/// several strings, one bool and a trailing int.
/// </summary>
public class ES2UserType_RwdDetail : ES2Type
{
    public ES2UserType_RwdDetail() : base(typeof(RwdDetail))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (RwdDetail) obj;
        writer.Write(data.rewardID);
        writer.Write(data.EquipIndex);
        writer.Write(data.EquipOptionIndex);
        writer.Write(data.isEquipReforged);
        writer.Write(data.FriendIndex);
        writer.Write(data.moneyType);
        writer.Write(data.moneyCount);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new RwdDetail();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (RwdDetail) c;
        data.rewardID = reader.Read<string>();
        data.EquipIndex = reader.Read<string>();
        data.EquipOptionIndex = reader.Read<string>();
        // The bool sits between string fields, so the typed read at each position must mirror
        // Write. A mismatch in type or order here shifts every later field.
        data.isEquipReforged = reader.Read<bool>();
        data.FriendIndex = reader.Read<string>();
        data.moneyType = reader.Read<string>();
        data.moneyCount = reader.Read<int>();
    }
}
