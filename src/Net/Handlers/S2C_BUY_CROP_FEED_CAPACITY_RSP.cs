/*
 * After a successful capacity purchase, forwards the player diff and then the new capacity value.
 * An error code flagged by MsgPool.CheckError stops the handler before decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_BUY_CROP_FEED_CAPACITY_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            BUY_CROP_FEED_CAPACITY_RSP rsp = getData<BUY_CROP_FEED_CAPACITY_RSP>();
            // The diff event is dispatched before the capacity event.
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.OrderMission_BuyCapacityRsp.ToString(), rsp.capacity));
        }
    }
}
