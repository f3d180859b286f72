/*
 * Decodes FURNITURE_PUT_ON_RSP and forwards the whole message as Room_PutOnRsp. When
 * MsgPool.CheckError flags ErrCode, nothing is decoded.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FURNITURE_PUT_ON_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            FURNITURE_PUT_ON_RSP rsp = getData<FURNITURE_PUT_ON_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_PutOnRsp.ToString(), rsp));
        }
    }
}
