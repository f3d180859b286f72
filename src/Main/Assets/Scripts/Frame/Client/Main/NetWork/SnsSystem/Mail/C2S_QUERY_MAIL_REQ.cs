/*
 * Sends a mail query request with no payload to the server under the SEND_QUERY_MAIL_REQ command.
 */
using proto;

public class C2S_QUERY_MAIL_REQ :BaseRqst
{
    public C2S_QUERY_MAIL_REQ()
	{

	}

	public override void execute()
	{
        QUERY_MAIL_REQ rqst = new QUERY_MAIL_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_QUERY_MAIL_REQ, rqst);
	}
}
