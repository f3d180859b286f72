//组合家具
using System;
using proto;

public class C2S_COMBINE_REQ : BaseRqst
{
    #region data
    public class CombineReqData : IData
    {
        public UInt32 id = 0;
    }
    #endregion
    public C2S_COMBINE_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A null argument or a payload of another type ends the call silently, with no request
        // sent.
        CombineReqData Data = data as CombineReqData;
        if (Data == null)
        {
            return;
        }

        COMBINE_REQ rqst = new COMBINE_REQ();
        // The id is passed through unchanged, so a payload whose id was never set sends 0.
        rqst.id = Data.id;
        connection.Send(proto.CMD_PLAYER.SEND_COMBINE_REQ, rqst);
	}
}
