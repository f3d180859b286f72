/*
 * Sends a treasury help request for the player_id in SnsTreasuryHelpReqData. When data is null or
 * of another IData type, execute returns and nothing is sent.
 */
using UnityEngine;

public class C2S_SNS_TREASURY_HELP_REQ : BaseRqst
{
    public C2S_SNS_TREASURY_HELP_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsTreasuryHelpReqData p_data = data as SnsTreasuryHelpReqData;
        if (p_data == null)
            return;
        proto.SNS_TREASURY_HELP_REQ rqst = new proto.SNS_TREASURY_HELP_REQ();
        rqst.player_id = p_data.player_id;
        connection.Send<proto.SNS_TREASURY_HELP_REQ>(proto.CMD_PLAYER.CMD_SNS_TREASURY_HELP_REQ, rqst);
    }

    public class SnsTreasuryHelpReqData : IData
    {
        public uint player_id;
    }
}
