/*
 * On a successful pet equip, dispatches three events in order: the player diff, then equip_list
 * with the pet, then the pet alone for the shop.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_EQUIP_PET_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            EQUIP_PET_RSP rsp = getData<EQUIP_PET_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_EquipRsp.ToString(), rsp.equip_list, rsp.pet));
            facade.DispatchEvent(new GameEvent(Event_Enum.Shop_UpdateClothPet.ToString(), rsp.pet));
        }
    }
}
