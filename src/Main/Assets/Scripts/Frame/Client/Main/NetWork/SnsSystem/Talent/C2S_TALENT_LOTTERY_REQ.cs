/*
 * Sends a talent lottery request that has no fields under SEND_TALENT_LOTTERY_REQ.
 */
using proto;

public class C2S_TALENT_LOTTERY_REQ : BaseRqst
{
    public C2S_TALENT_LOTTERY_REQ()
	{

	}

	public override void execute()
	{
        TALENT_LOTTERY_REQ rqst = new TALENT_LOTTERY_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_TALENT_LOTTERY_REQ, rqst);

	}
}
