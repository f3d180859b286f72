/// <summary>
/// Two outgoing gold-purchase requests. One sends an empty query message. The other sends a
/// purchase carrying the id supplied in BuyGoldReqData. Each goes out under its own CMD_PLAYER
/// command code.
/// </summary>
class C2S_BUY_GOLD_QUERY_REQ : BaseRqst
{
    public C2S_BUY_GOLD_QUERY_REQ()
    {
    }

    public override void execute()
    {
        proto.BUY_GOLD_QUERY_REQ msg = new proto.BUY_GOLD_QUERY_REQ();
        connection.Send<proto.BUY_GOLD_QUERY_REQ>(proto.CMD_PLAYER._CMD_BUY_GOLD_QUERY_REQ, msg);
    }
}

class C2S_BUY_GOLD_REQ : BaseRqst
{
    public class BuyGoldReqData : IData
    {
        public uint id;
    }
    public C2S_BUY_GOLD_REQ()
    {
    }

    public override void execute(IData data)
    {
        BuyGoldReqData realData = data as BuyGoldReqData;
        // Null, or data of any other type, makes the request return without sending.
        if (realData == null)
            return;
        proto.BUY_GOLD_REQ msg = new proto.BUY_GOLD_REQ();
        msg.id = realData.id;
        connection.Send<proto.BUY_GOLD_REQ>(proto.CMD_PLAYER._CMD_BUY_GOLD_REQ, msg);
    }
}
