/*
 * Logs its own type, then sends an SNS walk event answer request that has no payload.
 */
using proto;

public class C2S_SNS_WALK_EVENT_ANSWER_REQ : BaseRqst
{
    public C2S_SNS_WALK_EVENT_ANSWER_REQ()
	{

	}

	public override void execute()
	{
        // The log line runs on every call, before the request is built.
        DebugTool.LogOrange(GetType());
        SNS_WALK_EVENT_ANSWER_REQ rqst = new SNS_WALK_EVENT_ANSWER_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_SNS_WALK_EVENT_ANSWER_REQ, rqst);
	}

}
