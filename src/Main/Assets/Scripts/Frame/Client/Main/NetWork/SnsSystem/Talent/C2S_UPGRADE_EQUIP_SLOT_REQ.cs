/*
 * Sends an upgrade request for one equipment slot of a pet, identified by the pet id and an
 * EQUIP_POS.
 */
using System;
using proto;

public class C2S_UPGRADE_EQUIP_SLOT_REQ : BaseRqst
{
    #region data

    public class UpgradeEquipSlotReqData : IData
    {
        public UInt32 pet_id = 0;
        /// <summary>
        /// pos has no initializer, so it defaults to the EQUIP_POS value whose underlying number is
        /// zero if the caller never sets it.
        /// </summary>
        public EQUIP_POS pos;
    }

    #endregion

    public C2S_UPGRADE_EQUIP_SLOT_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A null or mismatched argument returns silently.
        UpgradeEquipSlotReqData Data = data as UpgradeEquipSlotReqData;
        if (Data == null)
        {
            return;
        }
        UPGRADE_EQUIP_SLOT_REQ rqst = new UPGRADE_EQUIP_SLOT_REQ();
        rqst.pet_id = Data.pet_id;
        rqst.pos = Data.pos;
        connection.Send(proto.CMD_PLAYER.SEND_UPGRADE_EQUIP_SLOT_REQ, rqst);
	}
}
