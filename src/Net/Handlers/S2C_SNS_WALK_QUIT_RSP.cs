/*
 * Ends a walk after the quit reply: a registered WalkPetProxy is told to stop, and
 * WalkPet_WalkStopNotice is raised with a new, empty SNS_WALK_STOP_NOTICE.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SNS_WALK_QUIT_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            WalkPetProxy walkPetProxy = facade.GetProxy(WalkPetCommand.NAME) as WalkPetProxy;
            // The as-cast gives null when the proxy is missing; the stop event below is raised
            // either way.
            if (walkPetProxy != null)
            {
                walkPetProxy.StartOrStopWalkPet(false);
            }
            // 主动结束与服务器停止相同: 回到地图
            facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_WalkStopNotice.ToString(), new SNS_WALK_STOP_NOTICE()));
        }
    }
}
