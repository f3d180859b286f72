/*
 * Decodes FARM_QUERY_RSP and passes only its list on as Farm_QueryRsp. When MsgPool.CheckError
 * flags ErrCode, nothing is decoded.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FARM_QUERY_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            FARM_QUERY_RSP rsp = getData<FARM_QUERY_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Farm_QueryRsp.ToString(), rsp.list));
        }
    }
}
