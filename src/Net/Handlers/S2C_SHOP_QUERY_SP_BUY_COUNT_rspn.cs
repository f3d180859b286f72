/*
 * Reads no body from this reply; it only logs through DebugTool.LogOrange when CheckError reports
 * an error code.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SHOP_QUERY_SP_BUY_COUNT_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                DebugTool.LogOrange("error");
            }
        }
    }
}
