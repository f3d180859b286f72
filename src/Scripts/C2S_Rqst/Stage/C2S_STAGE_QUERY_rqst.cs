/*
 * Sends a QUERY_STAGE_REQ through the parameterless execute. No fields are set.
 */
using UnityEngine;

public class C2S_STAGE_QUERY_rqst : BaseRqst
{
    
    public C2S_STAGE_QUERY_rqst()
    {
    }

    public override void execute()
    {

        proto.QUERY_STAGE_REQ rqst = new proto.QUERY_STAGE_REQ();
        connection.Send<proto.QUERY_STAGE_REQ>(proto.CMD_PLAYER.CMD_QUERY_STAGE_REQ, rqst);
    }
}
