/*
 * Builds the screen shown while visiting a friend's home. It fills the friend's profile fields,
 * routes home-node button clicks to other screens, and updates the popularity and love labels from
 * facade events. Work waits on three flags, set by GameAwake, by Ready from the command that
 * creates the view, and by the end of the InitHomeNode coroutine. Whichever flag is set last lets
 * TryWork fill the profile, ask the home nodes to check locks and send the home query. The friend
 * comes from the static VisitFriendProxy._friend, and love comes from UI_VisitFriendProxy.
 */
namespace melbeVo
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class UI_VisitFriend : ViewBasic
    {
        /// <summary>
        /// Blocks the scene if no GameObject tagged Player exists at awake; EventPetCreated hides
        /// it once the pet1 layer reports its pet.
        /// </summary>
        private Transform _Mask;
        private Transform m_PlayerHead;
        private Text m_PlayerName;
        private Text m_PlayerLev;
        private Text _RQ;
        private Text _sign;
        private Text _love;

        /// <summary>
        /// _inited is set at the end of GameAwake and _ready by Ready. TryWork does nothing until
        /// both, and _homeNodeInited, are true.
        /// </summary>
        private bool _inited;
        private bool _ready;

        /// <summary>
        /// Static, so it holds the BackHome transform of the most recently awakened instance and is
        /// not cleared when this view is destroyed.
        /// </summary>
        public static Transform _BackHomePos;

        #region 代理
        private VisitFriendProxy _VisitFriendProxy;
        /// <summary>
        /// Fetched from the facade on first use and cached; while the lookup yields null, each get
        /// retries it.
        /// </summary>
        private VisitFriendProxy TVisitFriendProxy
        {
            get
            {
                if (null == this._VisitFriendProxy)
                {
                    this._VisitFriendProxy = this.facade.GetProxy(VisitFriendCommand.NAME) as VisitFriendProxy;
                }
                return this._VisitFriendProxy;
            }
        }

        private UI_VisitFriendProxy _uiVisitFriendProxy;
        private UI_VisitFriendProxy TUIVisitFriendProxy
        {
            get
            {
                if (null == this._uiVisitFriendProxy)
                {
                    this._uiVisitFriendProxy = this.facade.GetProxy(UI_VisitFriendCommand.NAME) as UI_VisitFriendProxy;
                }
                return this._uiVisitFriendProxy;
            }
        }
        #endregion
        /// <summary>
        /// Children are found by hierarchy path, so renaming one makes FindChild return null and
        /// the GetComponent call on it throw. The handlers added here are removed in GameOnDestroy
        /// with the same keys and delegates.
        /// </summary>
        protected override void GameAwake()
        {
            this._Mask = base.transform.FindChild("Mask");
            this._Mask.gameObject.SetActive(null == GameObject.FindGameObjectWithTag("Player"));
            UI_VisitFriend._BackHomePos = base.transform.FindChild("BackHome");

            this.m_PlayerHead = base.transform.FindChild("Head/PlayerIcon/Headbg/spot");
            this.m_PlayerName = base.transform.FindChild("Head/PlayerIcon/Name").GetComponent<Text>();
            this.m_PlayerLev = base.transform.FindChild("Head/PlayerIcon/Num").GetComponent<Text>();
            this._RQ = base.transform.FindChild("Head/RQ/Text").GetComponent<Text>();
            this._sign = base.transform.FindChild("Head/Msg/Text").GetComponent<Text>();
            this._love = base.transform.FindChild("Head/Love/Num").GetComponent<Text>();

            facade.AddEvent(Event_Enum.VisitFriend_PetCreated.ToString(), this.EventPetCreated);
            facade.AddEvent(Event_Enum.UIVisitFriend_ShowOrHideMainUI.ToString(), this.EventShowOrHideMainUI);
            facade.AddEvent(UI_HomeNode.NodeEventType.OnBtnClick.ToString(), this.EventOnBtnClick);
            facade.AddEvent(Event_Enum.UIVisitFriend_RefreshLoveUI.ToString(), this.EventRefreshLoveUI);
            facade.AddEvent(Event_Enum.UIVisitFriend_FriendInfoDiff.ToString(), EventFriendInfoDiff);

            UI_MouseEffectMediator.RegisterMouseEffect();

            // The coroutine sets _homeNodeInited only after its yields, so the TryWork call below
            // always returns early. It runs again when InitHomeNode finishes.
            this.StartCoroutine(this.InitHomeNode());
            this.TranslateStaticLabel();
            this._inited = true;
            this.TryWork();
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            this.facade.RemoveEvent(Event_Enum.VisitFriend_PetCreated.ToString(), this.EventPetCreated);
            this.facade.RemoveEvent(Event_Enum.UIVisitFriend_ShowOrHideMainUI.ToString(), this.EventShowOrHideMainUI);
            this.facade.RemoveEvent(UI_HomeNode.NodeEventType.OnBtnClick.ToString(), this.EventOnBtnClick);
            this.facade.RemoveEvent(Event_Enum.UIVisitFriend_RefreshLoveUI.ToString(), this.EventRefreshLoveUI);
            this.facade.RemoveEvent(Event_Enum.UIVisitFriend_FriendInfoDiff.ToString(), EventFriendInfoDiff);

            this.facade.RemoveCmd(UI_MouseEffectCommand.NAME);
        }

        /// <summary>
        /// Returns unless all three flags are set, so every path that sets a flag can call it. Each
        /// call that passes fills the profile again, dispatches LevUpCheckLock again and sends
        /// another home query.
        /// </summary>
        void TryWork()
        {
            if (!this._inited || !this._ready || !this._homeNodeInited) return;
            this.InitPlayerInfo();
            this.InitHomeNodeData();
            // With no friend, no query is sent and only a log line is written; InitPlayerInfo has
            // already returned early for the same case.
            if (null != VisitFriendProxy._friend)
            {
                new C2S_SNS_HOME_QUERY_REQ().execute(new C2S_SNS_HOME_QUERY_REQ.SnsHomeQueryReqData { player_id = VisitFriendProxy._friend.id });
            }
            else
            {
                DebugTool.LogOrange("friend is null");
            }
        }

        /// <summary>
        /// UI_VisitFriendCommand calls this right after it creates this component and its mediator.
        /// </summary>
        public void Ready()
        {
            this._ready = true;
            this.TryWork();
        }

        /// <summary>
        /// Expects a single List of FriendInfoDiffType, as
        /// UI_VisitFriendProxy.EventRefreshFriendInfo dispatches; other argument shapes are
        /// ignored. Only DailyPopularity is handled, by redrawing the label from
        /// VisitFriendProxy._friend, which the proxy has already updated.
        /// </summary>
        bool EventFriendInfoDiff(object[] args)
        {
            if (null == args || args.Length != 1) return true;
            List<UI_VisitFriendProxy.FriendInfoDiffType> _diff = (List<UI_VisitFriendProxy.FriendInfoDiffType>)args[0];
            if (null != _diff)
            {
                foreach (UI_VisitFriendProxy.FriendInfoDiffType _type in _diff)
                {
                    switch (_type)
                    {
                        case UI_VisitFriendProxy.FriendInfoDiffType.DailyPopularity:
                            {
                                this._RQ.text = ConvertDataMgr.GetTextByID("521", VisitFriendProxy._friend.daily_popularity.ToString());
                            }
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads m_Love from the proxy, not from the event, so the proxy must store the new value
        /// before it dispatches RefreshLoveUI, as EventRefreshLoveData does.
        /// </summary>
        bool EventRefreshLoveUI(object[] args)
        {
            this._love.text = this.TUIVisitFriendProxy.m_Love.ToString();
            return true;
        }

        bool EventShowOrHideMainUI(object[] args)
        {
            // args[0] is unboxed as int and cast to the enum, and args[1] is unboxed as bool; the
            // pair goes on to the home nodes as ShowOrHideBtn.
            if (null == args || args.Length < 2) return true;
            UI_HomeNodeAni.NodeAniShowType _showType = (UI_HomeNodeAni.NodeAniShowType)(int)args[0];
            bool _show = (bool)args[1];

            facade.DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ShowOrHideBtn.ToString(), new object[] { _showType, _show }));
            return true;
        }

        bool EventPetCreated(object[] args)
        {
            if (null == args || args.Length != 1) return true;

            // Only the pet1 layer hides the mask; any other layer leaves it as it is.
            Enum_Layer _pet = (Enum_Layer)(int)args[0];
            if (_pet == Enum_Layer.pet1)
            {
                _Mask.gameObject.SetActive(false);
            }

            return true;
        }

        void InitPlayerInfo()
        {
            if (null == VisitFriendProxy._friend) return;
            // The head icon loads asynchronously and is cloned under m_PlayerHead in the callback,
            // so it can appear after the text fields below are set.
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), ConstantUtils.GetIconNameByID(ConvertDataMgr.CheckHeadUrl(VisitFriendProxy._friend.headurl)), obj =>
            {
                UIHelper.CloneGo(m_PlayerHead, obj);
            });
            m_PlayerName.text = VisitFriendProxy._friend.nickname;
            m_PlayerLev.text = VisitFriendProxy._friend.lev.ToString();
            _sign.text = ConvertDataMgr.CheckSignature(VisitFriendProxy._friend.signature);
            _RQ.text = ConvertDataMgr.GetTextByID("521", VisitFriendProxy._friend.daily_popularity.ToString());
        }

        #region 家园功能节点初始化
        private int _homeNodeInitId;
        private bool _homeNodeInited;

        /// <summary>
        /// Creates a node for each HomeFunctionVO row that passes the filter and whose uiPath
        /// exists under this view. It waits until the initFunc sum is zero, dispatches DataInit,
        /// waits one more frame, then sets _homeNodeInited and calls TryWork. If no node reports,
        /// the sum stays zero and the wait passes at once.
        /// </summary>
        IEnumerator InitHomeNode()
        {
            this._homeNodeInitId = 0;
            this._homeNodeInited = false;

            Dictionary<string, HomeFunctionVO> dic = DataBase.GetDataDictionary<HomeFunctionVO>();
            foreach (var item in dic)
            {
                if (!String.IsNullOrEmpty(item.Value.id) && item.Value.isRoot == 1 && item.Value.sceneID == 2) //是属于好友家园的
                {
                    Transform tf = base.transform.FindChild(item.Value.uiPath);
                    if (null != tf)
                    {
                        Transform _this = tf;
                        UI_HomeNode.GetNode(_this, new UI_HomeNode.HomeNodeInitData()
                        {
                            parent = null,
                            id = item.Value.id,
                            rootNode = base.transform,
                            initFunc = (x) =>
                            {
                                // Running sum of the values nodes pass to initFunc; the WaitUntil
                                // below needs it back at zero.
                                this._homeNodeInitId += x;
                            }
                        });
                    }
                }
            }

            // Gives nodes until the end of this frame to report through initFunc before the zero
            // check.
            yield return new WaitForEndOfFrame();
            yield return new WaitUntil(() =>
            {
                return this._homeNodeInitId == 0;
            });
            yield return new WaitForEndOfFrame();
            //通知所有node开始进入数据初始化
            facade.DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.DataInit.ToString(), null));
            yield return new WaitForEndOfFrame();
            //等待所有node进入数据阶段
            this._homeNodeInited = true;
            this.TryWork();
        }

        /// <summary>
        /// Called only from TryWork, which runs after DataInit has been dispatched.
        /// </summary>
        private void InitHomeNodeData()
        {
            facade.DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.LevUpCheckLock.ToString(), null));
        }
        #endregion

        #region 按钮统一处理
        /// <summary>
        /// Handles clicks from every home node, keyed on the button GameObject's name. A name not
        /// listed falls through and nothing happens.
        /// </summary>
        private bool EventOnBtnClick(object[] args)
        {
            if (null == args || args.Length < 1) return true;

            GameObject _btn = (GameObject)args[0];
            if (null == _btn) return true;

            switch (_btn.name)
            {
                case "BackHome":
                    {
                        HomeMediator.DoRegister();
                    }
                    break;
                case "Friends":
                    {
                        UI_FriendOther.FriendOtherInitData _frienddata = new UI_FriendOther.FriendOtherInitData()
                        {
                            isRoom = false,
                            cur_friend_id = VisitFriendProxy._friendId
                        };
                        UI_FriendOtherMediator.DoRegister(_frienddata);
                    }
                    break;
                case "MsgBoard":
                    UI_EmailMediator.ShowEmail(UI_EmailProxy.MailType.OnlyMessage, UI_EmailProxy.HomeType.Friend);
                    break;
                case "Money":
                    // The command is registered again on each press, before it runs; Hit below
                    // does the same.
                    facade.RegisterCmd(typeof(UI_WorkCommand), UI_WorkCommand.NAME);
                    facade.ExecuteCmd(new GameEvent(UI_WorkCommand.NAME, new object[] { new UI_WorkProxy.UIWorkData() { type = UI_WorkProxy.UIWorkType.Friend } }));
                    break;
                case "Hit":
                    facade.RegisterCmd(typeof(UI_FriendHitCommand), UI_FriendHitCommand.NAME);
                    facade.ExecuteCmd(new GameEvent(UI_FriendHitCommand.NAME));
                    break;
                case "FriendRoom":
                    {
                        RoomProxy.RegisterData _roomdata = new RoomProxy.RegisterData
                        {
                            is_mine = false,
                            friend = VisitFriendProxy._friend
                        };
                        RoomMediator.DoRegister(_roomdata);
                    }
                    break;
            }

            return true;
        }
        #endregion
        #region 界面翻译
        void TranslateStaticLabel()
        {
            // Each call sets the label at the given path from the text ID, so the paths must match
            // the prefab hierarchy.
            UIHelper.TranslateStaticLable(this.transform, "522", string.Empty, "MR/MRList/MsgBoard/MsgBoard/MsgBoard/Text");
            UIHelper.TranslateStaticLable(this.transform, "523", string.Empty, "MR/MRList/Money/Money/Money/Text");
            UIHelper.TranslateStaticLable(this.transform, "524", string.Empty, "MR/MRList/Hit/Hit/Hit/Text");
            UIHelper.TranslateStaticLable(this.transform, "525", string.Empty, "Friends/Friends/Text");
            UIHelper.TranslateStaticLable(this.transform, "526", string.Empty, "BackHome/BackHome/Text");
        }
        #endregion
    }
}
