/*
 * On success, decodes the challenge count reply and sends the used count and the maximum as two
 * positional arguments, count first. On an error code nothing happens here at all, not even the
 * usual error log.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_SHOW_QUERY_COUNT_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (!MsgPool.CheckError(ErrCode))
            {
                SNS_SHOW_QUERY_COUNT_RSP sns_show_query_count_rsp = base.getData<SNS_SHOW_QUERY_COUNT_RSP>();
                JerryDebug.LogMsg(sns_show_query_count_rsp);
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Team_GetChallengeCountRsp.ToString(), new object[] { sns_show_query_count_rsp.count, sns_show_query_count_rsp.max_count }));
            }
        }
    }
}
