/*
 * Decodes the follow response and reports the outcome to the friend info UI with a leading success
 * flag. On success the returned list also refreshes the friend list, while on error listeners get
 * false alone.
 */
using melbeVo;
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_FRIENDS_FOLLOW_RSP : S2C_Handler
    {
        public override void execute(int buffer, ushort ErrCode, byte[] payloads)
        {
            base.execute(buffer, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                // Among error codes, only 0xe211 also shows a simple message box, with text looked
                // up by ID. Other errors just send the false flag.
                if (ErrCode == 0xe211)
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1255", string.Empty), null);
                }
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriendInfo_FollowBack.ToString(), new object[] { false }));
            }
            else
            {
                SNS_FRIENDS_FOLLOW_RSP sns_friends_follow_rsp = base.getData<SNS_FRIENDS_FOLLOW_RSP>();
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriendInfo_FollowBack.ToString(), new object[] { true, sns_friends_follow_rsp.list }));
                // Both events carry the same list object.
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIFriend_FriendListRsp.ToString(), new object[] { sns_friends_follow_rsp.list }));
            }
        }
    }
}
