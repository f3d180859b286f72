/*
 * On a successful combined purchase, applies the player diff first. It then dispatches crop_list
 * as UICombine_NewCropData. Error codes flagged by MsgPool.CheckError end the handler early.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_COMBINE_BUY_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            COMBINE_BUY_RSP rsp = getData<COMBINE_BUY_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.UICombine_NewCropData.ToString(), rsp.crop_list));
        }
    }
}
