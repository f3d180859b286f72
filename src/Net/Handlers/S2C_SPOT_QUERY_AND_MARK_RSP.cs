/*
 * Forwards only the marked flag of the spot query reply as StageDialog_DialogMark_Rsp; an error
 * code in the frame stops it before decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SPOT_QUERY_AND_MARK_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SPOT_QUERY_AND_MARK_RSP rsp = getData<SPOT_QUERY_AND_MARK_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.StageDialog_DialogMark_Rsp.ToString(), rsp.marked));
        }
    }
}
