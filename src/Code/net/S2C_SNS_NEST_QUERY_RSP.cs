/*
 * Decodes a friend's nest query response, logs it, and hands the whole decoded message, not one
 * field of it, to Room_QueryRspFriend as the only argument. An error code is only logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_NEST_QUERY_RSP : S2C_Handler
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
                SNS_NEST_QUERY_RSP sns_nest_query_rsp = base.getData<SNS_NEST_QUERY_RSP>();
                JerryDebug.LogMsg(sns_nest_query_rsp);
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Room_QueryRspFriend.ToString(), new object[] { sns_nest_query_rsp }));
            }
        }
    }
}
