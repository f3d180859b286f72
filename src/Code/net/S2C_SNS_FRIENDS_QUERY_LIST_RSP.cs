/*
 * Decodes the friend list response and sends its list to the friend list UI. The same list also
 * goes to the team invite event, but only while that command is registered. Errors are only
 * logged.
 */
using melbeVo;
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_FRIENDS_QUERY_LIST_RSP : S2C_Handler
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
                SNS_FRIENDS_QUERY_LIST_RSP sns_friends_query_list_rsp = base.getData<SNS_FRIENDS_QUERY_LIST_RSP>();
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriend_FriendListRsp.ToString(), new object[] { sns_friends_query_list_rsp.list }));
                // The check runs on the singleton Facade.instance, not on this.facade. Without it,
                // the invite event would go out even when no UI_TeamInvite command is registered.
                if (melbeVo.Facade.instance.HasCmd(CMD_Enum.UI_TeamInvite.ToString()))
                {
                    this.facade.DispatchEvent(new GameEvent(Event_Enum.TeamInvite_GetFriendRsp.ToString(), new object[] { sns_friends_query_list_rsp.list }));
                }
            }
        }
    }
}
