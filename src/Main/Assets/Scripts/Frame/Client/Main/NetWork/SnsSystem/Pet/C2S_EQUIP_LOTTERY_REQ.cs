/*
 * Sends an equip lottery request with no payload under SEND_EQUIP_LOTTERY_REQ.
 */
using proto;

public class C2S_EQUIP_LOTTERY_REQ : BaseRqst
{
    public C2S_EQUIP_LOTTERY_REQ()
	{

	}

	public override void execute()
	{
        EQUIP_LOTTERY_REQ rqst = new EQUIP_LOTTERY_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_EQUIP_LOTTERY_REQ, rqst);
	}
}
