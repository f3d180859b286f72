/*
 * Holds the latest list of recommended players and sends location-based searches. DoFind gets the
 * current location and sends a location-filtered friend request. When the find-response event
 * arrives, EventFindRsp replaces _friends with the received list and raises the find-back event
 * that makes the view redraw.
 */
#region using

using System;
using System.Collections.Generic;
using proto;

#endregion

namespace melbeVo
{
    public class UI_RecommendFriendProxy : ProxyBasic
    {
        /// <summary>
        /// Starts empty and is replaced as a whole by each response; it can become null if a
        /// response carries null, a case the view checks for.
        /// </summary>
        public List<Friend> _friends = new List<Friend>();

        public UI_RecommendFriendProxy(string NAME)
            : base(NAME)
        {

        }

        static Action<LatLng> atc;

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.UIFindFriend_FindRsp.ToString(), EventFindRsp);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UIFindFriend_FindRsp.ToString(), EventFindRsp);
        }

        public void DoFind()
        {
            GameProxy.GetMyLocation(pos =>
            {
                // The request is sent only inside the location callback, so it goes out once a
                // position is available.
                new C2S_SNS_FRIENDS_FILTER_REQ().execute(new C2S_SNS_FRIENDS_FILTER_REQ.SnsFriendsFilterReqData
                {
                    isLocation = true,
                    location = pos
                });
            }
            );
        }

        private bool EventFindRsp(object[] args)
        {
            // The first argument must be a List<Friend>; any other type makes the cast throw.
            _friends = (List<Friend>) args[0];
            facade.DispatchEvent(new GameEvent(Event_Enum.UIFindFriend_FindBack.ToString(), null ));
            return true;
        }
    }
}
