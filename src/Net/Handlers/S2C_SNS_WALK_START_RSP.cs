/*
 * On a successful walk-start reply, tells the registered WalkPetProxy to start walking; no body is
 * decoded, and nothing happens when that proxy is absent.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SNS_WALK_START_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            WalkPetProxy walkPetProxy = facade.GetProxy(WalkPetCommand.NAME) as WalkPetProxy;
            if (walkPetProxy != null)
            {
                walkPetProxy.StartOrStopWalkPet(true);
            }
        }
    }
}
