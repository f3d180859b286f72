/*
 * On success, decodes and logs the set score response but dispatches no event, so nothing reaches
 * the facade. An error code is only logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_SHOW_SET_SCORE_RSP : S2C_Handler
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
                SNS_SHOW_SET_SCORE_RSP sns_show_set_score_rsp = base.getData<SNS_SHOW_SET_SCORE_RSP>();
                JerryDebug.LogMsg(sns_show_set_score_rsp);
            }
        }
    }
}
