/// <summary>
/// Holds a record with no data beyond id, which overrides the DbBaseData member.
/// </summary>
public class PreloadAudioVO : DbBaseData {
    private string _id;

    public override string id {
        get { return _id; }
        set { _id = value; }
    }
}
