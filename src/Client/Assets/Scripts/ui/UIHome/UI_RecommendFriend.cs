/*
 * Shows a panel of up to four nearby players found by the player's location. On awake it finds its
 * child nodes, wires the switch button to start a new search and the close button to hide the
 * panel, subscribes to the find-back event and shows itself. While the panel opens it asks the
 * home screen to hide its side node, and once shown it starts a search through the proxy. The
 * proxy's find-back event drives RefreshData, which rebuilds the rows from the proxy's friend
 * list. Hiding restores the side node and then removes the command registered under the command's
 * NAME.
 */
#region using

using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using proto;

#endregion

namespace melbeVo
{
    public class UI_RecommendFriend : UI_AniView
    {
        Transform _switchBtn;
        Transform _itemPrefab;
        Transform _content;
        Transform _closeBtn;

        UI_RecommendFriendProxy _uiRecommendFriendProxy;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            _closeBtn = _ui.FindChild("bg/Return");
            _switchBtn = _ui.FindChild("SwitchBtn");
            _itemPrefab = _ui.FindChild("ItemPrefab");
            // The template row stays hidden; every visible row is a clone of it placed under
            // _content.
            _itemPrefab.gameObject.SetActive(false);
            _content = _ui.FindChild("Content");

            _switchBtn.GetChild(gameObject1 =>
                {
                    UIHelper.FillCommonBtn(gameObject1, new UIHelper.FillCommonBtnData
                        {
                            text = "换一批",
                            clickEvent = delegate(GameObject inputGo)
                                {
                                    // Only sends a request; the rows change later, when the
                                    // find-back event arrives.
                                    TUIRecommendFriendProxy.DoFind();
                                }
                        });
                });

            _closeBtn.GetChild(gameObject1 =>
                {
                    UIHelper.FillCommonBtn(gameObject1, new UIHelper.FillCommonBtnData
                        {
                            clickEvent = delegate(GameObject inputGo)
                                {
                                    TryHide(true);
                                }
                        });
                });

            // Paired with the RemoveEvent in GameOnDestroy so a destroyed panel no longer receives
            // find-back events.
            facade.AddEvent(Event_Enum.UIFindFriend_FindBack.ToString(), EventFindBack);

            TranslateStaticLabel();
            TryShow(true, true);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.UIFindFriend_FindBack.ToString(), EventFindBack);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            TryShow(true, true);
        }

        protected override bool BeforeShow(int flag = 0)
        {
            // Passing false hides the home side node while this panel is open; BeforeHide sends
            // true to bring it back.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side,false));
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag = 0)
        {
            base.AfterShow(flag);
            // The search runs after every show, so each opening fetches a fresh list rather than
            // reusing the previous one.
            TUIRecommendFriendProxy.DoFind();
        }

        protected override void BeforeHide(int flag = 0)
        {
            base.BeforeHide(flag);
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side,true));
        }

        protected override void AfterHide(int flag = 0)
        {
            base.AfterHide(flag);
            // Once the panel is hidden, the command registered under NAME is removed from the
            // facade.
            facade.RemoveCmd(UI_RecommendFriendCommand.NAME);
        }

        private bool EventFindBack(object[] args)
        {
            RefreshData();
            return true;
        }

        private void RefreshData()
        {
            // Old rows are cleared first, so each response replaces the list instead of adding to
            // it, and an empty response leaves no stale rows behind the message.
            UIHelper.DestroyAllChildren(_content);
            if (TUIRecommendFriendProxy._friends == null || TUIRecommendFriendProxy._friends.Count <= 0)
            {
                MessageBox.SendSimpleMsg("没有找到玩家");
            }
            else
            {       
                // Caps the rows at four; with 10 friends the loop breaks after the fourth clone,
                // and with 2 friends both are shown.
                int count = 0;
                foreach (var friend in TUIRecommendFriendProxy._friends)
                {
                    var item = UIHelper.CloneT<UI_FriendItem>(_content, _itemPrefab.gameObject);
                    item.InitData(new UI_FriendItem.FriendItemData
                        {
                            friend = friend,
                            type = UI_FriendItem.FriendItemType.LBS,
                        });
                    count++;
                    if (count >= 4)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Looks the proxy up from the facade by the command's NAME on first use and caches it. A
        /// null result is not cached, so the lookup is retried on the next access, and a different
        /// proxy type under that name makes the cast throw.
        /// </summary>
        protected UI_RecommendFriendProxy TUIRecommendFriendProxy
        {
            get
            {
                if (_uiRecommendFriendProxy == null)
                {
                    _uiRecommendFriendProxy = (UI_RecommendFriendProxy)facade.GetProxy(UI_RecommendFriendCommand.NAME);
                }
                return _uiRecommendFriendProxy;
            }
        }

        private void TranslateStaticLabel()
        {

        }
    }
}
