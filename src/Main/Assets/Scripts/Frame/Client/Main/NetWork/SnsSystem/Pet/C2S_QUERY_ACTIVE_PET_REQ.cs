//查询当前版动的宠物
using proto;

public class C2S_QUERY_ACTIVE_PET_REQ : BaseRqst
{
    public C2S_QUERY_ACTIVE_PET_REQ()
	{

	}

	/// <summary>
	/// Sends an empty QUERY_ACTIVE_PET_REQ, because the request has no fields to fill.
	/// </summary>
	public override void execute()
	{
        QUERY_ACTIVE_PET_REQ rqst = new QUERY_ACTIVE_PET_REQ();
        connection.Send(proto.CMD_PLAYER.SEND_QUERY_ACTIVE_PET_REQ, rqst);
	}
	

}
