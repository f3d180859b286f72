/*
 * Shows the friend list window. On each show it hides the home screen, asks the friend proxy for a
 * fresh list, and draws one row per friend once both the open animation and the server response
 * are done. The flags _showFinished and _dataOK let those two finish in either order.
 * RefreshFriendList sorts the proxy's list in place, then a coroutine matches the cached rows
 * against it. Closing brings the home screen back and removes the window's command, and the invite
 * and more buttons each register and run their own command on every click.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_Friend : UI_AniView
    {
        private Transform _exitBtn;
        private Transform _inviteBtn;
        private Transform _moreBtn;
        private Transform _itemPrefab;
        private Transform _bgItemPrefab;
        private Text _friendCnt;
        private Transform _content;
        /// <summary>
        /// Set when the show animation completes and reset in BeforeShow, so a list that arrives
        /// mid-animation waits for AfterShow.
        /// </summary>
        private bool _showFinished;
        /// <summary>
        /// Set when a refresh event arrives, so AfterShow can draw a list that came back before the
        /// window finished opening.
        /// </summary>
        private bool _dataOK;

        private UI_FriendProxy _uiFriendProxy;

        /// <summary>
        /// Rows currently under _content, matched to friends by id so a refresh reuses rows instead
        /// of recreating them.
        /// </summary>
        private List<UI_FriendItem> _cachedDatas = new List<UI_FriendItem>();

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            _exitBtn = _ui.FindChild("Title/TL/Exit");
            _inviteBtn = _ui.FindChild("Friend/InviteBtn");
            _moreBtn = _ui.FindChild("Friend/MoreBtn");
            _itemPrefab = _ui.FindChild("Friend/ItemPrefab");
            // The templates are hidden so they never appear as rows themselves; rows are
            // instantiated from _itemPrefab in IE_RefreshFriendList.
            _itemPrefab.gameObject.SetActive(false);
            _bgItemPrefab = _ui.FindChild("Friend/bgItemPrefab");
            _bgItemPrefab.gameObject.SetActive(false);
            _friendCnt = _ui.FindChild("Friend/Info/Num").GetComponent<Text>();
            _content = _ui.FindChild("Friend/ScrollView/Viewport/Content");

            PrefabInPrefab.GetChild(_exitBtn, x => { UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData { clickEvent = OnClickExit }); });
            PrefabInPrefab.GetChild(_moreBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    iconID = "329",
                    iconInRes = false,
                    text = "推荐好友",
                    clickEvent = (go) =>
                    {
                        // Each click registers the command right before executing it, so the
                        // command is in place whenever it runs.
                        facade.RegisterCmd(typeof(UI_RecommendFriendCommand), UI_RecommendFriendCommand.NAME);
                        facade.ExecuteCmd(new GameEvent(UI_RecommendFriendCommand.NAME));
                    }, 
                });
            });
            PrefabInPrefab.GetChild(_inviteBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    iconID = "320",
                    iconInRes = false,
                    text = ConvertDataMgr.GetTextByID("791", string.Empty),
                    clickEvent = (go) =>
                    {
                        facade.RegisterCmd(typeof(UI_FindFriendCommand), UI_FindFriendCommand.NAME);
                        facade.ExecuteCmd(new GameEvent(UI_FindFriendCommand.NAME));
                    },
                });
            });

            // Paired with RemoveEvent in GameOnDestroy.
            facade.AddEvent(Event_Enum.UIFriend_RefreshFriendList.ToString(), EventRefreshFriendList);
            TranslateStaticLabel();

            TryShow(true, true, false);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();

            facade.RemoveEvent(Event_Enum.UIFriend_RefreshFriendList.ToString(), EventRefreshFriendList);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            TryShow(true, true, false);
        }

        private void OnClickExit(GameObject go)
        {
            // Clicks are ignored while the home node reports it cannot be closed.
            if (!UI_HomeNode.CanCloseClick()) return;

            TryHide(true);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            // Mirrors the dispatch in BeforeShow with true instead of false, bringing the home
            // screen back as this window leaves.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

            // Unregisters UI_FriendCommand only after the window is fully hidden.
            facade.RemoveCmd(UI_FriendCommand.NAME);
        }

        protected override bool BeforeShow(int flag)
        {
            _showFinished = false;
            _dataOK = false;
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
            // The request goes out before the show animation runs, and its answer comes back
            // through EventRefreshFriendList.
            TUIFriendProxy.QueryFriends();
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            _showFinished = true;
            // Covers a friend list that arrived during the animation, when EventRefreshFriendList
            // only set _dataOK.
            if (_dataOK)
                EventRefreshFriendList(null);
        }

        /// <summary>
        /// Marks the data as ready and draws only if showing has finished; otherwise AfterShow
        /// draws later. Returns true on both paths.
        /// </summary>
        private bool EventRefreshFriendList(object[] args)
        {
            _dataOK = true;
            if (!_showFinished)
                return true;
            RefreshFriendList();

            return true;
        }

        /// <summary>
        /// Orders friends in this sequence: LBS-state entries first, then online before offline,
        /// then by state with the larger GetHashCode first, then interactive before
        /// non-interactive, and finally by ascending id. Example: two online friends in the same
        /// state, both interactive, with ids 7 and 3, reach the last line, and 3 sorts first.
        /// </summary>
        public static int FriendSortCmp(proto.Friend a, proto.Friend b)
        {
            if (a.state == proto.FRIEND_STATE.LBS && b.state != proto.FRIEND_STATE.LBS)
                return -1;
            else if (a.state != proto.FRIEND_STATE.LBS && b.state == proto.FRIEND_STATE.LBS)
                return 1;

            if (a.online && !b.online)
                return -1;
            else if (!a.online && b.online)
                return 1;

            if (a.state != b.state)
                return a.state.GetHashCode() > b.state.GetHashCode() ? -1 : 1;

            if (a.interactive && !b.interactive)//可交互的排最前
                return -1;
            else if (!a.interactive && b.interactive)
                return 1;

            // Equal ids give 0, which keeps the comparer consistent for List.Sort.
            return a.id == b.id ? 0 : (a.id < b.id ? -1 : 1);
        }

        private void RefreshFriendList()
        {
            // LBS entries are left out of the displayed friend count.
            int lbsCnt = 0;
            if (TUIFriendProxy._friends != null)
            {
                for (int i = 0; i < TUIFriendProxy._friends.Count; i++)
                {
                    if (TUIFriendProxy._friends[i].state == proto.FRIEND_STATE.LBS)
                        ++lbsCnt;
                }
            }
            // Example: 12 entries of which 2 are LBS show "10/50".
            _friendCnt.text = string.Format("{0}/50", TUIFriendProxy._friends.Count - lbsCnt);

            // Sort works in place on the proxy's list, so this order becomes the row order the
            // coroutine draws.
            if (TUIFriendProxy._friends != null && TUIFriendProxy._friends.Count > 1)
                TUIFriendProxy._friends.Sort(FriendSortCmp);

            // Stopping a running pass first keeps two passes from creating rows at the same time.
            StopCoroutine("IE_RefreshFriendList");
            StartCoroutine("IE_RefreshFriendList");
        }

        private void DDD()
        {
            DebugTool.LogOrange("======");
            foreach (proto.Friend friend in TUIFriendProxy._friends)
            {
                DebugTool.LogOrange(friend.online + " " + friend.state + " " + friend.interactive + " " + friend.id + " " + friend.nickname);
            }
        }

        private IEnumerator IE_RefreshFriendList()
        {
            // The first pass destroys rows whose friend id is no longer in the proxy's list.
            // FindAll builds a separate list, so removing from _cachedDatas inside the loop is
            // allowed.
            foreach (var gone in _cachedDatas.FindAll(x => !TUIFriendProxy._friends.Exists(f => f.id == x._data.friend.id)))//已不在好友列表中的条目
            {
                _cachedDatas.Remove(gone);
                Destroy(gone.gameObject);
            }
            foreach (var friend in TUIFriendProxy._friends)
            {
                // Existing rows are found by friend id and updated in place through ReBuildData.
                UI_FriendItem item = _cachedDatas.Find(x => x._data.friend.id == friend.id);
                if (item == null)
                {
                    UI_FriendItem tempItem = UGUItools.CreateCompByPrefab(
                        _itemPrefab.gameObject, _content.gameObject, false, true)
                        .addCompTo<UI_FriendItem>();
                    item = tempItem;
                    item.InitData(new UI_FriendItem.FriendItemData{friend = friend, type = UI_FriendItem.FriendItemType.FriendList});
                    // Yields after each new row, so building a long list is spread over frames,
                    // one new row per frame.
                    yield return tempItem;
                    _cachedDatas.Add(item);
                }
                else
                {
                    item.ReBuildData(friend);
                }
                // Moving each row to the end in list order leaves the sibling order equal to the
                // sorted list.
                item.transform.SetAsLastSibling();//条目按列表顺序排列
            }
        }

        /// <summary>
        /// Looks the proxy up from the facade under the command's name on first use, then caches
        /// it.
        /// </summary>
        protected UI_FriendProxy TUIFriendProxy
        {
            get
            {
                if (_uiFriendProxy == null)
                {
                    _uiFriendProxy = (UI_FriendProxy)facade.GetProxy(UI_FriendCommand.NAME);
                }
                return _uiFriendProxy;
            }
        }

        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(this.transform, "808", string.Empty, "UI/Title/Title/Text");
        }
    }
}
