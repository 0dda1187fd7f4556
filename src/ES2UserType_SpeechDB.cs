/// <summary>
/// Serializes a SpeechDB as identifiers, paired base and _chi text fields and one int, and reads
/// them back in Write's order.
/// </summary>
public class ES2UserType_SpeechDB : ES2Type
{
    public ES2UserType_SpeechDB() : base(typeof(SpeechDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (SpeechDB) obj;
        writer.Write(data.SpeechId);
        writer.Write(data.Name);
        writer.Write(data.Name_chi);
        writer.Write(data.FaceId);
        writer.Write(data.FacePos);
        writer.Write(data.EventId);
        writer.Write(data.Dialog);
        writer.Write(data.Dialog_chi);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new SpeechDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (SpeechDB) c;
        // Name and Dialog are each directly followed by their _chi counterpart, so adding a
        // variant means editing both methods at the same position.
        data.SpeechId = reader.Read<string>();
        data.Name = reader.Read<string>();
        data.Name_chi = reader.Read<string>();
        data.FaceId = reader.Read<string>();
        // FacePos is the only int. It sits between FaceId and EventId, matching Write.
        data.FacePos = reader.Read<int>();
        data.EventId = reader.Read<string>();
        data.Dialog = reader.Read<string>();
        data.Dialog_chi = reader.Read<string>();
    }
}
