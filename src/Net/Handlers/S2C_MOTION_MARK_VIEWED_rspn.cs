/*
 * Signals a successful motion mark-viewed with Motion_Viewed_Rsp and no payload. When
 * MsgPool.CheckError flags ErrCode, nothing is dispatched.
 */
namespace melbeVo.Net
{
    public class S2C_MOTION_MARK_VIEWED_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.Motion_Viewed_Rsp.ToString()));
        }
    }
}
