/// <summary>
/// Data object carrying one notice text through the notice command and proxy.
/// </summary>
public class NoteVO : IData , INoticeVO
{
     
     private string _content;

    public NoteVO()
    {
    }

    public string content
    {
        get { return _content; }
        set { _content = value; }
    }
}
