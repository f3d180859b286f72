/*
 * Handles the egg lottery reply. On success it applies the player diff, converts res_list with
 * ConvertDataMgr.Res2DropData, and dispatches the result as Egg_GetResList.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_EQUIP_LOTTERY_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                // Any error code, whatever its value, raises Egg_NotEnough with no payload.
                facade.DispatchEvent(new GameEvent(Event_Enum.Egg_NotEnough.ToString(), null));
                return;
            }
            EQUIP_LOTTERY_RSP rsp = getData<EQUIP_LOTTERY_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Egg_GetResList.ToString(), ConvertDataMgr.Res2DropData(rsp.res_list, false)));
        }
    }
}
