/*
 * Sends a leave-team message through the parameterless execute overload. No player or team id is
 * attached.
 */
using UnityEngine;

public class C2S_SNS_SHOW_LEAVE_TEAM_REQ : BaseRqst
{
    
    public C2S_SNS_SHOW_LEAVE_TEAM_REQ()
    {
    }

    public override void execute()
    {
        proto.SNS_SHOW_LEAVE_TEAM_REQ rqst = new proto.SNS_SHOW_LEAVE_TEAM_REQ();
        connection.Send<proto.SNS_SHOW_LEAVE_TEAM_REQ>(proto.CMD_PLAYER.CMD_SNS_SHOW_LEAVE_TEAM_REQ, rqst);
    }

}
