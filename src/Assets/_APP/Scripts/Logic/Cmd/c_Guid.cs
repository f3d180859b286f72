/// <summary>
/// Stores a guide-state string on the server by copying SetGuideStateReqData.state into the
/// message. Nothing is sent when the argument is null or of another type.
/// </summary>
class C2S_SET_GUIDE_STATE_REQ_rqst : BaseRqst
{
    public class SetGuideStateReqData:IData
    {
        public string state;
    }
    public C2S_SET_GUIDE_STATE_REQ_rqst()
    {
    }

    public override void execute(IData data)
    {
        SetGuideStateReqData realData = data as SetGuideStateReqData;
        if (realData == null)
            return;
        proto.SET_GUIDE_STATE_REQ msg = new proto.SET_GUIDE_STATE_REQ();
        msg.state = realData.state;
        connection.Send<proto.SET_GUIDE_STATE_REQ>(proto.CMD_PLAYER._CMD_SET_GUIDE_STATE_REQ, msg);
    }
}
