/*
 * Shows the local player's profile panel (name, level, experience, ID, age, sex, signature, head
 * and social counts) and opens the rename, head picker, age editor and settings views. Awake finds
 * the child nodes, wires clicks and facade events, then calls TryShow. Before each show a friend
 * query is sent, and its reply event fills the follower, following and popularity counts. After
 * each show the shared UI_PlayerInfoProxy record is reloaded from the player data and the panel is
 * drawn from it and from the game proxy. Edits arrive as facade events that update that record and
 * redraw, and on hide the signature is copied in and the whole record is sent to the server.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_PlayerInfo : UI_AniView
    {
        private Transform m_Main = null;
        private Transform m_CloseBtn = null;

        private Transform m_Head = null;
        private Transform _setting = null;
        private Text m_NameText = null;
        private Transform m_ChangeNameBtn = null;
        private Text m_LevText = null;
        private Transform m_ExpPro = null;
        private Slider m_ExpSlider;
        private Text m_Pro = null;

        private Transform m_Age = null;
        private Transform m_SetAge = null;
        private Text m_AgeVal = null;
        private Transform m_Sex = null;
        private Transform m_Male = null;
        private Transform m_Female = null;
        private InputField m_Sign = null;
        private Transform _titleBtn = null;
        private Text m_TitleVal = null;

        private Transform m_ModifyAge = null;

        private Transform m_ChangeHead = null;

        private Text _followingText = null;
        private Text _followerText = null;
        private Text _dailyPopularityText = null;
        private Text _iDText = null;

        /// <summary>
        /// Stays null until the first read of TGameProxy, which fills and caches it.
        /// </summary>
        private GameProxy m_GameProxy = null;
        /// <summary>
        /// Filled on first read of TUIPlayerInfoProxy and reused afterwards.
        /// </summary>
        private UI_PlayerInfoProxy _playerInfoProxy=null;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            // Nodes are found by fixed paths under the UI root; a renamed node makes FindChild
            // return null and the GetComponent call throw here.
            _followerText = _ui.FindChild("Main/Follower/Num").GetComponent<Text>();
            _followingText = _ui.FindChild("Main/Following/Num").GetComponent<Text>();
            _dailyPopularityText = _ui.FindChild("Main/Visit/Num").GetComponent<Text>();
            _iDText = _ui.FindChild("Main/ID/Val").GetComponent<Text>();

            m_Main = _ui.FindChild("Main");
            m_CloseBtn = m_Main.FindChild("CloseBtn");
            PrefabInPrefab.GetChild(m_CloseBtn, x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    clickEvent=go=>
                    {
                        // Ignores the close click while the home node reports that closing is not
                        // allowed.
                        if (!UI_HomeNode.CanCloseClick()) return;
                        TryHide();
                    }
                });
            });
            m_Head = m_Main.FindChild("Head");
            _setting = m_Main.FindChild("Setting");
            // The settings button only registers the settings mediator; this panel is left open.
            UGUIEventListener.Get(_setting.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick +=
                go => { UI_SettingMediator.DoRegister(); };
            m_NameText = m_Main.FindChild("NameText").GetComponent<Text>();
            m_ChangeNameBtn = m_Main.FindChild("ChangeName");
            UGUIEventListener.Get(m_ChangeNameBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick += OnClickChangeNameBtn;

            UGUIEventListener.Get(m_Head.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick +=
                OnClickHeadBtn;
            m_LevText = m_Main.FindChild("Lv/LvText").GetComponent<Text>();
            m_ExpPro = m_Main.FindChild("ExpPro");
            m_ExpSlider = m_ExpPro.GetComponent<Slider>();
            m_Pro = m_ExpPro.FindChild("Pro").GetComponent<Text>();

            m_Age = m_Main.FindChild("Age");
            m_AgeVal = m_Age.FindChild("Val").GetComponent<Text>();
            // Placeholder age of 18 shown until RefreshChangeData writes the age computed from the
            // birthday.
            m_AgeVal.text = ConvertDataMgr.GetTextByID("716", 18.ToString());
            m_Sex = m_Age.FindChild("Sex");
            m_Male = m_Sex.FindChild("Male");
            m_Female = m_Sex.FindChild("Female");
            m_SetAge = m_Main.FindChild("SetAge");
            UGUIEventListener.Get(m_SetAge.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick += OnClickAge;

            m_Sign = m_Main.FindChild("Sign/InputField").GetComponent<InputField>();
            m_Sign.onValueChanged.AddListener((str) =>
            {
                // Each edit of the signature goes through the chat word filter when one is set,
                // and the filtered text replaces the input; with no filter the text stays as
                // typed.
                if (ChatBase.WordFilter.FilterFn != null)
                {
                    m_Sign.text = ChatBase.WordFilter.FilterFn(m_Sign.text);
                }
            });

            _titleBtn = m_Main.FindChild("Title");
            UGUIEventListener.Get(_titleBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true).onClick +=
                OnClickChangeTitle;

            m_TitleVal = m_Main.FindChild("Title/Val").GetComponent<Text>();

            m_ModifyAge = _ui.FindChild("ModifyAge");
            m_ModifyAge.gameObject.AddComponent<UI_PlayerInfoRollMgr>();
            // Unlike the head picker, which hides itself in its own awake and is shown by
            // OnClickHeadBtn, the age editor node is made active here.
            m_ModifyAge.gameObject.SetActive(true);

            m_ChangeHead = _ui.FindChild("ChangeHead");
            m_ChangeHead.gameObject.AddComponent<UI_PlayerInfoChangeHead>();

            TranslateStaticLabel();
            // Every handler added here is removed again in GameOnDestroy; both lists must stay
            // matched so a destroyed panel gets no more events.
            facade.AddEvent(Event_Enum.PlayerInfo_ModifyOK.ToString(), EventModifyOK);
            facade.AddEvent(Event_Enum.PlayerInfo_PlayerRenameOK.ToString(), EventPlayerRenameOK);
            facade.AddEvent(Event_Enum.PlayerInfo_ChangeHeadOK.ToString(), EventChangeHeadOK);
            
            facade.AddEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventQueryInfoRsp);

            // 遮罩层关闭Layout界面
            facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);

            // InitData also calls TryShow, so both the awake path and the command's InitData(null)
            // call request a show.
            TryShow();
        }

        /// <summary>
        /// Removes the same five handlers that DoGameAwake added.
        /// </summary>
        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.PlayerInfo_ModifyOK.ToString(), EventModifyOK);
            facade.RemoveEvent(Event_Enum.PlayerInfo_PlayerRenameOK.ToString(), EventPlayerRenameOK);
            facade.RemoveEvent(Event_Enum.PlayerInfo_ChangeHeadOK.ToString(), EventChangeHeadOK);
            facade.RemoveEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventQueryInfoRsp);
            facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(),EventRemoveOtherUI);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            TryShow();
        }

        protected override bool BeforeShow(int flag)
        {
            // Sent on every show; the reply arrives later as UIFriendInfo_QueryInfoRsp and is
            // drawn by EventQueryInfoRsp.
            new C2S_SNS_FRIENDS_QUERY_REQ().execute(new C2S_SNS_FRIENDS_QUERY_REQ.SnsFriendsQueryReqData()
            {
                player_id = GameProxy.m_PlayerInfo.playervo.id
            });
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            // Reloads the record from the current player data first, so the refresh calls below
            // read fresh values and anything left from a previous opening is overwritten.
            TUIPlayerInfoProxy.InitData();
            InitNormal();
            RefreshChangeData();

            RefreshHead();
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Each time the panel hides, the current signature text is stored and the whole
            // record, including head, sex and birthday, is sent, whether or not anything changed.
            C2S_SET_PLAYER_INFO_REQ_rqst request = new C2S_SET_PLAYER_INFO_REQ_rqst();
            TUIPlayerInfoProxy._data.signature = m_Sign.text;
            request.execute(TUIPlayerInfoProxy._data);
            // Runs after the request, so the proxy record is read before the command that created
            // the proxy is removed.
            facade.RemoveCmd(UI_PlayerInfoCommand.NAME);
        }

        private void RefreshHead()
        {
            
            // The head node holds a nested prefab; the fill runs on its child once PrefabInPrefab
            // provides it, using the head url held in the record.
            PrefabInPrefab.GetChild(m_Head, x =>
            {
                UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData()
                {
                    headurl=TUIPlayerInfoProxy._data.headurl,
                    useRichBkg=true
                });
            });

        }

        private void RefreshChangeData()
        {
            // A sex value other than MALE or FEMALE leaves both icons as they were.
            switch (TUIPlayerInfoProxy._data.sex)
            {
                case proto.SEX.MALE:
                    m_Male.gameObject.SetActive(true);
                    m_Female.gameObject.SetActive(false);
                    break;
                case proto.SEX.FEMALE:
                    m_Male.gameObject.SetActive(false);
                    m_Female.gameObject.SetActive(true);
                    break;
            }
            RefreshHead();
            // Age is the current year minus the birth year, e.g. a birth year 18 below the current
            // year gives 18; month and day are ignored, so it can be one above the exact age.
            m_AgeVal.text = ConvertDataMgr.GetTextByID("716", (DateTime.Now.Year - TUIPlayerInfoProxy._data.birthday.year).ToString());
            // The record's signature is only updated on hide, so this replaces text typed since
            // the panel opened with the stored one.
            m_Sign.text = TUIPlayerInfoProxy._data.signature;
        }

        private void InitNormal()
        {
            m_NameText.text = TGameProxy.me.playervo.nickname;
            m_LevText.text = String.Format("{0}", TGameProxy.me.playervo.lev);
            _iDText.text = String.Format("ID:{0}", TGameProxy.me.playervo.id);
            // Title text is set from text entry 717 with no argument; OnClickChangeTitle only
            // logs.
            m_TitleVal.text = ConvertDataMgr.GetTextByID("717", string.Empty);

            // The bar is current experience over the level's required experience from the LevelVO
            // table, keyed by the level as text; 50 of 200 gives 0.25, and Clamp01 keeps 250 of
            // 200 at 1.
            var levelData = DataBase.GetData<LevelVO>(TGameProxy.me.playervo.lev.ToString());
            m_ExpSlider.value = Mathf.Clamp01((float)TGameProxy.me.playervo.exp/levelData.levelExp);
            // The label shows the raw numbers, such as 250/200, even when the bar is clamped.
            m_Pro.text = string.Format("{0}/{1}", TGameProxy.me.playervo.exp,levelData.levelExp);
        }

        private bool EventQueryInfoRsp(object[] args)
        {
            // Replies without exactly one argument are ignored.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            // The single argument must be a proto.Friend; the cast throws on any other type.
            proto.Friend friends = (proto.Friend) args[0];
            //显示粉丝与群芳数
            _followerText.text = friends.followers.ToString();
            _followingText.text = friends.following.ToString();
            _dailyPopularityText.text = friends.daily_popularity.ToString();
            return true;
        }

        private bool EventPlayerRenameOK(object[] args)
        {
            // The new name is read from the game proxy, not from the event arguments.
            m_NameText.text = TGameProxy.me.playervo.nickname;
            return true;
        }

        private bool EventChangeHeadOK(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            // The new url goes into the shared record, so RefreshHead draws it now and the hide
            // request sends it.
            TUIPlayerInfoProxy._data.headurl = (string)args[0];

            RefreshHead();

            return true;
        }

        private bool EventRemoveOtherUI(object[] args)
        {
            // Closes this panel when the guide asks other UI to close.
            TryHide();
            return true;
        }

        private bool EventModifyOK(object[] args)
        {
            // Redraws sex, head, age and signature from the record.
            RefreshChangeData();
            return true;
        }

        private bool EventEnterOrExit(object[] args)
        {
            if (args == null || args.Length < 1)
            {
                return true;
            }
            bool enter = false;
            if (!bool.TryParse(args[0].ToString(), out enter))
            {
                return true;
            }
            if (enter)
            {
            }
            else
            {
                gameObject.SetActive(false);
                facade.RemoveCmd(UI_PlayerInfoCommand.NAME);
                facade.DispatchEvent(
                    new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side,
                        true));
            }
            return true;
        }

        private void OnClickHeadBtn(GameObject go)
        {
            // Clicks are ignored unless the panel is shown; the name and age buttons use the same
            // gate.
            if (!IsShow) return;
            // The picker is activated, then sent the player's current head url, which it keeps as
            // its selected id.
            UIHelper.SetActive(true,m_ChangeHead.gameObject);
            facade.DispatchEvent(
                new GameEvent(Event_Enum.PlayerInfo_ShowChangeHead.ToString(), TGameProxy.me.HeadUrl));
        }

        private void OnClickChangeNameBtn(GameObject go)
        {
            if (!IsShow) return;
            //打开修改名字界面
            facade.RegisterCmd(typeof(UI_SetNameCommand), UI_SetNameCommand.NAME
                );
            facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_SetName.ToString(),
                new UI_SetNameProxy.SetNameData()
                {
                    oldName = m_NameText.text,
                    petID = (uint) 0,
                    type = UI_SetNameProxy.SetNameType.Player
                }));
        }

        private void OnClickAge(GameObject go)
        {
            if (!IsShow) return;
            facade.DispatchEvent(new GameEvent(Event_Enum.PlayerInfo_ShowModify.ToString(), null));
        }

        private void OnClickChangeTitle(GameObject go)
        {
            DebugTool.LogOrange("change title");
        }
        /// <summary>
        /// Fetched from the facade on first use and cached in m_GameProxy, so later reads skip the
        /// lookup.
        /// </summary>
        private GameProxy TGameProxy
        {
            get
            {
                if (m_GameProxy == null)
                {
                    m_GameProxy = (GameProxy)facade.GetProxy(GameCommand.NAME);
                }
                return m_GameProxy;
            }
        }

        private UI_PlayerInfoProxy TUIPlayerInfoProxy
        {
            // Same lazy lookup using ??: the first read fetches the proxy registered under
            // UI_PlayerInfoCommand.NAME and stores it.
            get { return _playerInfoProxy ?? (_playerInfoProxy = (UI_PlayerInfoProxy)facade.GetProxy(UI_PlayerInfoCommand.NAME)); }
        }
        /// <summary>
        /// Sets the fixed labels from text entries by node path, with paths starting at UI/Main
        /// under this object's transform.
        /// </summary>
        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "718", string.Empty, "UI/Main/Sign/InputField/Placeholder");
            UIHelper.TranslateStaticLable(transform, "719", string.Empty, "UI/Main/Follower");
            UIHelper.TranslateStaticLable(transform, "720", string.Empty, "UI/Main/Following");
            UIHelper.TranslateStaticLable(transform, "721", string.Empty, "UI/Main/Visit");
            UIHelper.TranslateStaticLable(transform, "812", string.Empty, "UI/Main/Text");
            UIHelper.TranslateStaticLable(transform, "1288", string.Empty, "UI/Main/SettingText");

        }
    }
}
