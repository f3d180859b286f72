/// <summary>
/// Two training requests. One is an empty query. The other is a completion report carrying the star
/// count from TrainDoneReqData; a null or wrongly typed argument to it sends nothing.
/// </summary>
class C2S_TRAIN_QUERY_REQ_rqst : BaseRqst
{
    public C2S_TRAIN_QUERY_REQ_rqst()
    {

    }

    public override void execute()
    {
        proto.TrainQueryReq msg = new proto.TrainQueryReq();
        connection.Send<proto.TrainQueryReq>(proto.CMD_PLAYER._CMD_TRAIN_QUERY_REQ, msg);
    }
}

class C2S_TRAIN_DONE_REQ_rqst : BaseRqst
{
    public class TrainDoneReqData:IData
    {
        public int star;
    }
    public C2S_TRAIN_DONE_REQ_rqst()
    {

    }

    public override void execute(IData data)
    {
        TrainDoneReqData realData = data as TrainDoneReqData;
        if (realData == null)
            return;
        proto.TrainDoneReq msg = new proto.TrainDoneReq();
        // star is copied unchanged, with no range check on this side.
        msg.star = realData.star;
        connection.Send<proto.TrainDoneReq>(proto.CMD_PLAYER._CMD_TRAIN_DONE_REQ, msg);
    }
}
