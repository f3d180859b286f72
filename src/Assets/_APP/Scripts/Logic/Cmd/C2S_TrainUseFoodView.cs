/// <summary>
/// Training-feed requests. One uses a count of a potion on a pet, mapping UsePotionData's potionID,
/// petID and potionNum to the message's id, pet_id and count. The other writes a log line and then
/// asks for feed data with an empty message.
/// </summary>
class C2S_USE_TRAIN_FEED_REQ_rqst : BaseRqst
{
    public class UsePotionData:IData
    {
        public uint petID;
        public uint potionID;
        public int potionNum;
    }

    public C2S_USE_TRAIN_FEED_REQ_rqst()
    {

    }

    public override void execute(IData data)
    {
        // The argument must be a UsePotionData; otherwise temp is null and the field reads below
        // throw.
        UsePotionData temp = data as UsePotionData;
        proto.USE_TRAIN_FEED_REQ msg = new proto.USE_TRAIN_FEED_REQ();
        msg.id = temp.potionID;
        msg.pet_id = temp.petID;
        msg.count = temp.potionNum;
        connection.Send<proto.USE_TRAIN_FEED_REQ>(proto.CMD_PLAYER._CMD_USE_TRAIN_FEED_REQ, msg);
    }
}

class C2S_QUERY_TRAIN_FEED_REQ_rqst : BaseRqst
{
    public C2S_QUERY_TRAIN_FEED_REQ_rqst()
    {

    }

    public override void execute()
    {
        DebugTool.LogGreen(" 请求药水数据");
        proto.QUERY_TRAIN_FEED_REQ msg = new proto.QUERY_TRAIN_FEED_REQ();
        connection.Send<proto.QUERY_TRAIN_FEED_REQ>(proto.CMD_PLAYER._CMD_QUERY_TRAIN_FEED_REQ, msg);
    }

}
