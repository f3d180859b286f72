/*
 * Sends a SNS_HOME_HEI_REQ for the player_id held in SnsHomeHeiReqData. execute does nothing when
 * the argument is null or of another IData type.
 */
using UnityEngine;

public class C2S_SNS_HOME_HEI_REQ : BaseRqst
{
    
    public C2S_SNS_HOME_HEI_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsHomeHeiReqData p_data = data as SnsHomeHeiReqData;
        if (p_data == null)
            return;
        proto.SNS_HOME_HEI_REQ rqst = new proto.SNS_HOME_HEI_REQ();
        rqst.player_id = p_data.player_id;
        connection.Send<proto.SNS_HOME_HEI_REQ>(proto.CMD_PLAYER.CMD_SNS_HOME_HEI_REQ, rqst);
    }

    public class SnsHomeHeiReqData : IData
    {
        public uint player_id;
    }
}
