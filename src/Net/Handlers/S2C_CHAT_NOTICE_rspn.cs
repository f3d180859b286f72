/*
 * Decodes a pushed SNS_CHAT_NOTICE and forwards it as UI_Chat_Notice_back. When MsgPool.CheckError
 * flags ErrCode, the handler returns without decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_CHAT_NOTICE_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SNS_CHAT_NOTICE notice = getData<SNS_CHAT_NOTICE>();
            facade.DispatchEvent(new GameEvent(Event_Enum.UI_Chat_Notice_back.ToString(), notice));
        }
    }
}
