/*
 * After an equipment slot upgrade, dispatches diff_player first and then
 * UpradeCloth_UpgradeEquipSlotRsp with the pet and equip_piece as two arguments.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_UPGRADE_EQUIP_SLOT_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            UPGRADE_EQUIP_SLOT_RSP rsp = getData<UPGRADE_EQUIP_SLOT_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.UpradeCloth_UpgradeEquipSlotRsp.ToString(), rsp.pet, rsp.equip_piece));
        }
    }
}
