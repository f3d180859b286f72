/*
 * Sends a treasury rob request for the player_id from SnsTreasuryRobReqData. execute returns
 * silently when the argument is null or of a different IData type.
 */
using UnityEngine;

public class C2S_SNS_TREASURY_ROB_REQ : BaseRqst
{
    public C2S_SNS_TREASURY_ROB_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsTreasuryRobReqData p_data = data as SnsTreasuryRobReqData;
        if (p_data == null)
            return;
        proto.SNS_TREASURY_ROB_REQ rqst = new proto.SNS_TREASURY_ROB_REQ();
        rqst.player_id = p_data.player_id;
        connection.Send<proto.SNS_TREASURY_ROB_REQ>(proto.CMD_PLAYER.CMD_SNS_TREASURY_ROB_REQ, rqst);
    }

    public class SnsTreasuryRobReqData : IData
    {
        public uint player_id;
    }
}
