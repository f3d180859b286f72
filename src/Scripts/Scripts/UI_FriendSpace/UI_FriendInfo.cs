/*
 * Shows a profile panel for one other player and lets the local player follow, unfollow, chat
 * with, visit or view intimacy for that player. The panel starts only after both GameAwake and
 * Work have run, in either order, through TryWork. It then either draws a friend record it was
 * given or requests one by player ID and waits for the query response event. Follow and unfollow
 * clicks send requests and set _isWaitRsp. The matching response events clear that lock, patch
 * _data.friend in place and redraw the buttons and counters. Closing plays the close animation
 * when possible and then removes the owning command.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_FriendInfo : ViewBasic
    {
        private Transform m_Main;
        private Transform m_CloseBtn;
        private Transform m_Head;
        private Text m_NameText;
        private Transform m_ChangeNameBtn;
        private Text m_LevText;
        private Transform m_Age;
        private Text m_AgeVal;
        private Transform m_Sex;
        private Transform m_Male;
        private Transform m_Female;
        private Text m_Sign;
        private Text m_IDVal;

        private Transform _visitFriendBtn;
        private Transform _unlikeFriendBtn;
        private Transform _likeFriendBtn;
        private Transform _chatBtn;
        private Transform _challengeFriendBtn;
        private Text _fansText;
        private Text _intimacyText;
        private Text _attentionText;
        private Transform _intimacyBtn;

        private Transform _ui;

        /// <summary>
        /// _data.friend is the single record that every draw reads; the response handlers and
        /// ChangeData write into it directly.
        /// </summary>
        private UI_FriendInfoProxy.FriendInfoData _data;

        Animator _uiAnim;
        /// <summary>
        /// _isShow is true while the panel is open, so OnClickExit runs its close path at most once
        /// per opening.
        /// </summary>
        bool _isShow;
        /// <summary>
        /// _inited is set by Work and _awaked by GameAwake; TryWork proceeds only when both are
        /// true.
        /// </summary>
        bool _inited;
        bool _awaked;
        /// <summary>
        /// _isWaitRsp blocks the visit, like and unlike buttons from the moment a follow or
        /// unfollow request is sent until its response arrives.
        /// </summary>
        bool _isWaitRsp;
        /// <summary>
        /// Relationship state captured when data first loads. A successful follow restores mutual
        /// following if the panel opened in that state, and otherwise sets one-way following.
        /// </summary>
        proto.FRIEND_STATE _enterState;
        /// <summary>
        /// _dataIsOk becomes true in InitData; after that, further query responses are ignored.
        /// </summary>
        bool _dataIsOk;
        /// <summary>
        /// Records which profile fields differ between the cached friend and a newer copy. As a
        /// side effect it copies each differing value onto the cached object, so after construction
        /// oldF matches newF for every compared field. The constructor overwrites the true
        /// initializers, setting each flag to false unless its field changed. Example: if only lev
        /// goes from 5 to 6, lev is true, every other flag is false, and oldF.lev becomes 6.
        /// </summary>
        public class ChangeData
        {
            public uint friend_id;
            public bool state = true;
            public bool interactive = true;
            public bool signature = true;
            public bool nickname = true;
            public bool sex = true;
            public bool arena_grade = true;
            public bool lev = true;
            public bool birthday = true;

            public ChangeData(proto.Friend oldF, proto.Friend newF)
            {
                friend_id = newF.id;
                state = false;
                if (oldF.state != newF.state)
                {
                    state = true;
                    oldF.state = newF.state;
                }
                interactive = false;
                if (oldF.interactive != newF.interactive)
                {
                    interactive = true;
                    oldF.interactive = newF.interactive;
                }
                signature = false;
                // Equals is called on oldF.signature, so oldF.signature must be non-null here; the
                // same holds for nickname below.
                if (!oldF.signature.Equals(newF.signature))
                {
                    signature = true;
                    oldF.signature = newF.signature;
                }
                nickname = false;
                if (!oldF.nickname.Equals(newF.nickname))
                {
                    nickname = true;
                    oldF.nickname = newF.nickname;
                }
                sex = false;
                if (oldF.sex != newF.sex)
                {
                    sex = true;
                    oldF.sex = newF.sex;
                }
                arena_grade = false;
                if (oldF.arena_grade != newF.arena_grade)
                {
                    arena_grade = true;
                    oldF.arena_grade = newF.arena_grade;
                }
                lev = false;
                if (oldF.lev != newF.lev)
                {
                    lev = true;
                    oldF.lev = newF.lev;
                }
                birthday = false;
                if ((object)oldF.birthday != (object)newF.birthday)
                {
                    birthday = true;
                    oldF.birthday = newF.birthday;
                }

                // These counters are copied every time with no change flag, so callers redraw them
                // unconditionally.
                oldF.followers = newF.followers;
                oldF.following = newF.following;
                oldF.intimacy = newF.intimacy;
                oldF.interactive = newF.interactive;
                oldF.signature = newF.signature;
            }
        }

        private UI_FriendProxy _uiFriendProxy;
        /// <summary>
        /// Looks up the friend proxy from the facade on first access and caches it for later reads.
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


        /// <summary>
        /// Resolves every child by path from the prefab layout, so renaming a node in the prefab
        /// makes the matching FindChild return null. Buttons and event handlers are set up here,
        /// and then TryWork runs in case Work was already called.
        /// </summary>
        protected override void GameAwake()
        {
            _uiAnim = transform.GetComponent<Animator>();
            _ui = transform.FindChild("UI");
            m_Main = _ui.FindChild("Main");
            m_CloseBtn = m_Main.FindChild("CloseBtn");
            m_Head = m_Main.FindChild("Head");
            m_NameText = m_Main.FindChild("NameText").GetComponent<Text>();
            m_LevText = m_Main.FindChild("Lv/LvText").GetComponent<Text>();
            m_Age = m_Main.FindChild("Age");
            m_AgeVal = m_Age.FindChild("Val").GetComponent<Text>();
            m_AgeVal.text = ConvertDataMgr.GetTextByID("796", "18");
            m_Sex = m_Age.FindChild("Sex");
            m_Male = m_Sex.FindChild("Male");
            m_Female = m_Sex.FindChild("Female");
            m_Sign = m_Main.FindChild("Sign/Text").GetComponent<Text>();
            m_IDVal = m_Main.FindChild("ID/Val").GetComponent<Text>();

            _visitFriendBtn = m_Main.FindChild("VisitFriend");
            _unlikeFriendBtn = m_Main.FindChild("UnLikeFriend");
            _likeFriendBtn = m_Main.FindChild("LikeFriend");
            _chatBtn = m_Main.FindChild("Chat");
            _challengeFriendBtn = m_Main.FindChild("ChallengeFriend");
            _fansText = m_Main.FindChild("Fans/Num").GetComponent<Text>();
            _intimacyText = m_Main.FindChild("Intimacy/Num").GetComponent<Text>();
            _attentionText = m_Main.FindChild("Attention/Num").GetComponent<Text>();
            _intimacyBtn = m_Main.FindChild("Intimacy/btn");

            InitBtn();

            // These three handlers stay registered until GameOnDestroy removes them under the same
            // names and delegates.
            facade.AddEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventQueryInfoRsp);
            facade.AddEvent(Event_Enum.UIFriendInfo_FollowBack.ToString(), EventFollowBack);
            facade.AddEvent(Event_Enum.UIFriendInfo_UnfollowBack.ToString(), EventUnfollowBack);

            TranslateStaticLabel();

            _dataIsOk = false;
            _isWaitRsp = false;

            _awaked = true;
            TryWork();
        }

        protected override void GameStart()
        {
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            // Removal uses the same event names and method groups as the registrations in
            // GameAwake.
            facade.RemoveEvent(Event_Enum.UIFriendInfo_QueryInfoRsp.ToString(), EventQueryInfoRsp);
            facade.RemoveEvent(Event_Enum.UIFriendInfo_FollowBack.ToString(), EventFollowBack);
            facade.RemoveEvent(Event_Enum.UIFriendInfo_UnfollowBack.ToString(), EventUnfollowBack);
        }

        /// <summary>
        /// Entry point from the command. It stores the payload and starts the panel if GameAwake
        /// has already run; otherwise GameAwake starts it later.
        /// </summary>
        public void Work(UI_FriendInfoProxy.FriendInfoData data)
        {
            _data = data;
            _inited = true;
            TryWork();
        }

        /// <summary>
        /// Runs only once both prerequisites are met. With a friend record it draws at once. With
        /// only a player ID it sends a query, and InitData runs later from EventQueryInfoRsp. With
        /// neither, it closes the panel immediately.
        /// </summary>
        void TryWork()
        {
            if (!_inited || !_awaked)
            {
                return;
            }
            _isShow = true;
            this.gameObject.SetActive(true);
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            if (_data.friend != null)
            {
                InitData();
            }
            else if (_data.player_id != null)
            {
                (new C2S_SNS_FRIENDS_QUERY_REQ()).execute(new C2S_SNS_FRIENDS_QUERY_REQ.SnsFriendsQueryReqData { player_id = _data.player_id.Value });
            }
            else
            {
                // With neither a record nor an ID there is nothing to show; _isShow was set above,
                // so the close path actually runs.
                OnClickExit(null);
            }
        }

        /// <summary>
        /// Marks data as ready, captures the starting relationship state, draws the profile fields
        /// and then the state-dependent buttons and counters.
        /// </summary>
        void InitData()
        {
            _dataIsOk = true;
            _enterState = _data.friend.state;
            InitNormal();
            RefreshChange();
        }

        #region events

        /// <summary>
        /// Accepts only the first valid single-argument response. When the panel was opened by
        /// player ID, responses carrying any other friend ID are dropped.
        /// </summary>
        bool EventQueryInfoRsp(object[] args)
        {
            if (_dataIsOk)
            {
                return true;
            }
            if (args == null || args.Length != 1)
            {
                return true;
            }
            proto.Friend friend = (proto.Friend)args[0];
            if (_data.player_id != null)
            {
                if (friend.id != _data.player_id.Value)
                {
                    return true;
                }
            }
            _data.friend = friend;
            InitData();
            return true;
        }

        /// <summary>
        /// Handles the follow response: args[0] is the success flag, and an optional args[1] is a
        /// list of friend records. The request lock is released even on failure. On success, if the
        /// list contains this friend, its fresh data is merged through RefreshDiffData. Otherwise
        /// the follower count is bumped locally and the state is set from _enterState. Both success
        /// paths then send a message to the friend.
        /// </summary>
        bool EventFollowBack(object[] args)
        {
            if (args == null || args.Length < 1)
            {
                return true;
            }
            _isWaitRsp = false;
            bool b = (bool)args[0];
            if (b)
            {
                proto.Friend newfriend = null;
                if (args.Length > 1)
                {
                    List<proto.Friend> newFriendList = (List<proto.Friend>)args[1];
                    newfriend = newFriendList.Find((proto.Friend x) =>
                    {
                        return x.id == _data.friend.id;
                    });
                }
                if (newfriend != null)
                {
                    RefreshDiffData(newfriend);
                }
                else
                {
                    // Example: with followers at 10 and no matching record in the list, the panel
                    // shows 11 and the state becomes FOLLOW, or FOLLOW_EACH_OTHER if the panel
                    // opened in that state.
                    _data.friend.followers++;
                    if (_enterState == proto.FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER)
                    {
                        _data.friend.state = proto.FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER;
                    }
                    else
                    {
                        _data.friend.state = proto.FRIEND_STATE.FRIEND_STATE_FOLLOW;
                    }
                    RefreshChange();
                }
                PrivateChatDataMgr.SendMsgToFriend(_data.friend, ConvertDataMgr.GetTextByID("1235", string.Empty));
            }
            return true;
        }

        /// <summary>
        /// Handles the unfollow response, which must carry exactly the success flag. On success,
        /// the follower count drops by one but never below zero, intimacy resets to 0 and the state
        /// becomes NONE. IsLiked then turns false and the like button reappears.
        /// </summary>
        bool EventUnfollowBack(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            _isWaitRsp = false;
            bool b = (bool)args[0];
            if (b)
            {
                if (_data.friend.followers > 0)
                {
                    _data.friend.followers--;
                }
                _data.friend.intimacy = 0;
                _data.friend.state = proto.FRIEND_STATE.FRIEND_STATE_NONE;
                RefreshChange();
            }
            return true;
        }

        #endregion
        /// <summary>
        /// Repeated calls after the first are ignored through _isShow. With an initialized Animator
        /// the close animation plays before ToExit runs; otherwise the panel exits at once.
        /// </summary>
        void OnClickExit(GameObject go)
        {
            if (!_isShow)
            {
                return;
            }
            _isShow = false;
            if (_uiAnim != null && _uiAnim.isInitialized)
            {
                StartCoroutine(IE_DelayHide());
            }
            else
            {
                ToExit();
            }
        }

        /// <summary>
        /// Fires the close trigger and waits 0.2 seconds of scaled time for the animation before
        /// hiding.
        /// </summary>
        IEnumerator IE_DelayHide()
        {
            _uiAnim.SetTrigger("close");
            yield return new WaitForSeconds(0.2f);
            ToExit();
        }

        /// <summary>
        /// Hides the panel and removes the command registered under UI_FriendInfoCommand.NAME from
        /// the facade.
        /// </summary>
        void ToExit()
        {
            gameObject.SetActive(false);
            facade.RemoveCmd(UI_FriendInfoCommand.NAME);
        }

        #region ui fuc
        /// <summary>
        /// Redraws only the relationship buttons and the three counters from _data.friend, for
        /// local state changes that leave the other fields untouched. The like button is always
        /// shown opposite to the chat and unlike buttons.
        /// </summary>
        void RefreshChange()
        {
            bool liked = IsLiked();
            _likeFriendBtn.gameObject.SetActive(!liked);
            _chatBtn.gameObject.SetActive(liked);
            _unlikeFriendBtn.gameObject.SetActive(liked);
            _fansText.text = _data.friend.followers.ToString();
            _attentionText.text = _data.friend.following.ToString();
            _intimacyText.text = _data.friend.intimacy.ToString();
        }

        /// <summary>
        /// Only one-way FOLLOW and mutual FOLLOW_EACH_OTHER count as followed. NONE,
        /// FOLLOW_EACH_OTHER_HALF, any other value and a missing record all count as not followed.
        /// </summary>
        bool IsLiked()
        {
            if (_data == null || _data.friend == null)
            {
                return false;
            }
            switch (_data.friend.state)
            {
                case proto.FRIEND_STATE.FRIEND_STATE_NONE:
                    return false;
                case proto.FRIEND_STATE.FRIEND_STATE_FOLLOW:
                    return true;
                case proto.FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER:
                    return true;
                case proto.FRIEND_STATE.FRIEND_STATE_FOLLOW_EACH_OTHER_HALF:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Merges a newer friend record into the cached one through ChangeData and broadcasts the
        /// change set on the UIFindFriend_UpdateFindItemInfo event. It then redraws only the
        /// widgets whose fields changed, except the signature text and the three counters, which
        /// are redrawn regardless of flags.
        /// </summary>
        void RefreshDiffData(proto.Friend friend)
        {
            ChangeData cd = new ChangeData(_data.friend, friend);
            facade.DispatchEvent(new GameEvent(Event_Enum.UIFindFriend_UpdateFindItemInfo.ToString(), cd));
            // The head widget depends on both sex and arena grade, so a change to either redraws
            // it.
            if (cd.sex || cd.arena_grade)
            {

                if (m_Head != null)
                {
                    PrefabInPrefab.GetChild(m_Head, (GameObject x) =>
                    {
                        UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData()
                        {
                            sex = _data.friend.sex,
                            useRichBkg = true,
                            arenaDegree = _data.friend.arena_grade,
                            headurl = ConvertDataMgr.CheckHeadUrl(_data.friend.headurl),
                        });
                    });
                }
            }
            if (cd.nickname)
            {
                m_NameText.text = _data.friend.nickname;
            }
            if (cd.lev)
            {
                m_LevText.text = string.Format("{0}", _data.friend.lev);
            }
            if (cd.sex)
            {

                // Any CheckSex result other than Male or Female leaves both icons as they were.
                switch (ConvertDataMgr.CheckSex(_data.friend.sex))
                {
                    case proto.SEX.Male:
                        m_Male.gameObject.SetActive(true);
                        m_Female.gameObject.SetActive(false);
                        break;
                    case proto.SEX.Female:
                        m_Male.gameObject.SetActive(false);
                        m_Female.gameObject.SetActive(true);
                        break;
                }
            }
            if (cd.birthday)
            {

                // Age is the current calendar year minus the birth year, with month and day not
                // taken into account.
                m_AgeVal.text = ConvertDataMgr.GetTextByID("796", (DateTime.Now.Year - ConvertDataMgr.CheckBirth(_data.friend.birthday).year).ToString());
            }
            m_Sign.text = ConvertDataMgr.CheckSignature(_data.friend.signature);


            if (cd.state)
            {

                bool liked = IsLiked();
                _likeFriendBtn.gameObject.SetActive(!liked);
                _chatBtn.gameObject.SetActive(liked);
                _unlikeFriendBtn.gameObject.SetActive(liked);
            }
            _fansText.text = _data.friend.followers.ToString();
            _attentionText.text = _data.friend.following.ToString();
            _intimacyText.text = _data.friend.intimacy.ToString();
        }


        /// <summary>
        /// Draws every profile field from _data.friend on first load. RefreshDiffData repeats the
        /// same per-field drawing for later updates, so a change to one should be mirrored in the
        /// other.
        /// </summary>
        void InitNormal()
        {
            if (m_Head != null)
            {

                PrefabInPrefab.GetChild(m_Head, (GameObject x) =>
                {
                    UIHelper.FillPlayerHead(x, new UIHelper.FillPlayerHeadData()
                    {
                        sex = _data.friend.sex,
                        useRichBkg = true,
                        arenaDegree = _data.friend.arena_grade,
                        headurl = ConvertDataMgr.CheckHeadUrl(_data.friend.headurl)

                    });
                });

            }
            m_NameText.text = _data.friend.nickname;
            m_LevText.text = string.Format("{0}", _data.friend.lev);
            // The ID line is drawn only here; RefreshDiffData never redraws it.
            m_IDVal.text = String.Format("ID:{0}", _data.friend.id);

            switch (ConvertDataMgr.CheckSex(_data.friend.sex))
            {
                case proto.SEX.Male:
                    m_Male.gameObject.SetActive(true);
                    m_Female.gameObject.SetActive(false);
                    break;
                case proto.SEX.Female:
                    m_Male.gameObject.SetActive(false);
                    m_Female.gameObject.SetActive(true);
                    break;
            }

            m_AgeVal.text = ConvertDataMgr.GetTextByID("796", (DateTime.Now.Year - ConvertDataMgr.CheckBirth(_data.friend.birthday).year).ToString());
            m_Sign.text = ConvertDataMgr.CheckSignature(_data.friend.signature);
        }

        /// <summary>
        /// Wires every button once during GameAwake. The click handlers read _data.friend at click
        /// time, not at wiring time, so they see later updates, and they rely on the data having
        /// loaded.
        /// </summary>
        void InitBtn()
        {
            UGUIEventListener.Get(_intimacyBtn.gameObject).onClick += (GameObject go) =>
            {
                Facade.instance.RegisterCmd(typeof(UI_IntimacyTipCommand), UI_IntimacyTipCommand.NAME);
                Facade.instance.ExecuteCmd(new GameEvent(UI_IntimacyTipCommand.NAME, new UI_IntimacyTip.IntimacyTipInitData
                {
                    lev = _data.friend.intimacy_lev,
                }));
            };
            PrefabInPrefab.GetChild(m_CloseBtn, (GameObject x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {

                    clickEvent = OnClickExit
                });
            });
            PrefabInPrefab.GetChild(_challengeFriendBtn, (GameObject x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = "发起切磋",
                    clickEvent = (GameObject go) =>
                    {
                        // The challenge button only shows a message and sends no request.
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33", string.Empty));
                    }
                });
            });
            PrefabInPrefab.GetChild(_visitFriendBtn, (GameObject x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = ConvertDataMgr.GetTextByID("798", string.Empty),
                    clickEvent = (GameObject go) =>
                    {
                        // Visiting requires no pending follow request and an active follow. The
                        // pre-scene-change event is dispatched before VisitFriend is called.
                        if (_isWaitRsp)
                        {
                            return;
                        }
                        if (!IsLiked())
                        {
                            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("799", string.Empty));
                            return;
                        }
                        facade.DispatchEvent(new GameEvent(Event_Enum.Friend_BeforeChangeSceneToVisitFriend.ToString()));
                        VisitFriendMediator.VisitFriend(_data.friend.id);
                    }
                });
            });
            PrefabInPrefab.GetChild(_chatBtn, (GameObject x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    iconID = "316",
                    iconInRes = false,
                    text = ConvertDataMgr.GetTextByID("800", string.Empty),
                    clickEvent = (GameObject go) =>
                    {
                        ClickChat();
                    }
                });
            });
            PrefabInPrefab.GetChild(_likeFriendBtn, (GameObject x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    iconID = "318",
                    iconInRes = false,
                    text = ConvertDataMgr.GetTextByID("801", string.Empty),
                    clickEvent = (GameObject go) =>
                    {
                        if (_isWaitRsp)
                        {
                            return;
                        }
                        // Following is refused when the shown player has the same ID as the local
                        // player.
                        if (_data.friend.id == GameProxy.m_PlayerInfo.playervo.id)
                        {
                            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("802", string.Empty));
                            return;
                        }
                        // The lock is set before sending, so a second click cannot send a
                        // duplicate request; EventFollowBack clears it.
                        _isWaitRsp = true;
                        (new C2S_SNS_FRIENDS_FOLLOW_REQ()).execute(new C2S_SNS_FRIENDS_FOLLOW_REQ.SnsFriendsFollowReqData { id = _data.friend.id });
                    }
                });
            });
            PrefabInPrefab.GetChild(_unlikeFriendBtn, (GameObject x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    iconID = "317",
                    iconInRes = false,
                    text = ConvertDataMgr.GetTextByID("803", string.Empty),
                    clickEvent = (GameObject go) =>
                    {
                        if (_isWaitRsp)
                        {
                            return;
                        }
                        // EventUnfollowBack clears this lock when the response arrives.
                        _isWaitRsp = true;
                        (new C2S_SNS_FRIENDS_UNFOLLOW_REQ()).execute(new C2S_SNS_FRIENDS_UNFOLLOW_REQ.SnsFriendsUnfollowReqData { id = _data.friend.id });
                    }
                });
            });
        }

        /// <summary>
        /// If a private chat detail command already exists, this panel closes instead of opening a
        /// second chat. Otherwise the chat opens in detail-only mode, with the friend's identity
        /// fields copied into a PChat_Player.
        /// </summary>
        void ClickChat()
        {
            if (Facade.instance.HasCmd(UI_PrivateChatDetailCommand.NAME))
            {
                OnClickExit(null);
                return;
            }
            UI_PrivateChatDetailMediator.OpenPrivateChatDetail(new UI_PrivateChatDetailProxy.PrivateChatDetailInitData
                {
                    enter_type = UI_PrivateChatDetailProxy.EnterType.OnlyDetail,
                    friend = new PChat_Player { id = _data.friend.id, nickname = _data.friend.nickname, sex = _data.friend.sex, arena_grade = _data.friend.arena_grade, headUrl = _data.friend.headurl }
                });
        }
        #endregion


        /// <summary>
        /// Sets localized text on fixed labels by child path relative to the panel root, so each
        /// path must match the prefab hierarchy.
        /// </summary>
        void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "798", string.Empty, "UI/Main/Title");
            UIHelper.TranslateStaticLable(transform, "718", string.Empty, "UI/Main/Sign/Text");
            UIHelper.TranslateStaticLable(transform, "720", string.Empty, "UI/Main/Attention");
            UIHelper.TranslateStaticLable(transform, "719", string.Empty, "UI/Main/Fans");
            UIHelper.TranslateStaticLable(transform, "807", string.Empty, "UI/Main/Visit");
        }

    }
}
