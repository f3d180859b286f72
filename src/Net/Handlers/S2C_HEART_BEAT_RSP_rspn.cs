/*
 * Handles each heartbeat reply. It dispatches the server time, stores the red-dot data on the
 * player, and raises SceneInteraction_Notice with the scene output list.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_HEART_BEAT_RSP_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            HEARTBEAT_RSP rsp = getData<HEARTBEAT_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ReceiveServerTime.ToString(), rsp.time));
            GameProxy.m_PlayerInfo.SetRedDot(rsp.red_dot);
            // The notice is skipped when the list is empty, so its listeners only run when there
            // is output.
            if (rsp.scene_output_list.Count > 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.SceneInteraction_Notice.ToString(), rsp.scene_output_list));
            }
        }
    }
}
