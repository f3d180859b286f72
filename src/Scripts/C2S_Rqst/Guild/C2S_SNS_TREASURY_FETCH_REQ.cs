/*
 * Sends a treasury fetch with no fields set, so it takes no IData and uses the parameterless
 * execute.
 */
using UnityEngine;

public class C2S_SNS_TREASURY_FETCH_REQ : BaseRqst
{
    public C2S_SNS_TREASURY_FETCH_REQ()
    {
    }

    public override void execute()
    {
        proto.SNS_TREASURY_FETCH_REQ rqst = new proto.SNS_TREASURY_FETCH_REQ();
        connection.Send<proto.SNS_TREASURY_FETCH_REQ>(proto.CMD_PLAYER.CMD_SNS_TREASURY_FETCH_REQ, rqst);
    }

}
