/*
 * Decodes ORDER_MISSION_QUERY_ITEM_RSP and forwards the whole message as OrderMission_BackpackRsp.
 * When MsgPool.CheckError flags ErrCode, the handler returns without decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_ORDER_MISSION_QUERY_ITEM_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            ORDER_MISSION_QUERY_ITEM_RSP rsp = getData<ORDER_MISSION_QUERY_ITEM_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.OrderMission_BackpackRsp.ToString(), rsp));
        }
    }
}
