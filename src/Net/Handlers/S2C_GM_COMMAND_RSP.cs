/*
 * On a successful GM command, forwards only the reply's player diff as Game_ProcessDiffPlayer.
 * When MsgPool.CheckError flags ErrCode, nothing is decoded.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_GM_COMMAND_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            GM_COMMAND_RSP rsp = getData<GM_COMMAND_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
        }
    }
}
