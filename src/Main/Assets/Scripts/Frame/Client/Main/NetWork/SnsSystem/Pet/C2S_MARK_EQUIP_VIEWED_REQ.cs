/*
 * Sends a mark-viewed request for one pet equipment id, wrapped in the request's id list.
 */
using proto;

public class C2S_MARK_EQUIP_VIEWED_REQ : BaseRqst
{
    #region data

    public class MarkEquipViewedReqData : IData
    {
        public uint equip_id = 0;
    }

    #endregion

    public C2S_MARK_EQUIP_VIEWED_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A null or mismatched payload ends the call without sending.
        MarkEquipViewedReqData Data = data as MarkEquipViewedReqData;
        if (Data == null)
        {
            return;
        }

        MARK_EQUIP_VIEWED_REQ rqst = new MARK_EQUIP_VIEWED_REQ();
        // The request type carries a list, but this class sends exactly one id per call: the list
        // is cleared and only equip_id is added.
        rqst.id_list.Clear();
        rqst.id_list.Add(Data.equip_id);

        connection.Send(proto.CMD_PLAYER.SEND_MARK_EQUIP_VIEWED_REQ, rqst);

	}
     

}
