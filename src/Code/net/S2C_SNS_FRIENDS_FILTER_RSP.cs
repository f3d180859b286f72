/*
 * Decodes a friend filter response and forwards its list to the find-friend UI event. An error
 * code is only logged, so no event fires and listeners get nothing.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_FRIENDS_FILTER_RSP : S2C_Handler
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
                SNS_FRIENDS_FILTER_RSP sns_friends_filter_rsp = base.getData<SNS_FRIENDS_FILTER_RSP>();
                // The list is the only event argument.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFindFriend_FindRsp.ToString(), new object[] { sns_friends_filter_rsp.list }));
            }
        }
    }
}
