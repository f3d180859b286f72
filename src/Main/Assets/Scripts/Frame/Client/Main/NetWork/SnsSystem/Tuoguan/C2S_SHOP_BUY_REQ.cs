/*
 * Sends a shop purchase for an item id, price index and quantity, and separately queries the SP
 * buy count with no payload.
 */
using System;
using proto;
using melbeVo;

namespace melbeVo
{
    public class C2S_SHOP_BUY_REQ : BaseRqst
    {
        #region data

        public class ShopBuyReqData : IData
        {
            public UInt32 id = 0;
            public int priceIndex = 0;
            public int count = 0;
        }


        #endregion

        public C2S_SHOP_BUY_REQ()
        {

        }

        public override void execute(IData data)
        {
            // The request is created before the payload cast, and there is no null check, so data
            // must be a ShopBuyReqData.
            SHOP_BUY_REQ rqst = new SHOP_BUY_REQ();
            ShopBuyReqData Data = data as ShopBuyReqData;
            rqst.id = Data.id;
            // priceIndex and count are renamed to price_idx and amount on the wire and are copied
            // with no range check, so a count of 0 or a negative count is sent as given.
            rqst.price_idx = Data.priceIndex;
            rqst.amount = Data.count;
            connection.Send(proto.CMD_PLAYER.SEND_SHOP_BUY_REQ, rqst);
        }

    }

    public class C2S_SHOP_QUERY_SP_BUY_COUNT_REQ : BaseRqst
    {
        public C2S_SHOP_QUERY_SP_BUY_COUNT_REQ()
        {

        }

        public override void execute()
        {
            // Logs a fixed message before sending the empty request.
            DebugTool.LogGreen("客户端请求获得购买体力次数");
            SHOP_QUERY_SP_BUY_COUNT_REQ rqst = new SHOP_QUERY_SP_BUY_COUNT_REQ();
            connection.Send(proto.CMD_PLAYER.SEND_SHOP_QUERY_SP_BUY_COUNT_REQ, rqst);
        }
    }
}
