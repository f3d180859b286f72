/*
 * Signals a successful chat-room leave with UI_Chat_LeaveRoom_back. The event carries a null
 * payload, because no message body is decoded.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_CHAT_LEAVE_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.UI_Chat_LeaveRoom_back.ToString(), null));
        }
    }
}
