/*
 * Copies a pet id, an equip id and a take_off flag from the payload into an EQUIP_PET_REQ and
 * sends it.
 */
using proto;

public class C2S_EQUIP_PET_REQ : BaseRqst
{
    #region data

    public class EquipPetReqData : IData
    {
        public uint pet_id = 0;
        public uint equip_id = 0;
        /// <summary>
        /// take_off defaults to false, so a payload built without setting it is sent with take_off
        /// false.
        /// </summary>
        public bool take_off = false;
    }

    #endregion

    public C2S_EQUIP_PET_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A null or mismatched payload returns silently without sending.
        EquipPetReqData Data = data as EquipPetReqData;
        if (Data == null)
        {
            return;
        }
        EQUIP_PET_REQ rqst = new EQUIP_PET_REQ();
        rqst.pet_id = Data.pet_id;
        rqst.equip_id = Data.equip_id;
        rqst.take_off = Data.take_off;
        connection.Send(proto.CMD_PLAYER.SEND_EQUIP_PET_REQ, rqst);

	}
}
