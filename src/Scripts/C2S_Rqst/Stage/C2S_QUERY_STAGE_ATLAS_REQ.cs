/*
 * Sends a QUERY_STAGE_ATLAS_REQ through the parameterless execute, with no fields set on the
 * message.
 */
using UnityEngine;

public class C2S_QUERY_STAGE_ATLAS_REQ : BaseRqst
{
    
    public C2S_QUERY_STAGE_ATLAS_REQ()
    {
    }

    public override void execute()
    {
        proto.QUERY_STAGE_ATLAS_REQ rqst = new proto.QUERY_STAGE_ATLAS_REQ();
        connection.Send<proto.QUERY_STAGE_ATLAS_REQ>(proto.CMD_PLAYER.CMD_QUERY_STAGE_ATLAS_REQ, rqst);
    }

}
