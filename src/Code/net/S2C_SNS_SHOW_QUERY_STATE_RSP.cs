/*
 * Decodes the show state query and logs it. It then reports three positional arguments: the
 * started value, the show id, and the mate list. An error code is only logged and dispatches
 * nothing.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_SHOW_QUERY_STATE_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                DebugTool.LogOrange("error");
            }
            else
            {
                SNS_SHOW_QUERY_STATE_RSP sns_show_query_state_rsp = base.getData<SNS_SHOW_QUERY_STATE_RSP>();
                JerryDebug.LogMsg(sns_show_query_state_rsp);
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Team_ShowQueryStartRSP.ToString(), new object[] { sns_show_query_state_rsp.started, sns_show_query_state_rsp.show_id, sns_show_query_state_rsp.mate_list }));
            }
        }
    }
}
