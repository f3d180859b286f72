using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    /// <summary>
    /// Decodes the response to a mo action on a friend's home and dispatches four events in order:
    /// a bare DoMoMo notice, love data with flag false, home data, and the friend record. An error
    /// code is only logged.
    /// </summary>
    public class S2C_SNS_HOME_MO_RSP : S2C_Handler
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
                SNS_HOME_MO_RSP sns_home_mo_rsp = base.getData<SNS_HOME_MO_RSP>();
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriendSub_DoMoMo.ToString(), null));
                // This sends false, where the hei, home query, treasury help and rob handlers send
                // true in the same slot.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshLoveData.ToString(), new object[] { sns_home_mo_rsp.love, false }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshHomeData.ToString(), new object[] { sns_home_mo_rsp.home }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshFriendInfo.ToString(), new object[] { sns_home_mo_rsp.friend }));
            }
        }
    }
}
