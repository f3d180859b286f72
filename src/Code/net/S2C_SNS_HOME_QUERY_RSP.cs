/*
 * Decodes the friend home query response and refreshes the visit screen in three steps: the hei
 * and rob counters, love data with flag true, then home data. Errors are only logged and no event
 * fires.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_HOME_QUERY_RSP : S2C_Handler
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
                SNS_HOME_QUERY_RSP sns_home_query_rsp = base.getData<SNS_HOME_QUERY_RSP>();
                // The counters go as two positional arguments, hei_counter first and rob_counter
                // second.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshCounter.ToString(), new object[] { sns_home_query_rsp.hei_counter, sns_home_query_rsp.rob_counter }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshLoveData.ToString(), new object[] { sns_home_query_rsp.love, true }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshHomeData.ToString(), new object[] { sns_home_query_rsp.home }));
            }
        }
    }
}
