/*
 * Builds a set-mail-read request from a caller-supplied 64-bit mail id and sends it through the
 * base class connection.
 */
using System;
using proto;

public class C2S_SET_MAIL_READ_REQ : BaseRqst
{
    #region data

    public class SetMailReadReqData : IData
    {
        public Int64 id = 0;
    }
    #endregion

    public C2S_SET_MAIL_READ_REQ()
	{

	}

	public override void execute(IData data)
	{
        // If the argument is null or not a SetMailReadReqData, the cast yields null and nothing is
        // sent.
        SetMailReadReqData Data = data as SetMailReadReqData;
        if (Data == null)
        {
            return;
        }
        SET_MAIL_READ_REQ rqst = new SET_MAIL_READ_REQ();
        rqst.id = Data.id;
        connection.Send(proto.CMD_PLAYER.SEND_SET_MAIL_READ_REQ, rqst);
	}
}
