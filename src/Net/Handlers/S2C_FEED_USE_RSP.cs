/*
 * Forwards a successful feed-use reply: first the whole message as DoRaise_UseRaiseRsp, then its
 * player diff. An error code stops the handler before decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FEED_USE_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            FEED_USE_RSP rsp = getData<FEED_USE_RSP>();
            //界面先用旧数据算出增加的值, 再处理 diff_player
            facade.DispatchEvent(new GameEvent(Event_Enum.DoRaise_UseRaiseRsp.ToString(), rsp));
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
        }
    }
}
