/*
 * Decodes the unfollow response. On success it refreshes the friend list with the returned list,
 * then tells the friend info UI the unfollow succeeded with true. On error it logs and sends
 * false, so the UI hears back either way.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_FRIENDS_UNFOLLOW_RSP : S2C_Handler
    {
        public override void execute(int buffer, ushort ErrCode, byte[] payloads)
        {
            base.execute(buffer, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                DebugTool.LogOrange("error");
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriendInfo_UnfollowBack.ToString(), new object[] { false }));
            }
            else
            {
                SNS_FRIENDS_UNFOLLOW_RSP sns_friends_unfollow_rsp = base.getData<SNS_FRIENDS_UNFOLLOW_RSP>();
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriend_FriendListRsp.ToString(), new object[] { sns_friends_unfollow_rsp.list }));
                // The list refresh is dispatched before the success flag.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriendInfo_UnfollowBack.ToString(), new object[] { true }));
            }
        }
    }
}
