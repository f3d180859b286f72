/*
 * Decodes the response to leaving a home message and sends the returned list on
 * UI_MessageChat_GET_back. The message query response uses the same event, so one listener handles
 * both. Errors are only logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_HOME_MESSAGE_LEAVE_RSP : S2C_Handler
    {
        public override void execute(int buffer, ushort ErrCode, byte[] payloads)
        {
            base.execute(buffer, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                DebugTool.LogOrange("error");
            }
            else
            {
                SNS_HOME_MESSAGE_LEAVE_RSP sns_home_message_leave_rsp = base.getData<SNS_HOME_MESSAGE_LEAVE_RSP>();
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UI_MessageChat_GET_back.ToString(), new object[] { sns_home_message_leave_rsp.list }));
            }
        }
    }
}
