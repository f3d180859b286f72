/*
 * Forwards a walk-event begin notice, decoded whole, to listeners of WalkPet_WalkEventBeginNotice;
 * an error code in the frame suppresses both the decoding and the event.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SNS_WALK_EVENT_BEGIN_NOTICE : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SNS_WALK_EVENT_BEGIN_NOTICE notice = getData<SNS_WALK_EVENT_BEGIN_NOTICE>();
            facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_WalkEventBeginNotice.ToString(), notice));
        }
    }
}
