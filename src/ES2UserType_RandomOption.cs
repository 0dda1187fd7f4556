/// <summary>
/// Saves a RandomOption as two arrays, an int array and then a float array, and restores both with
/// ReadArray in that order.
/// </summary>
public class ES2UserType_RandomOption : ES2Type
{
    public ES2UserType_RandomOption() : base(typeof(RandomOption))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        var data = (RandomOption) obj;
        writer.Write<int>(data.OptionIdx);
        writer.Write<float>(data.OptionValue);
    }

    public override object Read(ES2Reader reader)
    {
        var data = new RandomOption();
        Read(reader, data);
        return data;
    }

    public override void Read(ES2Reader reader, object c)
    {
        var data = (RandomOption) c;
        // ReadArray takes no length argument, so each array's size travels with it in the stream.
        data.OptionIdx = reader.ReadArray<int>();
        data.OptionValue = reader.ReadArray<float>();
    }
}
