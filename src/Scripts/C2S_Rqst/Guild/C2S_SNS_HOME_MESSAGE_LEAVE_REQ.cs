/*
 * Sends a home message by copying player_id and text from SnsHomeMessageLeaveReqData into one
 * SNS_HOME_MESSAGE_LEAVE_REQ. Nothing is sent when the argument is null or of another type.
 */
using UnityEngine;

public class C2S_SNS_HOME_MESSAGE_LEAVE_REQ : BaseRqst
{
    public C2S_SNS_HOME_MESSAGE_LEAVE_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsHomeMessageLeaveReqData p_data = data as SnsHomeMessageLeaveReqData;
        if (p_data == null)
            return;
        proto.SNS_HOME_MESSAGE_LEAVE_REQ rqst = new proto.SNS_HOME_MESSAGE_LEAVE_REQ();
        rqst.player_id = p_data.player_id;
        rqst.text = p_data.text;
        connection.Send<proto.SNS_HOME_MESSAGE_LEAVE_REQ>(proto.CMD_PLAYER.CMD_SNS_HOME_MESSAGE_LEAVE_REQ, rqst);
    }

    public class SnsHomeMessageLeaveReqData : IData
    {
        public uint player_id;
        public string text;
    }
}
