/*
 * Places a talent into a numbered slot of a pet by sending the pet id, slot index and talent id.
 */
using proto;

public class C2S_PLACE_TALENT_REQ : BaseRqst
{
    #region data

    public class PlaceTalentReqData : IData
    {
        public uint pet_id = 0;
        public int idx = 0;
        public uint talent_id = 0;
    }

    #endregion

    public C2S_PLACE_TALENT_REQ()
	{
	}

	public override void execute(IData data)
	{
        // The request is sent only when the argument is a PlaceTalentReqData; otherwise the method
        // returns.
        PlaceTalentReqData Data = data as PlaceTalentReqData;
        if (Data == null)
        {
            return;
        }
        PLACE_TALENT_REQ rqst = new PLACE_TALENT_REQ();
        rqst.pet_id = Data.pet_id;
        // idx is an int while the ids are uint; it is copied unchanged into slot_idx with no range
        // check, so a negative index is sent as given.
        rqst.slot_idx = Data.idx;
        rqst.talent_id = Data.talent_id;
        connection.Send(proto.CMD_PLAYER.SEND_PLACE_TALENT_REQ, rqst);

        

	}
}
