/*
 * Handles the end of a dance: after the error check it dispatches diff_player, then raises
 * TrainDance_TrainRewardRSP with the res_list entries.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SNS_DANCE_FINISH_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SNS_DANCE_FINISH_RSP rsp = getData<SNS_DANCE_FINISH_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.TrainDance_TrainRewardRSP.ToString(), rsp.res_list));
        }
    }
}
