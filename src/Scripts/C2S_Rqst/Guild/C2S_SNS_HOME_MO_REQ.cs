/*
 * Sends a SNS_HOME_MO_REQ carrying the player_id from SnsHomeMoReqData. A null or wrongly typed
 * argument makes execute return without sending anything.
 */
using UnityEngine;

public class C2S_SNS_HOME_MO_REQ : BaseRqst
{
    public C2S_SNS_HOME_MO_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsHomeMoReqData p_data = data as SnsHomeMoReqData;
        if (p_data == null)
            return;
        proto.SNS_HOME_MO_REQ rqst = new proto.SNS_HOME_MO_REQ();
        rqst.player_id = p_data.player_id;
        connection.Send<proto.SNS_HOME_MO_REQ>(proto.CMD_PLAYER.CMD_SNS_HOME_MO_REQ, rqst);
    }

    public class SnsHomeMoReqData : IData
    {
        public uint player_id;
    }
}
