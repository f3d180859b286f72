//家具卸装
using System;
using proto;

public class C2S_FURNITURE_TAKE_OFF_REQ : BaseRqst
{
    #region data

    /// <summary>
    /// uniq_id is a 64-bit unsigned value, wider than the 32-bit id used by C2S_COMBINE_REQ, and is
    /// copied without conversion.
    /// </summary>
    public class FunitureTakeOffReqData : IData
    {
        public UInt64 uniq_id = 0;
    }
    #endregion

    public C2S_FURNITURE_TAKE_OFF_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A null or mismatched argument is dropped here without an error, and nothing goes to the
        // server.
        FunitureTakeOffReqData Data = data as FunitureTakeOffReqData;
        if(Data == null)
        {
            return;
        }

        FURNITURE_TAKE_OFF_REQ rqst = new FURNITURE_TAKE_OFF_REQ();
        rqst.uniq_id = Data.uniq_id;
        connection.Send(proto.CMD_PLAYER.SEND_FURNITURE_TAKE_OFF_REQ, rqst);

	}
	
}
