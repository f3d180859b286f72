/*
 * Sends an SNS dance start request that has no fields to fill.
 */
using proto;

public class C2S_SNS_DANCE_START_REQ : BaseRqst
{
    public C2S_SNS_DANCE_START_REQ()
	{
	}

	public override void execute()
	{

        SNS_DANCE_START_REQ rqst = new SNS_DANCE_START_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_SNS_DANCE_START_REQ, rqst);
	}

}
