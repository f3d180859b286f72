//家具应用
using System.Collections.Generic;
using proto;
using melbeVo;

public class C2S_FURNITURE_PUT_ON_REQ : BaseRqst
{
    #region data

    /// <summary>
    /// Payload of entries to apply; the list starts empty, and the caller fills it before calling
    /// execute.
    /// </summary>
    public class FurniturePutOnReqData : IData
    {
        public List<FURNITURE_PUT_ON_REQ.ENTRY> list = new List<FURNITURE_PUT_ON_REQ.ENTRY>();
    }
#endregion

    public C2S_FURNITURE_PUT_ON_REQ()
	{


	}

	public override void execute(IData data)
	{
        // Any argument that is not a FurniturePutOnReqData makes the cast return null, and the
        // method returns without sending.
        FurniturePutOnReqData Data = data as FurniturePutOnReqData;
        if (Data == null)
        {
            return;
        }

        FURNITURE_PUT_ON_REQ rqst = new FURNITURE_PUT_ON_REQ();
        // The caller's entries are copied into the request's list, so the request does not hold
        // the caller's List instance.
        rqst.list.Clear();
        rqst.list.AddRange(Data.list);
        connection.Send(proto.CMD_PLAYER.SEND_FURNITURE_PUT_ON_REQ, rqst);

	}
    
}
