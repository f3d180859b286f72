// Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount; not part of this
// project): nothing is reported, so every call does nothing.
using System;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) { }
    public static void OnEnd() { }
}

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId) { return new TDGAAccount(); }

    public void SetAccountName(string accountName) { }
    public void SetGameServer(string gameServer) { }
    /// <summary>Takes the game's own Gender enum.</summary>
    public void SetGender(Enum gender) { }
    public void SetLevel(int level) { }
}
