/*
 * Sends a SNS_HOME_HEI_QUERY_SICK_REQ with no fields set, through the parameterless execute
 * overload, so callers pass no IData.
 */
using UnityEngine;

public class C2S_SNS_HOME_HEI_QUERY_SICK_REQ : BaseRqst
{
    public C2S_SNS_HOME_HEI_QUERY_SICK_REQ()
    {
    }

    public override void execute()
    {
        proto.SNS_HOME_HEI_QUERY_SICK_REQ rqst = new proto.SNS_HOME_HEI_QUERY_SICK_REQ();
        connection.Send<proto.SNS_HOME_HEI_QUERY_SICK_REQ>(proto.CMD_PLAYER.CMD_SNS_HOME_HEI_QUERY_SICK_REQ, rqst);
    }
}
