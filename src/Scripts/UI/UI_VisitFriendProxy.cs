/*
 * Holds the state of a friend visit that is shared through the facade: the friend's home data, the
 * two counters, and love with its last change. Each handler is added in OnCreate, removed in
 * OnDispose, and ignores argument arrays of the wrong length. Friend updates are merged into the
 * static VisitFriendProxy._friend. UI events go out only when a watched value changes or the
 * caller asks.
 */
namespace melbeVo
{
    using System.Collections.Generic;
    using UnityEngine;

    public class UI_VisitFriendProxy : ProxyBasic
    {
        public proto.Home home;

        public int rob_counter = 1;//first enter have one free steal
        public int hei_counter = 1;//first enter have one free hei light

        public enum FriendInfoDiffType
        {
            DailyPopularity,
        }

        public int m_Love;
        public int m_loveChange = 0;

        public UI_VisitFriendProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.UIVisitFriend_RefreshHomeData.ToString(), this.EventRefreshHomeData);
            facade.AddEvent(Event_Enum.UIVisitFriend_RefreshLoveData.ToString(), this.EventRefreshLoveData);
            facade.AddEvent(Event_Enum.UIVisitFriend_RefreshCounter.ToString(), this.EventRefreshCounter);
            facade.AddEvent(Event_Enum.UIVisitFriend_RefreshFriendInfo.ToString(), EventRefreshFriendInfo);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.UIVisitFriend_RefreshHomeData.ToString(), this.EventRefreshHomeData);
            facade.RemoveEvent(Event_Enum.UIVisitFriend_RefreshLoveData.ToString(), this.EventRefreshLoveData);
            facade.RemoveEvent(Event_Enum.UIVisitFriend_RefreshCounter.ToString(), this.EventRefreshCounter);
            facade.RemoveEvent(Event_Enum.UIVisitFriend_RefreshFriendInfo.ToString(), EventRefreshFriendInfo);
        }

        /// <summary>
        /// Expects two ints, the hei counter first and then the rob counter.
        /// </summary>
        bool EventRefreshCounter(object[] args)
        {
            if (null == args || args.Length != 2) return true;

            this.hei_counter = (int)args[0];
            this.rob_counter = (int)args[1];
            return true;
        }

        /// <summary>
        /// Copies each specified field that differs into VisitFriendProxy._friend, which must
        /// already be set or the comparison throws. Intimacy fields are merged silently. Only a
        /// daily popularity change is reported, in a FriendInfoDiff event that carries the list.
        /// </summary>
        bool EventRefreshFriendInfo(object[] args)
        {
            if (null == args || args.Length != 1) return true;

            proto.Friend _friend = (proto.Friend)args[0];
            if (null == _friend)
            {
                return true;
            }
            List<FriendInfoDiffType> _diffType = new List<FriendInfoDiffType>();

            if (_friend.intimacySpecified && _friend.intimacy != VisitFriendProxy._friend.intimacy)
            {
                VisitFriendProxy._friend.intimacy = _friend.intimacy;
            }

            if (_friend.intimacy_levSpecified && _friend.intimacy_lev != VisitFriendProxy._friend.intimacy_lev)
            {
                VisitFriendProxy._friend.intimacy_lev = _friend.intimacy_lev;
            }

            if (_friend.daily_popularitySpecified && _friend.daily_popularity != VisitFriendProxy._friend.daily_popularity)
            {
                VisitFriendProxy._friend.daily_popularity = _friend.daily_popularity;
                _diffType.Add(FriendInfoDiffType.DailyPopularity);
            }

            if (_diffType.Count > 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_FriendInfoDiff.ToString(), new object[] { _diffType }));
            }

            return true;
        }

        /// <summary>
        /// m_loveChange is the difference from the previous value: 10 to 13 gives 3, and the first
        /// call, from the default 0, gives the whole new value. The bool argument decides whether
        /// the view is told to redraw.
        /// </summary>
        bool EventRefreshLoveData(object[] args)
        {
            if (null == args || args.Length != 2) return true;

            int _love = (int)args[0];
            m_loveChange = _love - m_Love;
            this.m_Love = _love;
            bool _callUI = (bool)args[1];
            if (_callUI)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_RefreshLoveUI.ToString(), null));
            }

            return true;
        }

        /// <summary>
        /// Storing the first non-null Home fires FirstRefreshHomeUI once. If the argument is null,
        /// home stays null and the next call still counts as first.
        /// </summary>
        bool EventRefreshHomeData(object[] args)
        {
            if (null == args || args.Length != 1) return true;
            bool _firstRefresh = (null == this.home);
            this.home = (proto.Home)args[0];
            if (_firstRefresh)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_FirstRefreshHomeUI.ToString(), null));
            }


            return true;
        }
    }
}
