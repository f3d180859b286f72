/*
 * Raises Title_QueryRsp with the id and res_list of the decoded title query reply, as two separate
 * arguments, once the error check passes.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_TITLE_QUERY_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            TITLE_QUERY_RSP rsp = getData<TITLE_QUERY_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Title_QueryRsp.ToString(), rsp.id, rsp.res_list));
        }
    }
}
