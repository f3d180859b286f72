/*
 * Sends a break-talent request for one talent id taken from the caller's payload.
 */
using proto;

public class C2S_BREAK_TALENT_REQ : BaseRqst
{
    #region data

    public class BreakTalentReqData : IData
    {
        public uint id = 0;
    }

    #endregion

    public C2S_BREAK_TALENT_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A payload of another type is ignored without an error.
        BreakTalentReqData Data = data as BreakTalentReqData;
        if (Data == null)
        {
            return;
        }
        BREAK_TALENT_REQ rqst = new BREAK_TALENT_REQ();
        // The payload's id field maps onto the request's talent_id field.
        rqst.talent_id = Data.id;
        connection.Send(proto.CMD_PLAYER.SEND_BREAK_TALENT_REQ, rqst);

	}
	
}
