//组合查询家具信息
using proto;

public class C2S_COMBINE_QUERY_REQ : BaseRqst
{
    #region data
    /// <summary>
    /// Payload carrying the single COMBINE_TYPE value that selects what to query.
    /// </summary>
    public class CombineQueryReqData:IData
    {
        public COMBINE_TYPE type;
    }
    #endregion
    public C2S_COMBINE_QUERY_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A null or wrongly typed argument casts to null, and the method returns without sending
        // anything.
        CombineQueryReqData Data = data as CombineQueryReqData;
        if (Data == null)
        {
            return;
        }
        COMBINE_QUERY_REQ rqst = new COMBINE_QUERY_REQ();
        rqst.type = Data.type;
        connection.Send(proto.CMD_PLAYER.SEND_COMBINE_QUERY_REQ, rqst);
	}
}
