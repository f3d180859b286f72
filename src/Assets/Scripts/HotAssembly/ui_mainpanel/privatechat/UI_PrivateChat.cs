/*
 * Runs the private chat list. The command loads the list prefab under the main canvas on first
 * use, attaches the view and a mediator, and on every execute asks the view to show. The mediator
 * refreshes the view when a new chat arrives or read flags change. The view hides the home side
 * nodes while open, rebuilds its rows from the sorted chat data after each show, and removes its
 * own command after hiding. Each row fills itself from one friend's last message and opens that
 * friend's chat when clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 私聊列表: 和每个好友的最近聊天 (GameProxy.pChatMgr)
    /// </summary>
    public class UI_PrivateChatCommand : CommandBasic
    {
        private UI_PrivateChat _view;

        public static string NAME { get { return CMD_Enum.UI_PrivateChat.ToString(); } }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_PrivateChat", obj =>
                {
                    // The new object is deactivated right away, and the mediator is created before
                    // InitData(null), which is what starts showing the list.
                    GameObject go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject);
                    _view = UGUItools.addCompTo<UI_PrivateChat>(go);
                    go.SetActive(false);
                    mediator = new UI_PrivateChatMediator(_view, NAME);
                    _view.InitData(null);
                });
            }
            else
            {
                _view.InitData(null);
            }
        }
    }

    /// <summary>
    /// 私聊列表的中介: 有新消息或已读标记变了时刷新列表; 窗口类界面, 命令移除时销毁界面
    /// </summary>
    public class UI_PrivateChatMediator : MediatorBasic
    {
        private UI_PrivateChat _view;

        public UI_PrivateChatMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_PrivateChat;
            isWindow = true;
        }

        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.PrivateChat_NewChatNotice.ToString(), EventRefresh);
            facade.AddEvent(Event_Enum.PrivateChat_RefreshNewFlag.ToString(), EventRefresh);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.PrivateChat_NewChatNotice.ToString(), EventRefresh);
            facade.RemoveEvent(Event_Enum.PrivateChat_RefreshNewFlag.ToString(), EventRefresh);
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// Both events share this handler and ignore their arguments; Refresh does nothing while
        /// the list is hidden.
        /// </summary>
        private bool EventRefresh(object[] args)
        {
            _view.Refresh();
            return true;
        }

        /// <summary>
        /// 打开私聊列表
        /// </summary>
        public static void OpenPrivateChat()
        {
            Facade.instance.RegisterCmd(typeof(UI_PrivateChatCommand), UI_PrivateChatCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_PrivateChatCommand.NAME));
        }
    }

    /// <summary>
    /// 私聊列表界面: 按有新消息、最近时间排序; 点一项打开和该好友的私聊 (关掉后回到列表)
    /// </summary>
    public class UI_PrivateChat : UI_AniView
    {
        private Transform _itemPrefab;
        private Transform _empty;
        private UI_PrivateChatLayout _layout;

        protected override void DoGameAwake()
        {
            _itemPrefab = _ui.FindChild("ItemPrefab");
            // The template row is hidden so that only the copies made by the layout appear.
            _itemPrefab.gameObject.SetActive(false);
            _empty = _ui.FindChild("Empty");
            _layout = UGUItools.addCompTo<UI_PrivateChatLayout>(_ui.FindChild("ScrollView/Viewport/Content").gameObject);
            UGUIEventListener.Get(_ui.FindChild("CloseBtn").gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = go => TryHide();
            UIHelper.TranslateStaticLable(transform, "800", string.Empty, "UI/Title");
            UIHelper.TranslateStaticLable(transform, "15006", string.Empty, "UI/Empty/Text");
            TryShow();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            TryShow();
        }

        protected override bool BeforeShow(int flag)
        {
            // Hides the home screen's side nodes before the list shows; BeforeHide dispatches the
            // same event with true to bring them back.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side, false));
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            // Refresh runs here, after the base show, because it returns early whenever IsShow is
            // false.
            Refresh();
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side, true));
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Closing removes the list's command, so reopening goes back through OpenPrivateChat's
            // register-then-execute.
            facade.RemoveCmd(UI_PrivateChatCommand.NAME);
        }

        public void Refresh()
        {
            if (!IsShow)
            {
                return;
            }
            PChat_ChatDatas datas = GameProxy.pChatMgr.datas;
            // The shared chat data is sorted in place before rows are built, so row order follows
            // that sort. A friend with no last chat gets no row, and the empty hint shows only
            // when no friend has one.
            datas.Sort();
            List<UI_PrivateChatItem.PrivateChatItemData> items = new List<UI_PrivateChatItem.PrivateChatItemData>();
            foreach (PChat_OneFriendChat chat in datas._data)
            {
                if (chat.lastChat != null)
                {
                    items.Add(new UI_PrivateChatItem.PrivateChatItemData { chat = chat });
                }
            }
            _empty.gameObject.SetActive(items.Count == 0);
            // The layout is configured once, with the hidden template as its prefab: a single
            // vertical column of 505×100 cells, 6 apart. Later refreshes only swap the data list.
            if (!_layout.Inited)
            {
                _layout.DoInit(new JLayoutConfig
                {
                    prefab = _itemPrefab,
                    dir = GridLayoutGroup.Axis.Vertical,
                    cellSize = new Vector2(505, 100),
                    spacing = new Vector2(0, 6),
                    dirCellWidth = 1,
                    dirViewLen = 672,
                }, items);
            }
            else
            {
                _layout.RefreshDatas(items);
            }
        }
    }

    public class UI_PrivateChatLayout : JLayoutGroup<UI_PrivateChatItem, UI_PrivateChatItem.PrivateChatItemData>
    {
    }

    /// <summary>
    /// 私聊列表的一项: 好友头像、名字, 最后一句话和时间, 新消息标记
    /// </summary>
    public class UI_PrivateChatItem : JLayoutItem
    {
        public class PrivateChatItemData : IJLayoutItemData
        {
            public PChat_OneFriendChat chat;
        }

        private Transform _head;
        private Text _name;
        private Text _text;
        private Text _time;
        private GameObject _new;
        private PrivateChatItemData _data;

        protected override void GameAwake()
        {
            _head = transform.FindChild("Head");
            _name = transform.FindChild("Name").GetComponent<Text>();
            _text = transform.FindChild("Text").GetComponent<Text>();
            _time = transform.FindChild("Time").GetComponent<Text>();
            _new = transform.FindChild("New").gameObject;
            UGUIEventListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClick = OnClickItem;
            // Fill also runs here because TryRefreshUI can arrive before GameAwake. In that case
            // Fill skipped while _name was unset, and this call fills the row from the data kept
            // by then.
            Fill();
        }

        public override void TryRefreshUI(IJLayoutItemData data)
        {
            _data = data as PrivateChatItemData;
            Fill();
        }

        private void Fill()
        {
            if (_data == null || _name == null)
            {
                return;
            }
            PChat_OneChat last = _data.chat.lastChat;
            PChat_Player friend = last.friend;
            _name.text = friend.nickname;
            // Text goes through the word filter only once a filter function has been installed;
            // before that, the raw text is shown.
            _text.text = ChatBase.WordFilter.FilterFn != null ? ChatBase.WordFilter.FilterFn(last.text) : last.text;
            // The time is formatted against the server time, not the device clock.
            _time.text = UIHelper.PrivateChatTimeFormat(last.time, GameProxy.ServerTime);
            _new.SetActive(_data.chat.haveNew);
            // The head is a nested prefab, so it is filled inside the callback that hands over its
            // child.
            PrefabInPrefab.GetChild(_head, x => UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData
            {
                sex = ConvertDataMgr.CheckSex(friend.sex),
                arenaDegree = friend.arena_grade,
                headurl = ConvertDataMgr.CheckHeadUrl(friend.headUrl),
            }));
        }

        private void OnClickItem(GameObject go)
        {
            // A row clicked before any data was bound does nothing.
            if (_data == null)
            {
                return;
            }
            // marking it read re-sorts the list and rebinds this row: the friend is read first
            PChat_Player friend = _data.chat.lastChat.friend;
            GameProxy.pChatMgr.datas.MarkRead(_data.chat.friendId);
            UI_PrivateChatDetailMediator.OpenPrivateChatDetail(new UI_PrivateChatDetailProxy.PrivateChatDetailInitData
            {
                enter_type = UI_PrivateChatDetailProxy.EnterType.BackChat,
                friend = friend,
            });
        }
    }
}
