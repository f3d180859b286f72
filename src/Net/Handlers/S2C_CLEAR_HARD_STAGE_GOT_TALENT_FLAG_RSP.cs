/*
 * After the hard-stage talent flag is cleared, the only thing this handler forwards is
 * diff_player, as Game_ProcessDiffPlayer. Error codes stop the handler before decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_CLEAR_HARD_STAGE_GOT_TALENT_FLAG_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            CLEAR_HARD_STAGE_GOT_TALENT_FLAG_RSP rsp = getData<CLEAR_HARD_STAGE_GOT_TALENT_FLAG_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
        }
    }
}
