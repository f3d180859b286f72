/*
 * Sends a shop query request with no payload to the server under SEND_SHOP_QUERY_REQ.
 */
using proto;

namespace melbeVo
{
    public class C2S_SHOP_QUERY_REQ : BaseRqst
    {
        public C2S_SHOP_QUERY_REQ()
        {

        }

        public override void execute()
        {
            SHOP_QUERY_REQ rqst = new SHOP_QUERY_REQ();
            connection.Send(proto.CMD_PLAYER.SEND_SHOP_QUERY_REQ, rqst);
        }

    }
}
