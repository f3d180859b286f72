/*
 * Raises WalkPet_WalkEventEndNotice with a null argument; the frame body is never decoded, so
 * anything in it is ignored.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SNS_WALK_EVENT_END_NOTICE : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_WalkEventEndNotice.ToString(), null));
        }
    }
}
