/// <summary>
/// Writes a SpeechEntryDB as a string id and two int indices and reads them back in that order. The
/// one-argument Read builds the object and passes it on to be filled.
/// </summary>
public class ES2UserType_SpeechEntryDB : ES2Type
{
    public ES2UserType_SpeechEntryDB() : base(typeof(SpeechEntryDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (SpeechEntryDB) obj;
        writer.Write(data.SpeechId);
        writer.Write(data.StartIdx);
        writer.Write(data.EndIdx);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new SpeechEntryDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (SpeechEntryDB) c;
        data.SpeechId = reader.Read<string>();
        data.StartIdx = reader.Read<int>();
        data.EndIdx = reader.Read<int>();
    }
}
