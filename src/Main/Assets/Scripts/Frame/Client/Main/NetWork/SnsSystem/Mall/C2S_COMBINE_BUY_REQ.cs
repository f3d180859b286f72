//组合合成家具
using System.Collections.Generic;
using proto;

public class C2S_COMBINE_BUY_REQ : BaseRqst
{
    #region data

    /// <summary>
    /// Caller-filled payload of entries to buy; an empty list is not rejected and still produces a
    /// request with no entries.
    /// </summary>
    public class CombineBuyReqData : IData
    {
        public List<COMBINE_BUY_REQ.ENTRY> list = new List<COMBINE_BUY_REQ.ENTRY>();
    }
    #endregion
    public C2S_COMBINE_BUY_REQ()
	{
	}

	public override void execute(IData data)
	{
        CombineBuyReqData Data = data as CombineBuyReqData;
        if (Data == null)
        {
            return;
        }
        COMBINE_BUY_REQ rqst = new COMBINE_BUY_REQ();
        // The entries are copied into the request's own list rather than the caller's list object
        // being attached, so later changes to Data.list do not alter rqst.list.
        rqst.list.Clear();
        rqst.list.AddRange(Data.list);
        connection.Send(proto.CMD_PLAYER.SEND_COMBINE_BUY_REQ, rqst);
	}
	
}
