/*
 * Passes reward_list and diff_player together in a single SceneInteraction_SpPickRsp event. No
 * separate Game_ProcessDiffPlayer event is raised, so the diff is left to that event's listeners.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_GET_SP_OUTPUT_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            GET_SP_OUTPUT_RSP rsp = getData<GET_SP_OUTPUT_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.SceneInteraction_SpPickRsp.ToString(), rsp.reward_list, rsp.diff_player));
        }
    }
}
