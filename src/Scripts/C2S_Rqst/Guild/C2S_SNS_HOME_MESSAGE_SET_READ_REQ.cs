/*
 * Sends a SNS_HOME_MESSAGE_SET_READ_REQ through the parameterless execute. No message id is passed
 * and nothing on the message is set.
 */
using UnityEngine;

public class C2S_SNS_HOME_MESSAGE_SET_READ_REQ : BaseRqst
{
    public C2S_SNS_HOME_MESSAGE_SET_READ_REQ()
    {
    }

    public override void execute()
    {
        proto.SNS_HOME_MESSAGE_SET_READ_REQ rqst = new proto.SNS_HOME_MESSAGE_SET_READ_REQ();
        connection.Send<proto.SNS_HOME_MESSAGE_SET_READ_REQ>(proto.CMD_PLAYER.CMD_SNS_HOME_MESSAGE_SET_READ_REQ, rqst);
    }
}
