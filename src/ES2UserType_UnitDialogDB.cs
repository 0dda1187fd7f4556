/// <summary>
/// Saves a UnitDialogDB as fifteen strings: a unit id, seven base lines, then the seven _chi lines
/// in the same sequence. It reads them back in that order. Because every field is a string, the
/// types give no check on order, so Read must list the fields exactly as Write does.
/// </summary>
public class ES2UserType_UnitDialogDB : ES2Type
{
    public ES2UserType_UnitDialogDB() : base(typeof(UnitDialogDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (UnitDialogDB) obj;
        writer.Write(data.UnitId);
        writer.Write(data.Start);
        writer.Write(data.Normal);
        writer.Write(data.Normal2);
        writer.Write(data.Normal3);
        writer.Write(data.Attack);
        writer.Write(data.Hited);
        writer.Write(data.Die);
        // The _chi block repeats the base block's order from Start through Die. A new line kind
        // therefore needs an entry in both blocks of both methods.
        writer.Write(data.Start_chi);
        writer.Write(data.Normal_chi);
        writer.Write(data.Normal2_chi);
        writer.Write(data.Normal3_chi);
        writer.Write(data.Attack_chi);
        writer.Write(data.Hited_chi);
        writer.Write(data.Die_chi);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new UnitDialogDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (UnitDialogDB) c;
        // UnitId is read first here because Write emits it first.
        data.UnitId = reader.Read<string>();
        data.Start = reader.Read<string>();
        data.Normal = reader.Read<string>();
        data.Normal2 = reader.Read<string>();
        data.Normal3 = reader.Read<string>();
        data.Attack = reader.Read<string>();
        data.Hited = reader.Read<string>();
        data.Die = reader.Read<string>();
        data.Start_chi = reader.Read<string>();
        data.Normal_chi = reader.Read<string>();
        data.Normal2_chi = reader.Read<string>();
        data.Normal3_chi = reader.Read<string>();
        data.Attack_chi = reader.Read<string>();
        data.Hited_chi = reader.Read<string>();
        data.Die_chi = reader.Read<string>();
    }
}
