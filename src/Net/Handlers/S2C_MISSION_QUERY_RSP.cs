/*
 * Routes a mission query reply by GameProxy.curTaskType. The main mission gets only the list. Any
 * other task type gets the list along with the activeness value and its fetched state.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_MISSION_QUERY_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            MISSION_QUERY_RSP rsp = getData<MISSION_QUERY_RSP>();
            if (GameProxy.curTaskType == Enum_taskType.MainMission)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.MainMission_QueryRsp.ToString(), rsp.mission_list));
                return;
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.Mission_GetQueryList.ToString(), rsp.mission_list, rsp.activeness, rsp.activeness_fetched));
        }
    }
}
