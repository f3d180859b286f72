/*
 * Requests the home log of the player_id given in SnsHomeLogReqData. A null or mismatched argument
 * makes execute return before any message is built.
 */
using UnityEngine;

public class C2S_SNS_HOME_LOG_REQ : BaseRqst
{
    public C2S_SNS_HOME_LOG_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsHomeLogReqData p_data = data as SnsHomeLogReqData;
        if (p_data == null)
            return;
        proto.SNS_HOME_LOG_REQ rqst = new proto.SNS_HOME_LOG_REQ();
        rqst.player_id = p_data.player_id;
        connection.Send<proto.SNS_HOME_LOG_REQ>(proto.CMD_PLAYER.CMD_SNS_HOME_LOG_REQ, rqst);
    }

    public class SnsHomeLogReqData : IData
    {
        public uint player_id;
    }
}
