/// <summary>
/// Crop-feed requests. One buys more feed capacity with an empty message. The other drops an amount
/// of a feed item, given as id and amt in DropCropFeedReqData.
/// </summary>
class C2S_BUY_CROP_FEED_CAPACITY_REQ : BaseRqst
{
    public C2S_BUY_CROP_FEED_CAPACITY_REQ()
    {

    }
    public override void execute()
    {
        proto.BUY_CROP_FEED_CAPACITY_REQ msg = new proto.BUY_CROP_FEED_CAPACITY_REQ();
        connection.Send<proto.BUY_CROP_FEED_CAPACITY_REQ>(proto.CMD_PLAYER._CMD_BUY_CROP_FEED_CAPACITY_REQ, msg);
    }
}
class C2S_DROP_CROP_FEED_REQ : BaseRqst
{
    public class DropCropFeedReqData:IData
    {
        public uint id;
        public int amt;
    }
    public override void execute(IData data)
    {
        DropCropFeedReqData realData = data as DropCropFeedReqData;
        // Null or other data types send nothing; amt is a signed int and goes out unchecked.
        if (realData == null)
            return;
        proto.DROP_CROP_FEED_REQ msg = new proto.DROP_CROP_FEED_REQ();
        msg.id = realData.id;
        msg.amt = realData.amt;
        connection.Send<proto.DROP_CROP_FEED_REQ>(proto.CMD_PLAYER._CMD_DROP_CROP_FEED_REQ, msg);
    }
}
