/*
 * Decodes the show finish notice, logs it, and sends the team result event with four positional
 * arguments: entry list, end, fail and show id. Errors are only logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_SHOW_FINISH_NOTICE : S2C_Handler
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
                SNS_SHOW_FINISH_NOTICE sns_show_finish_notice = base.getData<SNS_SHOW_FINISH_NOTICE>();
                JerryDebug.LogMsg(sns_show_finish_notice);
                // Listeners must read the arguments in this order. No in-team state change is sent
                // here.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Team_ResultRSP.ToString(), new object[] { sns_show_finish_notice.entry_list, sns_show_finish_notice.end, sns_show_finish_notice.fail, sns_show_finish_notice.show_id }));
            }
        }
    }
}
