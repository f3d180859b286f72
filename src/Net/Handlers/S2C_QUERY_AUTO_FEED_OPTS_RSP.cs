/*
 * Turns the auto-feed options reply into an AutoFeed_QueryRsp event that carries the whole decoded
 * message; an error code stops it before any decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_QUERY_AUTO_FEED_OPTS_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            QUERY_AUTO_FEED_OPTS_RSP rsp = getData<QUERY_AUTO_FEED_OPTS_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.AutoFeed_QueryRsp.ToString(), rsp));
        }
    }
}
