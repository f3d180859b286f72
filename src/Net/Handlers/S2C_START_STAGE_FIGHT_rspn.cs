/*
 * Starts a stage fight from the server reply: diff_player is dispatched as Game_ProcessDiffPlayer
 * first, then the whole reply goes out as Stage_Fight_Rsp.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_START_STAGE_FIGHT_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            START_STAGE_FIGHT_RSP rsp = getData<START_STAGE_FIGHT_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Stage_Fight_Rsp.ToString(), rsp));
        }
    }
}
