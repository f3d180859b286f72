/*
 * Sends a query for the player's pets, with no payload, to the server.
 */
using proto;

public class C2S_QUERY_PETS_REQ : BaseRqst
{
    public C2S_QUERY_PETS_REQ()
	{

	}

	public override void execute()
	{
        QUERY_PETS_REQ rqst = new QUERY_PETS_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_QUERY_PETS_REQ, rqst);
	}
}
