/*
 * Sends a SNS_SHOW_START_REQ through the parameterless execute. Nothing on the message is set.
 */
using UnityEngine;

public class C2S_SNS_SHOW_START_REQ : BaseRqst
{
    
    public C2S_SNS_SHOW_START_REQ()
    {
    }

    public override void execute()
    {
        proto.SNS_SHOW_START_REQ rqst = new proto.SNS_SHOW_START_REQ();
        connection.Send<proto.SNS_SHOW_START_REQ>(proto.CMD_PLAYER.CMD_SNS_SHOW_START_REQ, rqst);
    }

}
