/*
 * Decodes the show start notice, logs it, and sends the show id and mate list, in that order, on
 * Team_TotalStartDanceNoticeRSP. The start response handler dispatches nothing, so among these
 * handlers this is the only one that raises a start event. Errors are only logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_SHOW_START_NOTICE : S2C_Handler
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
                SNS_SHOW_START_NOTICE sns_show_start_notice = base.getData<SNS_SHOW_START_NOTICE>();
                JerryDebug.LogMsg(sns_show_start_notice);
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Team_TotalStartDanceNoticeRSP.ToString(), new object[] { sns_show_start_notice.show_id, sns_show_start_notice.mate_list }));
            }
        }
    }
}
