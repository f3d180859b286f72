/*
 * Decodes the home log response and passes its list to the work note UI as the only argument. It
 * dispatches through the global Facade.instance rather than this.facade. An error code is only
 * logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_HOME_LOG_RSP : S2C_Handler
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
                SNS_HOME_LOG_RSP sns_home_log_rsp = base.getData<SNS_HOME_LOG_RSP>();
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.UIWorkNote_QueryRsp.ToString(), new object[] { sns_home_log_rsp.list }));
            }
        }
    }
}
