/*
 * Decodes the response to a hei action on a friend's home and fans it out as four events: love
 * data with flag true, home data, the resource list for the hit UI, and the player diff. Errors
 * are only logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_HOME_HEI_RSP : S2C_Handler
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
                SNS_HOME_HEI_RSP sns_home_hei_rsp = base.getData<SNS_HOME_HEI_RSP>();
                // The trailing true sets this apart from S2C_SNS_HOME_MO_RSP, which sends false in
                // the same slot.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshLoveData.ToString(), new object[] { sns_home_hei_rsp.love, true }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshHomeData.ToString(), new object[] { sns_home_hei_rsp.home }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriendHit_HitRsp.ToString(), new object[] { sns_home_hei_rsp.res_list }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), new object[] { sns_home_hei_rsp.diff_player }));
            }
        }
    }
}
