/*
 * Decodes MISSION_FETCH_ACTIVENESS_RSP and dispatches the whole message as
 * DailyTask_GetActiveReward. When MsgPool.CheckError flags ErrCode, the handler returns first.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_MISSION_FETCH_ACTIVENESS_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            MISSION_FETCH_ACTIVENESS_RSP rsp = getData<MISSION_FETCH_ACTIVENESS_RSP>();
            //每日任务界面自己处理 diff_player
            facade.DispatchEvent(new GameEvent(Event_Enum.DailyTask_GetActiveReward.ToString(), rsp));
        }
    }
}
