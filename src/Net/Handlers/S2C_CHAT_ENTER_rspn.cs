/*
 * Decodes SNS_ENTER_ROOM_RSP and forwards the whole reply as UI_Chat_EnterRoom_back. When
 * MsgPool.CheckError flags ErrCode, nothing is dispatched.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_CHAT_ENTER_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SNS_ENTER_ROOM_RSP rsp = getData<SNS_ENTER_ROOM_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.UI_Chat_EnterRoom_back.ToString(), rsp));
        }
    }
}
