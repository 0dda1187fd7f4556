/// <summary>
/// Serializes a TierDB as a mix of scalar ints, int arrays, a string array and a trailing string,
/// in one order shared by Write and Read.
/// </summary>
public class ES2UserType_TierDB : ES2Type
{
    public ES2UserType_TierDB() : base(typeof(TierDB))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (TierDB) obj;
        writer.Write(data.Tier);
        writer.Write(data.UnlockStage);
        writer.Write(data.Ticket);
        writer.Write(data.Stone);
        // Calls with an explicit type argument write arrays and the rest write scalars. Read
        // mirrors this by using ReadArray or Read at each position.
        writer.Write<int>(data.StageNo);
        writer.Write<int>(data.BossStageNo);
        writer.Write(data.BossGauge);
        writer.Write<int>(data.Point);
        writer.Write(data.Time);
        writer.Write<string>(data.RewardIcon);
        writer.Write(data.Desc);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new TierDB();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (TierDB) c;
        data.Tier = reader.Read<int>();
        data.UnlockStage = reader.Read<int>();
        data.Ticket = reader.Read<int>();
        data.Stone = reader.Read<int>();
        // StageNo, BossStageNo, Point and RewardIcon are the four arrays. BossGauge and Time,
        // which sit between them, stay scalar.
        data.StageNo = reader.ReadArray<int>();
        data.BossStageNo = reader.ReadArray<int>();
        data.BossGauge = reader.Read<int>();
        data.Point = reader.ReadArray<int>();
        data.Time = reader.Read<int>();
        data.RewardIcon = reader.ReadArray<string>();
        data.Desc = reader.Read<string>();
    }
}
