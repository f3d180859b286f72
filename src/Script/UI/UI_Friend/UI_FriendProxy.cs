/*
 * Holds the latest friend list for the friend window. QueryFriends sends a list request; the
 * response event replaces _friends with the received list and broadcasts
 * UIFriend_RefreshFriendList for UI_Friend to draw. The static generators build Friend records
 * with sequential ids from a shared counter.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace melbeVo
{
    public class UI_FriendProxy : ProxyBasic
    {
        /// <summary>
        /// Replaced as a whole on each response, and UI_Friend sorts it in place.
        /// </summary>
        public List<proto.Friend> _friends = new List<proto.Friend>();

        public UI_FriendProxy(string NAME)
            : base(NAME)
        {
        }

        private static int genFriendId = 0;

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
            C2S_SNS_FRIENDS_QUERY_LIST_REQ c2S_SNS_FRIENDS_QUERY_LIST_REQ = new C2S_SNS_FRIENDS_QUERY_LIST_REQ();
            C2S_SNS_FRIENDS_QUERY_LIST_REQ.SnsFriendsQueryListReqData data = new C2S_SNS_FRIENDS_QUERY_LIST_REQ.SnsFriendsQueryListReqData();
            data.with_recommended = true;
            // Asks for recommended entries as well and includes offline friends.
            data.online_only = false;
            c2S_SNS_FRIENDS_QUERY_LIST_REQ.execute(data);
        }

        public static List<proto.Friend> GenFriendData(int cnt,int cover=0)
        {  
            List<proto.Friend> ret = new List<proto.Friend>();
            // Example: with the counter at 10, cnt 5 and cover 2, start is 8, ids 9 to 13 are
            // produced and the counter becomes 15, repeating the last two ids of the previous
            // batch. The clamp keeps start at 0 when cover exceeds the counter.
            int start = genFriendId - cover;
            if (start < 0)
                start = 0;
            genFriendId += cnt;
            for (int i = start; i < start+cnt; i++)
            {
                ret.Add(GenOneFriend(i));
            }
            return ret;
        }

        public static proto.Friend GenOneFriend(int id = 0)
        {
            proto.Friend f = new proto.Friend();
            // Ids are one-based, so index 0 gives id 1.
            f.id = (uint)(id + 1);
            f.following = 1 + id;
            f.followers = 2 + id;
            f.birthday = new proto.Date()
            {
                year = 2016 - id,
                month = 1,
                day = 1
            };
            // Range with int bounds excludes the upper bound, giving "0" to "9".
            f.headurl = UnityEngine.Random.Range(0, 10).ToString();
            f.lev = 10 + id;
            f.sex = proto.SEX.FEMALE;
            f.state = proto.FRIEND_STATE.FW_EA;
            f.nickname = "fname" + id;
            f.signature = "hello world " + id;
            f.theme = 800002;
            f.interactive = id % 2 == 0 ? true : false;
            f.intimacy = 1 + id;
            // Reads the current pet from GameProxy.m_PlayerInfo, so player info has to be
            // available before this runs.
            f.pet = new proto.Pet
            {
                id = GameProxy.m_PlayerInfo.GetCurPet().id
            };
            return f;
        }

        private bool EventFriendListRsp(object[] args)
        {
            // A malformed response leaves _friends unchanged and sends no refresh.
            if (args == null || args.Length != 1)
                return true;
            // The received list object itself is stored, not a copy.
            _friends = (List<proto.Friend>)args[0];
            facade.DispatchEvent(new GameEvent(Event_Enum.UIFriend_RefreshFriendList.ToString()));

            return true;
        }
    }
}
