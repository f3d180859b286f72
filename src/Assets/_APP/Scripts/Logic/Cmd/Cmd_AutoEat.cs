/// <summary>
/// Reads and writes the automatic feeding options. The query sends an empty message. The set
/// request forwards the AutoFeedOpts object from SetAutoFeedOptsReqData as the message's opts, and
/// skips the send when the data is null or of another type.
/// </summary>
class C2S_QUERY_AUTO_FEED_OPTS_REQ : BaseRqst
{
    public C2S_QUERY_AUTO_FEED_OPTS_REQ()
    {
    }

    public override void execute()
    {
        proto.QUERY_AUTO_FEED_OPTS_REQ msg = new proto.QUERY_AUTO_FEED_OPTS_REQ();
        connection.Send<proto.QUERY_AUTO_FEED_OPTS_REQ>(proto.CMD_PLAYER._CMD_QUERY_AUTO_FEED_OPTS_REQ, msg);
    }
}
class C2S_SET_AUTO_FEED_OPTS_REQ : BaseRqst
{
    public class SetAutoFeedOptsReqData : IData
    {
        public proto.AutoFeedOpts opts;
    }
    public C2S_SET_AUTO_FEED_OPTS_REQ()
    {
    }

    public override void execute(IData data)
    {
        SetAutoFeedOptsReqData realData = data as SetAutoFeedOptsReqData;
        if (realData == null)
            return;
        proto.SET_AUTO_FEED_OPTS_REQ msg = new proto.SET_AUTO_FEED_OPTS_REQ();
        msg.opts = realData.opts;
        connection.Send<proto.SET_AUTO_FEED_OPTS_REQ>(proto.CMD_PLAYER._CMD_SET_AUTO_FEED_OPTS_REQ, msg);
    }
}
