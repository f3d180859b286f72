//家具查询
using proto;
 
public class C2S_FURNITURE_QUERY_REQ : BaseRqst
{

	public C2S_FURNITURE_QUERY_REQ()
	{


	}

	/// <summary>
	/// Takes no payload and sends an empty FURNITURE_QUERY_REQ under its matching command code.
	/// </summary>
	public override void execute()
	{

        FURNITURE_QUERY_REQ rqst = new FURNITURE_QUERY_REQ();

        connection.Send(proto.CMD_PLAYER.SEND_FURNITURE_QUERY_REQ, rqst);

	}


   
}
