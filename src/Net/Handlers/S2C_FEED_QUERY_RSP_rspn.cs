using proto;

namespace melbeVo.Net
{
    public class S2C_FEED_QUERY_RSP_rspn : S2C_Handler
    {
        /// <summary>
        /// Listeners read the reply from this static field, because the event carries no payload.
        /// After an error it keeps the previous reply.
        /// </summary>
        public static FEED_QUERY_RSP rsp = null;

        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<FEED_QUERY_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Raise_QueryRsp.ToString()));
        }
    }
}
