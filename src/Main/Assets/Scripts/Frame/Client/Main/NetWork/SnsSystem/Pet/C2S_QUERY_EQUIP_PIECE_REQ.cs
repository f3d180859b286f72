/*
 * Sends an equipment piece query request with no payload under SEND_QUERY_EQUIP_PIECE_REQ.
 */
using proto;

public class C2S_QUERY_EQUIP_PIECE_REQ : BaseRqst
{
    public C2S_QUERY_EQUIP_PIECE_REQ()
	{

	}

	public override void execute()
	{
        QUERY_EQUIP_PIECE_REQ rqst = new QUERY_EQUIP_PIECE_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_QUERY_EQUIP_PIECE_REQ, rqst);
	}
}
