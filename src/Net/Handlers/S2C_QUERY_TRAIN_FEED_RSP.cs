/*
 * Decodes the training-feed query reply and raises Potion_QueryRsp with just its item_list; a
 * failed error check raises no event at all.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_QUERY_TRAIN_FEED_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            QUERY_TRAIN_FEED_RSP rsp = getData<QUERY_TRAIN_FEED_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Potion_QueryRsp.ToString(), rsp.item_list));
        }
    }
}
