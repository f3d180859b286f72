/*
 * For an easy stage pass, dispatches the player diff and then reward_list as Stage_EasyPassRsp.
 * When MsgPool.CheckError flags ErrCode, nothing is decoded and no event is sent.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_EASY_PASS_STAGE_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            EASY_PASS_STAGE_RSP rsp = getData<EASY_PASS_STAGE_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Stage_EasyPassRsp.ToString(), rsp.reward_list));
        }
    }
}
