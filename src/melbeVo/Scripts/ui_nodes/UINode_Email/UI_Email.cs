/*
 * Drives a two-tab mailbox window: one tab lists mail and the other shows a message board, and the
 * entry data passed to InitData decides which tabs are visible. UI_EmailCommand loads the window
 * prefab once, attaches a mediator and forwards each open request to InitData, which then shows
 * the window. Toggle changes go through SwitchTab. On the mail side it asks the server for mail at
 * most once per proxy and rebuilds the list only when the proxy flags its data as new. On the
 * message side it marks messages read and starts the chat loader once. Proxy events and red-dot
 * changes feed back into the list and the tab badges.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 邮箱
    /// </summary>
    public class UI_Email : UI_AniView
    {
        #region 成员

        /// <summary> 退出按钮 </summary>
        private Transform _exitBtn;

        /// <summary> 邮箱结点 </summary>
        private Transform _emailNode;
        /// <summary>
        /// Template for list cells; it is hidden here and handed to the layout as its prefab in
        /// FillMailData.
        /// </summary>
        private Transform _emailItemPrefab;
        private Toggle _emailBtn;
        private Transform _emailBtnSelected;
        private Transform _emailContent;
        private Transform _emailTip;

        /// <summary> 消息结点 </summary>
        private Transform _messageNode;
        private Toggle _messageBtn;
        private Transform _messageBtnSelected;
        private Transform _messageTip;

        /// <summary>
        /// Set by InitData; BeforeShow and AfterShow read emailType from it, so they rely on
        /// InitData having run first.
        /// </summary>
        private UI_EmailProxy.MailEnterData _data;
        private UI_EmailLayout mailLayout;
        #endregion

        #region private method
        /// <summary>
        /// Caches child nodes, sets the initial marker and tip visibility, and hooks the exit
        /// button, both toggles and three facade events.
        /// </summary>
        protected override void DoGameAwake()
        {
            this._emailNode = _ui.FindChild("mail");
            _emailItemPrefab = this._emailNode.FindChild("ItemPrefab");
            _emailItemPrefab.gameObject.SetActive(false);
            _emailContent = this._emailNode.FindChild("ScrollView/Viewport/Content");
            // The layout is added at runtime and initialised lazily on the first FillMailData
            // call.
            mailLayout = _emailContent.gameObject.AddComponent<UI_EmailLayout>();
            this._emailBtn = _ui.FindChild("toggle/Email").GetComponent<Toggle>();
            this._emailBtnSelected = this._emailBtn.transform.FindChild("select");
            this._emailBtnSelected.gameObject.SetActive(false);
            this._emailTip = this._emailBtn.transform.FindChild("tip");
            this._emailTip.gameObject.SetActive(false);
            //消息
            this._messageNode = _ui.FindChild("message");
            this._messageBtn = _ui.FindChild("toggle/Message").GetComponent<Toggle>();
            this._messageBtnSelected = this._messageBtn.transform.FindChild("select");
            // The message marker starts visible and the mail marker hidden, until the first toggle
            // event sets them.
            this._messageBtnSelected.gameObject.SetActive(true);
            this._messageTip = this._messageBtn.transform.FindChild("tip");
            this._messageTip.gameObject.SetActive(false);

            _exitBtn = this._ui.FindChild("bg/Return");
            // The exit button hides the window only when UI_HomeNode.CanCloseClick allows it.
            this._exitBtn.GetChild(x => UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
            {
                clickEvent = delegate(GameObject go)
                {
                    if (UI_HomeNode.CanCloseClick()) TryHide(true, false);
                }
            }));

            // A state of true shows the message section and false hides it; the click sound plays
            // only when the toggle turns on.
            _messageBtn.onValueChanged.AddListener((state) =>
            {
                SwitchTab(UI_EmailProxy.MailType.Message, state);
                _messageBtnSelected.gameObject.SetActive(state);
                ctrStateOfInteract(_messageBtn);
                if (state) GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
            });
            _emailBtn.onValueChanged.AddListener((state) =>
            {
                SwitchTab(UI_EmailProxy.MailType.Mail, state);
                _emailBtnSelected.gameObject.SetActive(state);
                ctrStateOfInteract(_emailBtn);
                if (state) GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
            });
            // GameOnDestroy removes these same three handlers, so both lists must change together.
            facade.AddEvent(Event_Enum.Email_EmailDataReady.ToString(), EmailDataReady);
            facade.AddEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
            facade.AddEvent(Event_Enum.Email_SetReadRefreshList.ToString(), EventSetReadRefreshList);
            TranslateStaticLabel();
            TryShow(true, true);
        }

        /// <summary>
        /// The toggle most recently locked by ctrStateOfInteract.
        /// </summary>
        private Toggle _lastOne;




        /// <summary>
        /// Locks the given toggle and unlocks the previous one, so the active tab cannot be clicked
        /// again. Example: after Email and then Message, Email becomes interactable again and
        /// Message is locked.
        /// </summary>
        private void ctrStateOfInteract(Toggle toggle)
        {
            if (this._lastOne != null)
            {
                this._lastOne.GetComponent<Toggle>().interactable = true;
            }
            toggle.GetComponent<Toggle>().interactable = false;
            this._lastOne = toggle;
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.Email_EmailDataReady.ToString(), EmailDataReady);
            facade.RemoveEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
            facade.RemoveEvent(Event_Enum.Email_SetReadRefreshList.ToString(), EventSetReadRefreshList);
        }
        /// <summary>
        /// Stores the entry data and sets the static chat player id: your own id for Self, or the
        /// visited friend's id for Friend. Any other homeType leaves the id unchanged.
        /// </summary>
        public override void InitData(IData data)
        {
            base.InitData(data);
            // The switch below dereferences the result, so data must be a MailEnterData.
            _data = data as UI_EmailProxy.MailEnterData;
            switch (_data.homeType)
            {
                case UI_EmailProxy.HomeType.Self:
                    UI_EmailProxy.msgChatPlayerID = GameProxy.m_PlayerInfo.playervo.id;
                    break;
                case UI_EmailProxy.HomeType.Friend:
                    UI_EmailProxy.msgChatPlayerID = VisitFriendProxy._friend.id;
                    break;
            }
            TryShow(true, true);
        }
        #endregion

        #region 重写


        /// <summary>
        /// Dispatches the two events with true, the opposite of BeforeShow's false, so the home or
        /// visit interface comes back as this window hides.
        /// </summary>
        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            AutoFitable _portraitComp = this.gameObject.GetComponent<AutoFitable>();
            if (_portraitComp != null)
                _portraitComp.enabled = false;//调整UI位置会有动画 在隐藏这个UI时 这些UI已经开始移动 动画显得突兀 

            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, true }));
            facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_ShowOrHideMainUI.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, true }));
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // The chat command exists only after InitMessageChat has registered it, hence the
            // check.
            if (facade.HasCmd(UI_MessageChatCommand.NAME)) facade.RemoveCmd(UI_MessageChatCommand.NAME); //留言板聊天记录加载移除
            facade.RemoveCmd(UI_EmailCommand.NAME);
        }

        /// <summary>
        /// Hides the home side interface, then sets the sections for emailType. Message shows both
        /// buttons but only the message node. OnlyMessage also hides the mail button. Mail shows
        /// both buttons but only the mail node.
        /// </summary>
        protected override Boolean BeforeShow(int flag)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, false }));
            facade.DispatchEvent(new GameEvent(Event_Enum.UIVisitFriend_ShowOrHideMainUI.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, false }));
            switch (_data.emailType)
            {
                case UI_EmailProxy.MailType.Message:
                    _emailBtn.gameObject.SetActive(true);
                    _emailNode.gameObject.SetActive(false);
                    _messageBtn.gameObject.SetActive(true);
                    _messageNode.gameObject.SetActive(true);
                    break;
                case UI_EmailProxy.MailType.OnlyMessage:
                    _emailBtn.gameObject.SetActive(false);
                    _emailNode.gameObject.SetActive(false);
                    _messageBtn.gameObject.SetActive(true);
                    _messageNode.gameObject.SetActive(true);
                    break;
                case UI_EmailProxy.MailType.Mail:
                    _emailBtn.gameObject.SetActive(true);
                    _emailNode.gameObject.SetActive(true);
                    _messageBtn.gameObject.SetActive(true);
                    _messageNode.gameObject.SetActive(false);
                    break;
            }
            return base.BeforeShow(flag);


        }

        /// <summary>
        /// Setting isOn to a value it already has does not raise onValueChanged, so an already-on
        /// toggle gets SwitchTab called directly to load its content.
        /// </summary>
        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            InitCommon();
            switch (_data.emailType)
            {
                case UI_EmailProxy.MailType.Message:
                case UI_EmailProxy.MailType.OnlyMessage:
                    if (_messageBtn.isOn) SwitchTab(UI_EmailProxy.MailType.Message, true);
                    else _messageBtn.isOn = true;
                    break;
                case UI_EmailProxy.MailType.Mail:
                    if (_emailBtn.isOn) SwitchTab(UI_EmailProxy.MailType.Mail, true);
                    else _emailBtn.isOn = true;
                    break;
            }
        }

        /// <summary>
        /// Expects one argument holding a List&lt;Enum_RedDot&gt; of changed dots and refreshes
        /// only the badges named in it. It returns true in every case.
        /// </summary>
        private bool EventRedDotChange(object[] args)
        {
            if (args == null || args.Length != 1) return true;
            List<Enum_RedDot> _delList = (List<Enum_RedDot>)args[0];
            if (_delList != null)
            {
                if (_delList.Contains(Enum_RedDot.NewMail)) RefreshMailTip();
                if (_delList.Contains(Enum_RedDot.NewMessage)) RefreshMessageTip();
            }
            return true;
        }

        private void RefreshMessageTip()
        {
            _messageTip.gameObject.SetActive(GameProxy.m_PlayerInfo.LocalRedDot.new_message);
        }
        private void RefreshMailTip()
        {
            _emailTip.gameObject.SetActive(GameProxy.m_PlayerInfo.LocalRedDot.new_mail);
        }

        /// <summary>
        /// Flags the proxy data as changed. If the mail tab is off, the flag stays set and the
        /// rebuild happens when the tab is next selected.
        /// </summary>
        private bool EventSetReadRefreshList(object[] args)
        {
            TUIEmailProxy._emailDataIsNew = true;
            if (!_emailBtn.isOn) return true;
            FillMailData();
            return true;
        }

        /// <summary>
        /// Fired by the proxy after a query response has set _emailDataIsNew; the list is rebuilt
        /// only while the mail tab is on.
        /// </summary>
        private bool EmailDataReady(object[] args)
        {
            if (!_emailBtn.isOn) return true;
            FillMailData();
            return true;
        }
        #endregion

        #region proxy
        private UI_EmailProxy _uiEmailProxy;
        /// <summary>
        /// Looks up the proxy registered under UI_EmailCommand.NAME on first use and caches it.
        /// </summary>
        private UI_EmailProxy TUIEmailProxy
        {
            get
            {
                if (_uiEmailProxy == null) _uiEmailProxy = ((UI_EmailProxy)facade.GetProxy(UI_EmailCommand.NAME));
                return _uiEmailProxy;
            }
        }
        #endregion

        /// <summary>
        /// 切换标签
        /// </summary>
        /// <param name="type"></param>
        private void SwitchTab(UI_EmailProxy.MailType type, bool isShow)
        {
            // Toggle changes that arrive before the base view is awake and initialised are
            // ignored; AfterShow calls this again later.
            if (!_inited || !_awaked) return;
            switch (type)
            {
                case UI_EmailProxy.MailType.Message:
                    this._messageNode.gameObject.SetActive(isShow);
                    if (isShow)
                    {
                        MarkMessageRead();
                        InitMessageChat();
                    }
                    break;
                case UI_EmailProxy.MailType.Mail:
                    this._emailNode.gameObject.SetActive(isShow);
                    if (isShow)
                    {
                        // On the first open the query reply has not arrived yet, so FillMailData
                        // returns early. The list is filled later through EmailDataReady.
                        QueryMailData();
                        FillMailData();
                    }
                    break;
            }
        }
        private void QueryMailData()
        {
            if (TUIEmailProxy._emailDataHadQuery) return;
            TUIEmailProxy._emailDataHadQuery = true;
            new C2S_QUERY_MAIL_REQ().execute();
        }
        private void FillMailData()
        {
            // The flag is cleared before building, so each data change causes only one rebuild.
            if (!TUIEmailProxy._emailDataIsNew) return;
            TUIEmailProxy._emailDataIsNew = false;
            var _rspList = TUIEmailProxy._listEmailData;

            // Sorts the proxy's own list in place, so the proxy keeps the sorted order.
            _rspList.Sort(MailSortCmp);

            List<UI_EmailItem.EmailItemData> _showData = new List<UI_EmailItem.EmailItemData>();
            foreach (var item in _rspList)
            {
                _showData.Add(new UI_EmailItem.EmailItemData { data = item });
            }
            // The first call builds the layout with this config and later calls only swap the
            // data. With 115-high cells, 6 spacing and a 672 view length, about 5.5 rows (672 /
            // 121) are visible.
            if (!mailLayout.Inited)
                mailLayout.DoInit(new JLayoutConfig
                {
                    prefab = this._emailItemPrefab,
                    dir = GridLayoutGroup.Axis.Vertical,
                    bufHalfCnt = 1,
                    progress = 0,
                    dirCellWidth = 1,
                    frameWorkCnt = 0,
                    cellSize = new Vector2(505, 115),
                    spacing = new Vector2(0, 6),
                    dirViewLen = 672
                }, _showData);
            else mailLayout.RefreshDatas(_showData);
        }


        /// <summary>
        /// Unread mail sorts first (false before true), then newer time first, then lower icon on
        /// equal time. Example: two unread mails at times 100 and 200 put 200 first; an unread mail
        /// at 100 comes before a read one at 200.
        /// </summary>
        public static Int32 MailSortCmp(Mail a, Mail b)
        {
            if (a.read != b.read) return a.read.CompareTo(b.read);
            if (a.time == b.time) return a.icon.CompareTo(b.icon);
            return -a.time.CompareTo(b.time);
        }

        /// <summary>
        /// 初始化状态通用操作
        /// </summary>
        void InitCommon()
        {
            // Refreshes both tab badges from the player's local red-dot state, then fits the
            // layout.
            RefreshMailTip();
            RefreshMessageTip();
            UGUI_Layout.AutoFit(this.gameObject);
        }
        /// <summary>
        /// 初始化留言
        /// </summary>
        void InitMessageChat()
        {
            // The flag lives on the proxy, so the chat history loader starts at most once per
            // proxy.
            if (TUIEmailProxy._msgInited) return;
            TUIEmailProxy._msgInited = true;
            MessageChat _msgChat = GetComponent<MessageChat>();
            // Registers the chat command, then runs it with this object's MessageChat component.
            facade.RegisterCmd(typeof(UI_MessageChatCommand), UI_MessageChatCommand.NAME);
            facade.ExecuteCmd(new GameEvent(UI_MessageChatCommand.NAME, new object[] { _msgChat })); //开始初始化聊天记录内容
        }

        /// <summary>
        /// 标记消息已读
        /// </summary>
        void MarkMessageRead()
        {
            // Runs every time the message tab is shown. It sends the read request and clears the
            // local message red dot without waiting for a reply.
            new C2S_SNS_HOME_MESSAGE_SET_READ_REQ().execute();
            RedDot _red = new RedDot();
            _red.new_message = false;
            GameProxy.m_PlayerInfo.SetRedDot(_red);
        }
        /// <summary>
        /// 翻译静态文本
        /// </summary>
        void TranslateStaticLabel()
        {
            // The select and notSelect labels of each toggle get the same text key.
            UIHelper.TranslateStaticLable(base.transform, "529", string.Empty, "UI/toggle/Message/notSelect/Label", false);
            UIHelper.TranslateStaticLable(base.transform, "529", string.Empty, "UI/toggle/Message/select/Label", false);
            UIHelper.TranslateStaticLable(base.transform, "530", string.Empty, "UI/toggle/Email/notSelect/Label", false);
            UIHelper.TranslateStaticLable(base.transform, "530", string.Empty, "UI/toggle/Email/select/Label", false);
        }
    }

    /// <summary>
    /// Creates the email proxy and opens or refreshes the single UI_Email view.
    /// </summary>
    public class UI_EmailCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_Email.ToString(); } }

        private UI_Email _view;

        public override void OnCreate()
        {
            proxy = new UI_EmailProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The event value must be an object[] with exactly one element, a MailEnterData;
            // anything else is ignored.
            if (evt.GetValue() == null || (evt.GetValue() as object[]).Length != 1) return;
            UI_EmailProxy.MailEnterData data = (UI_EmailProxy.MailEnterData)((object[])evt.GetValue())[0];

            // On the first request the prefab loads asynchronously, and the view is created,
            // deactivated, given a mediator and initialised in the callback. If there is no
            // canvas, nothing happens.
            if (_view == null)
            {
                Canvas _canvas = GameConfig.CANVAS;
                if (_canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Email", delegate(GameObject obj)
                    {
                        _view = (UI_Email)UGUItools.createCompByPrefab<UI_Email>(obj, _canvas.gameObject, true);
                        _view.gameObject.SetActive(false);
                        mediator = new UI_EmailMediator(_view, NAME);
                        _view.InitData(data);
                    }
                    );
                }
            }
            else _view.InitData(data);
        }

        protected override void OnDispose()
        {
        }
    }
}
