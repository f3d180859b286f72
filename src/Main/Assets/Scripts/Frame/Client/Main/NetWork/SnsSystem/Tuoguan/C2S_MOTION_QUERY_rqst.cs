/*
 * Sends a motion list query with no payload under SEND_MOTION_QUERY.
 */
using proto;

public class C2S_MOTION_QUERY_rqst : BaseRqst
{
    public C2S_MOTION_QUERY_rqst()
    {

    }

    public override void execute()
    {
        QueryMotionListReq rqst = new QueryMotionListReq();
        connection.Send(proto.CMD_PLAYER.SEND_MOTION_QUERY, rqst);
    }
}
