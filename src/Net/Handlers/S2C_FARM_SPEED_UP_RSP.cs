/*
 * After a speed-up, applies the player diff and raises the same Farm_ChangeOneLand event as
 * planting. It is tagged SpeedUp instead of Plant, so listeners can tell the two apart.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FARM_SPEED_UP_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            FARM_SPEED_UP_RSP rsp = getData<FARM_SPEED_UP_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Farm_ChangeOneLand.ToString(), rsp.land, UI_FarmCtrProxy.FarmCtrType.SpeedUp, null));
        }
    }
}
