/*
 * Sends an SNS walk quit request with no payload to the server.
 */
using proto;

public class C2S_SNS_WALK_QUIT_REQ : BaseRqst
{
    public C2S_SNS_WALK_QUIT_REQ()
	{
	}

	public override void execute()
	{
        SNS_WALK_QUIT_REQ rqst = new SNS_WALK_QUIT_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_SNS_WALK_QUIT_REQ, rqst);
	}
}
