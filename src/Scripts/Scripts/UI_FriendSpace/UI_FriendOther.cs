/*
 * Shows a horizontally scrolling list of the player's friends, leaves out the friend given in
 * cur_friend_id, and hides itself when the mask is clicked. Showing hides a main UI node and asks
 * the proxy to query friends. The list is built only after both the show animation has finished
 * and the refresh event has arrived, whichever comes last, as tracked by _dataOK and
 * _showFinished. Hiding restores the main UI node and, once the hide completes, removes the owning
 * command.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_FriendOther : UI_AniView
    {
        /// <summary>
        /// isRoom is passed through to each list item, and cur_friend_id names the entry to leave
        /// out.
        /// </summary>
        public class FriendOtherInitData : IData
        {
            public bool isRoom;
            public uint cur_friend_id;
        }

        private Transform _mask;
        private Transform _itemPrefab;
        private Transform _content;
        UI_FriendOtherLayout layout;

        /// <summary>
        /// _dataOK is set by the refresh event and _showFinished by AfterShow; the list is built
        /// only when both are true.
        /// </summary>
        bool _dataOK;
        bool _showFinished;

        FriendOtherInitData _data;

        UI_FriendOtherProxy _uiFriendOtherProxy;
        protected UI_FriendOtherProxy TUIFriendOtherProxy
        {
            get
            {
                if (_uiFriendOtherProxy == null)
                {

                    _uiFriendOtherProxy = (UI_FriendOtherProxy)facade.GetProxy(UI_FriendOtherCommand.NAME);
                }
                return _uiFriendOtherProxy;
            }
        }

        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _mask = transform.FindChild("Mask");
            _itemPrefab = _ui.FindChild("ItemPrefab");
            _itemPrefab.gameObject.SetActive(false);
            _content = _ui.FindChild("ScrollView/Viewport/Content");
            // The layout component is added at runtime to the scroll content and is initialized on
            // the first refresh.
            layout = _content.gameObject.AddComponent<UI_FriendOtherLayout>();

            UGUIEventListener.Get(_mask.gameObject).onClick += OnClickExit;
            facade.AddEvent(Event_Enum.UIFriend_RefreshFriendList.ToString(), EventRefreshFriendList);

            TryShow(true, true, false);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as FriendOtherInitData;
            TryShow(true, true, false);
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.UIFriend_RefreshFriendList.ToString(), EventRefreshFriendList);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_ShowOrHideMainUI.ToString(), UI_HomeNodeAni.NodeAniShowType.Second, true));
        }


        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            facade.RemoveCmd(UI_FriendOtherCommand.NAME);
        }

        /// <summary>
        /// The friend query starts before the show animation, so its response may arrive first; in
        /// that case it is held back until _showFinished is set.
        /// </summary>
        protected override bool BeforeShow(int flag)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_ShowOrHideMainUI.ToString(), UI_HomeNodeAni.NodeAniShowType.Second, false));
            TUIFriendOtherProxy.QueryFriends();
            return base.BeforeShow(flag);
        }


        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            _showFinished = true;
            if (_dataOK)
            {
                EventRefreshFriendList();
            }
        }

        void OnClickExit(GameObject go)
        {
            TryHide(true);
        }

        /// <summary>
        /// Sorts the proxy's friend list in place with UI_Friend.FriendSortCmp, skips the entry
        /// matching cur_friend_id and builds one item for each remaining friend. The first call
        /// initializes the layout with the item prefab and sizing; later calls only replace its
        /// data. A null friend list yields an empty layout.
        /// </summary>
        bool EventRefreshFriendList(object[] args = null)
        {
            _dataOK = true;
            if (!_showFinished)
            {
                return true;
            }
            if (TUIFriendOtherProxy._friends != null && TUIFriendOtherProxy._friends.Count > 1)
            {
                TUIFriendOtherProxy._friends.Sort(UI_Friend.FriendSortCmp);
            }
            List<UI_FriendOtherItem.FriendOtherItemData> infos = new List<UI_FriendOtherItem.FriendOtherItemData>();
            if (TUIFriendOtherProxy._friends != null)
            {
                foreach (var x in TUIFriendOtherProxy._friends)
                {
                    if (x.id == _data.cur_friend_id)
                    {
                        continue;
                    }
                    infos.Add(new UI_FriendOtherItem.FriendOtherItemData
                    {
                        friend = x,
                        isRoom = _data.isRoom,
                    });
                }
            }
            if (!layout.Inited)
            {
                layout.DoInit(new JLayoutConfig
                {
                    prefab = _itemPrefab,
                    dir = GridLayoutGroup.Axis.Horizontal,
                    cellSize = new Vector2(91, 136),
                    spacing = new Vector2(8, 0),
                    dirCellWidth = 1,
                    dirViewLen = 588f,
                    frameWorkCnt = 6,
                    progress = 0,
                    bufHalfCnt = 1,
                }, infos);
            }
            else
            {
                layout.RefreshDatas(infos);
            }
            return true;
        }
    }
}
