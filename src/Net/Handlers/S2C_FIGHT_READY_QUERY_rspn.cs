/*
 * Decodes QUERY_FIGHT_SCHEME_RSP and forwards only pet_list as Fight_Ready_Query_rsp. When
 * MsgPool.CheckError flags ErrCode, nothing is decoded or dispatched.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FIGHT_READY_QUERY_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            QUERY_FIGHT_SCHEME_RSP rsp = getData<QUERY_FIGHT_SCHEME_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Fight_Ready_Query_rsp.ToString(), rsp.pet_list));
        }
    }
}
