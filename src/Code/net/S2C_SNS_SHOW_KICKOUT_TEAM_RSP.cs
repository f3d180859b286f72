/*
 * Decodes the kickout response, logs it, and sends Team_OneLeaveTeamRSP with false followed by the
 * mate list. The leave-team response sends true on the same event with no list, so the flag tells
 * listeners which case applies.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_SHOW_KICKOUT_TEAM_RSP : S2C_Handler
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
                SNS_SHOW_KICKOUT_TEAM_RSP sns_show_kickout_team_rsp = base.getData<SNS_SHOW_KICKOUT_TEAM_RSP>();
                JerryDebug.LogMsg(sns_show_kickout_team_rsp);
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Team_OneLeaveTeamRSP.ToString(), new object[] { false, sns_show_kickout_team_rsp.mate_list }));
            }
        }
    }
}
