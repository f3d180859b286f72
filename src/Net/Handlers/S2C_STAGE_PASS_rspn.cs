/*
 * Forwards a stage-pass reply as Stage_Pass_Rsp with diff_player, reward_list and
 * first_reward_list as three arguments; unlike most handlers, it raises no Game_ProcessDiffPlayer.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_STAGE_PASS_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            PASS_STAGE_RSP rsp = getData<PASS_STAGE_RSP>();
            //战斗场景自己处理 diff_player
            facade.DispatchEvent(new GameEvent(Event_Enum.Stage_Pass_Rsp.ToString(), rsp.diff_player, rsp.reward_list, rsp.first_reward_list));
        }
    }
}
