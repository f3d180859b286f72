/*
 * Forwards only the returned item of DROP_CROP_FEED_RSP as OrderMission_GiveUpItemRsp. No player
 * diff is dispatched here, and an error code stops the handler before decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_DROP_CROP_FEED_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            DROP_CROP_FEED_RSP rsp = getData<DROP_CROP_FEED_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.OrderMission_GiveUpItemRsp.ToString(), rsp.item));
        }
    }
}
