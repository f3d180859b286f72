/*
 * Routes a reward-fetch reply according to GameProxy.curTaskType. The main mission gets separate
 * diff, award and list events. Any other task type gets a single combined event.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_MISSION_FETCH_REWARDS_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            MISSION_FETCH_REWARDS_RSP rsp = getData<MISSION_FETCH_REWARDS_RSP>();
            // For MainMission the diff is applied first. Then the rewards are sent, and then the
            // refreshed mission list is sent as MainMission_QueryRsp. Returning here keeps the
            // combined event from also firing.
            if (GameProxy.curTaskType == Enum_taskType.MainMission)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
                facade.DispatchEvent(new GameEvent(Event_Enum.MainMission_AwardRsp.ToString(), rsp.res_list));
                facade.DispatchEvent(new GameEvent(Event_Enum.MainMission_QueryRsp.ToString(), rsp.mission_list));
                return;
            }
            //任务界面自己处理 diff_player
            facade.DispatchEvent(new GameEvent(Event_Enum.Mission_Fetch_Rewards_rsp.ToString(), rsp.diff_player, rsp.res_list, rsp.mission_list, rsp.activeness));
        }
    }
}
