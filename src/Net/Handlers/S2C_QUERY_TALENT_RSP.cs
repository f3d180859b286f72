/*
 * After a clean error check, decodes the talent query reply and raises Talent_QueryPackRsp with
 * talent_list and talent_piece as two separate event arguments.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_QUERY_TALENT_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            QUERY_TALENT_RSP rsp = getData<QUERY_TALENT_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_QueryPackRsp.ToString(), rsp.talent_list, rsp.talent_piece));
        }
    }
}
