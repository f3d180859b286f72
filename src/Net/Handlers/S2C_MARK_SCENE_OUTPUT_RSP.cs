/*
 * Runs MsgPool.CheckError on the reply's error code and ignores the result. Nothing is decoded or
 * dispatched.
 */
namespace melbeVo.Net
{
    public class S2C_MARK_SCENE_OUTPUT_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            MsgPool.CheckError(ErrCode);
        }
    }
}
