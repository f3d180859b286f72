/*
 * Runs only the shared error check on the guide-state reply; it decodes no body and raises no
 * event.
 */
namespace melbeVo.Net
{
    public class S2C_SET_GUIDE_STATE_RSP_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            MsgPool.CheckError(ErrCode);
        }
    }
}
