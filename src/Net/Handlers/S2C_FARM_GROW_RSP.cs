/*
 * After planting, applies the player diff, then reports the changed land through
 * Farm_ChangeOneLand. The event carries the land, the Plant type and a null fourth argument.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FARM_GROW_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            FARM_GROW_RSP rsp = getData<FARM_GROW_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Farm_ChangeOneLand.ToString(), rsp.land, UI_FarmCtrProxy.FarmCtrType.Plant, null));
        }
    }
}
