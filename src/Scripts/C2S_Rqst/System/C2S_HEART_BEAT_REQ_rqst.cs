/*
 * Sends a HEARTBEAT_REQ under CMD_HEART_BEAT_REQ. No fields are set, so it takes no IData.
 */
using UnityEngine;
using proto;

public class C2S_HEART_BEAT_REQ_rqst : BaseRqst
{
    public C2S_HEART_BEAT_REQ_rqst()
    {
    }

    public override void execute()
    {
        proto.HEARTBEAT_REQ rqst = new proto.HEARTBEAT_REQ();
        connection.Send<proto.HEARTBEAT_REQ>(proto.CMD_PLAYER.CMD_HEART_BEAT_REQ, rqst);
    }

}
