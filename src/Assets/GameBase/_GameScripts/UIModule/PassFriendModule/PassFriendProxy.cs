/// <summary>
/// Carries a single score; UI_PassFriendProxy creates and holds it.
/// </summary>
public class PassFriendSelfData : IData
{
    public int score;
}
