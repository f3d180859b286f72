/*
 * Holds the friend list for the other-friends view. OnCreate and OnDispose pair the listener for
 * the list response. QueryFriends asks for all friends, online or not, without recommendations.
 * When the response arrives, the list is replaced and UIFriend_RefreshFriendList tells the view to
 * redraw.
 */
using System.Collections.Generic;

namespace melbeVo
{
    /// <summary>
    /// 好友家园里的好友列表的数据: 向服务器查好友列表, 回来后通知界面刷新
    /// </summary>
    public class UI_FriendOtherProxy : ProxyBasic
    {
        public List<proto.Friend> _friends = new List<proto.Friend>();

        public UI_FriendOtherProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.UIFriend_FriendListRsp.ToString(), EventFriendListRsp);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UIFriend_FriendListRsp.ToString(), EventFriendListRsp);
        }

        public void QueryFriends()
        {
            new C2S_SNS_FRIENDS_QUERY_LIST_REQ().execute(new C2S_SNS_FRIENDS_QUERY_LIST_REQ.SnsFriendsQueryListReqData
            {
                with_recommended = false,
                online_only = false
            });
        }

        private bool EventFriendListRsp(object[] args)
        {
            // A malformed payload is skipped, keeping the old list and sending no refresh; the
            // handler returns true either way.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            // The list is replaced by reference, not merged.
            _friends = (List<proto.Friend>)args[0];
            facade.DispatchEvent(new GameEvent(Event_Enum.UIFriend_RefreshFriendList.ToString()));
            return true;
        }
    }
}
