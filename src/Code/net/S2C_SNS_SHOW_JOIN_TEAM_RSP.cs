/*
 * Handles the join team reply. It branches on ErrCode being nonzero, and the result of the
 * MsgPool.CheckError call is not used. Both paths send Team_AddInRSP with a leading success flag.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_SHOW_JOIN_TEAM_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            // The code is logged on every reply, success included.
            DebugTool.LogGreen("S2C_SNS_SHOW_JOIN_TEAM_RSP:: ErrCode : " + ErrCode);
            MsgPool.CheckError(ErrCode);
            if (ErrCode != 0)
            {
                // On failure the raw ErrCode follows false, so listeners can react to the specific
                // code.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Team_AddInRSP.ToString(), new object[] { false, ErrCode }));
            }
            else
            {
                SNS_SHOW_JOIN_TEAM_RSP sns_show_join_team_rsp = base.getData<SNS_SHOW_JOIN_TEAM_RSP>();
                JerryDebug.LogMsg(sns_show_join_team_rsp);
                // On success the team id, map id and mate list follow true, and the in-team state
                // is then set.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Team_AddInRSP.ToString(), new object[] { true, sns_show_join_team_rsp.team_id, sns_show_join_team_rsp.map_id, sns_show_join_team_rsp.mate_list }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.TeamDance_ChangeInTeamState.ToString(), new object[] { true }));
            }
        }
    }
}
