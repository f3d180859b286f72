/*
 * Decodes the team update notice, logs it, and sends Team_ChangeTeamSyncRSP with kicked, mate list
 * and ejected as positional arguments in that order. Errors are only logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_SHOW_TEAM_UPDATE_NOTICE : S2C_Handler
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
                SNS_SHOW_TEAM_UPDATE_NOTICE sns_show_team_update_notice = base.getData<SNS_SHOW_TEAM_UPDATE_NOTICE>();
                JerryDebug.LogMsg(sns_show_team_update_notice);
                // The mate list sits at index 1, between kicked and ejected. Reordering the array
                // would shift what every listener reads.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Team_ChangeTeamSyncRSP.ToString(), new object[] { sns_show_team_update_notice.kicked, sns_show_team_update_notice.mate_list, sns_show_team_update_notice.ejected }));
            }
        }
    }
}
