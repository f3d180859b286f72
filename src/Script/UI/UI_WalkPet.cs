/*
 * Drives the pet-walk screen. GameAwake finds the child nodes, wires the close and test buttons,
 * subscribes to facade events and then hides the view. The view becomes visible only once both
 * GameAwake has finished and Ready has been called, in either order; TryWork then registers the
 * walk-pet social data and shows the pet names. Later facade events update the name labels, talk
 * bubbles, tip text and stamina label, show reward popups, and go back to the map view when a walk
 * stops. Chat messages are checked against the walk proxy's talk state. GameOnDestroy removes the
 * same listeners and the chat command that GameStart registered.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using melbeVo;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_WalkPet : ViewBasic
    {
        #region 定义

        #region
        private Transform _closeBtn;

        private Transform _info;
        private Transform _infoMain;
        private Text _infoMainText;
        private Transform _infoSub0;
        private Text _infoSub0Text;
        private Transform _infoSub1;
        private Text _infoSub1Text;
        private Transform _infoMeet0;
        private Text _infoMeet0Text;
        private Transform _infoMeet1;
        private Text _infoMeet1Text;

        private Transform _talk;
        private RectTransform _talkMain;
        private Text _talkMainText;
        private RectTransform _talkSub0;
        private Text _talkSub0Text;
        private RectTransform _talkSub1;
        private Text _talkSub1Text;
        private RectTransform _talkMeet0;
        private Text _talkMeet0Text;
        private RectTransform _talkMeet1;
        private Text _talkMeet1Text;

        private Text _tipText;

        private Text _petSp;

        /// <summary>
        /// One counter per pet position, indexed by pos.GetHashCode(). Each show or hide request
        /// bumps it, so a timed ShowTalk coroutine can tell whether a newer request has taken over
        /// its bubble. Five slots match the five positions handled here.
        /// </summary>
        private int[] _talkNodeShowID = new int[5];

        /// <summary>
        /// Full-screen blocker. It is shown while waiting for the chat room or for a walk to stop,
        /// and hidden by EventChatRoomEntered and ShowMapView.
        /// </summary>
        private Transform _mask;

        private Transform _testStart;
        private Transform _testQuit;
        #endregion

        #region _inited _ready
        /// <summary>
        /// Set as the last step of GameAwake. _ready is set by Ready. TryWork needs both flags, so
        /// whichever of the two happens second is the one that shows the view.
        /// </summary>
        private bool _inited = false;
        private bool _ready = false;
        #endregion

        #region  Proxy
        private GameProxy _gameProxy = null;
        /// <summary>
        /// Looked up from the facade on first use and cached. If the lookup returns null, the next
        /// access tries again. The three proxy properties below work the same way.
        /// </summary>
        private GameProxy TGameProxy
        {
            get
            {
                if(_gameProxy == null)
                {
                    _gameProxy = (GameProxy)facade.GetProxy(GameCommand.NAME);
                }
                return _gameProxy;
            }
        }

        private WalkPetProxy _walkPetProxy = null;
        private WalkPetProxy TWalkPetProxy
        {
            get
            {
                if (_walkPetProxy == null)
                {
                    _walkPetProxy = (WalkPetProxy)facade.GetProxy(WalkPetCommand.NAME);
                }
                return _walkPetProxy;
            }
        }

        private UI_WalkPetProxy _uiWalkPetProxy = null;
        private UI_WalkPetProxy TUIWalkPetProxy
        {
            get
            {
                if(_uiWalkPetProxy == null)
                {
                    _uiWalkPetProxy = (UI_WalkPetProxy)facade.GetProxy(UI_WalkPetCommand.NAME);
                }
                return _uiWalkPetProxy;
            }
        }

        private UI_CommonSocialProxy uiCommonSocialProxy = null;
        private UI_CommonSocialProxy TUICommonSocialProxy
        {
            get
            {
                if (uiCommonSocialProxy == null)
                {
                    uiCommonSocialProxy = (UI_CommonSocialProxy)facade.GetProxy(UI_CommonSocialCommand.NAME);
                }
                return uiCommonSocialProxy;
            }
        }
        #endregion
        #endregion

        #region MonoBehaviour
        protected override void GameAwake()
        {
            _closeBtn = transform.FindChild("Image/CloseBtn");
            // In simple mode, closing leaves for the home scene through WalkPet_LBSCloseWalkPet.
            // Otherwise it goes through OnClickStopWalk, which stops the walk first.
            if (UI_WalkPetProxy.IS_SIMPLE_WALK_PET)
            {
                PrefabInPrefab.GetChild(_closeBtn,
                    (x) =>
                    {
                        UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                        {
                            clickEvent = delegate(GameObject go)
                                {
                                    facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSCloseWalkPet.ToString()));
                                }
                        });
                    }
                    );
            }
            else
            {
                PrefabInPrefab.GetChild(_closeBtn,
                    (x) =>
                        {
                            UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                            {
                                clickEvent = OnClickStopWalk
                            });
                        }
                    );
            }
            _petSp = transform.FindChild("Image/PetSp").GetComponent<Text>();
            // Fills the stamina label right away. This must come after _petSp is assigned, because
            // EventRefreshPetSp writes to it directly and ignores its arguments.
            EventRefreshPetSp(null);

            _info = transform.FindChild("Info");
            _infoMain = _info.FindChild("PetMain");
            // Every name and talk node starts hidden. They are shown only by ShowOrHideOneName and
            // ShowTalk.
            _infoMain.gameObject.SetActive(false);
            _infoMainText = _infoMain.FindChild("Text").GetComponent<Text>();
            _infoSub0 = _info.FindChild("PetSub0");
            _infoSub0.gameObject.SetActive(false);
            _infoSub0Text = _infoSub0.FindChild("Text").GetComponent<Text>();
            _infoSub1 = _info.FindChild("PetSub1");
            _infoSub1.gameObject.SetActive(false);
            _infoSub1Text = _infoSub1.FindChild("Text").GetComponent<Text>();
            _infoMeet0 = _info.FindChild("PetMeet0");
            _infoMeet0.gameObject.SetActive(false);
            _infoMeet0Text = _infoMeet0.FindChild("Text").GetComponent<Text>();
            _infoMeet1 = _info.FindChild("PetMeet1");
            _infoMeet1.gameObject.SetActive(false);
            _infoMeet1Text = _infoMeet1.FindChild("Text").GetComponent<Text>();

            _talk = transform.FindChild("Talk");
            _talkMain = _talk.FindChild("PetMain") as RectTransform;
            _talkMain.gameObject.SetActive(false);
            _talkMainText = _talkMain.FindChild("Text").GetComponent<Text>();
            _talkSub0 = _talk.FindChild("PetSub0") as RectTransform;
            _talkSub0.gameObject.SetActive(false);
            _talkSub0Text = _talkSub0.FindChild("Text").GetComponent<Text>();
            _talkSub1 = _talk.FindChild("PetSub1") as RectTransform;
            _talkSub1.gameObject.SetActive(false);
            _talkSub1Text = _talkSub1.FindChild("Text").GetComponent<Text>();
            _talkMeet0 = _talk.FindChild("PetMeet0") as RectTransform;
            _talkMeet0.gameObject.SetActive(false);
            _talkMeet0Text = _talkMeet0.FindChild("Text").GetComponent<Text>();
            _talkMeet1 = _talk.FindChild("PetMeet1") as RectTransform;
            _talkMeet1.gameObject.SetActive(false);
            _talkMeet1Text = _talkMeet1.FindChild("Text").GetComponent<Text>();

            _tipText = transform.Find("bg/Text").GetComponent<Text>();
            _tipText.text = ConvertDataMgr.GetTextByID("543", string.Empty);

            //mask是一开始点击按钮的时候，此时服务器还没有返回宠物的初始化的数据，如果不加mask，将会有按钮错乱的问题。
            _mask = this.transform.FindChild("Mask");
            // If the chat room was already entered before this view woke, the mask is skipped.
            // Otherwise it stays up until EventChatRoomEntered hides it.
            _mask.gameObject.SetActive(!TWalkPetProxy._chatRoomEntered);

            _testStart = transform.FindChild("Test/Start");
            PrefabInPrefab.GetChild(_testStart,
                (x) =>
                {
                    UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                    {
                        text = "开始寻宝",
                        clickEvent = delegate(GameObject go)
                        {
                            // In simple mode the first mine of the last map response is used as
                            // the treasure. The press does nothing while there is no map response
                            // or no mines. Hiding the start button stops a second press from
                            // sending another start.
                            if (UI_WalkPetProxy.IS_SIMPLE_WALK_PET)
                            {
                                if (UI_WalkPetProxy.mapRsp == null || UI_WalkPetProxy.mapRsp.mines == null || UI_WalkPetProxy.mapRsp.mines.Count <= 0)
                                { return; }
                                _testStart.gameObject.SetActive(false);
                                facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSSearchTreaure.ToString(), UI_WalkPetProxy.mapRsp.mines[0].id.ToString()));
                            }
                            else
                            {
                                // Outside simple mode the fixed treasure id "1" is sent.
                                // EventLBSSearchTreasure parses either form the same way.
                                facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSSearchTreaure.ToString(), "1"));
                            }
                        }
                    });
                }
                );
            _testQuit = transform.FindChild("Test/Quit");
            // The quit test button is shown only outside simple mode. It raises the same close
            // event as the simple-mode close button.
            _testQuit.gameObject.SetActive(!UI_WalkPetProxy.IS_SIMPLE_WALK_PET);
            UGUIEventListener.Get(_testQuit.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.None).onClick += delegate(GameObject go)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSCloseWalkPet.ToString()));
            };

            // Each subscription here has a matching RemoveEvent in GameOnDestroy, so any handler
            // added or removed must be changed in both places.
            facade.AddEvent(Event_Enum.UIWalkPet_ShowTalk.ToString(), EventShowTalk);
            facade.AddEvent(Event_Enum.UIWalkPet_ShowOrHideName.ToString(), EventShowOrHideName);
            facade.AddEvent(Event_Enum.UIWalkPet_ShowTip.ToString(), EventShowTip);
            facade.AddEvent(Event_Enum.WalkPet_WalkStopNotice.ToString(), EventWalkStopNotice);
            facade.AddEvent(Event_Enum.UIWalkPet_WalkRewardNotice.ToString(), EventRewardNotice);
            facade.AddEvent(Event_Enum.UIWalkPet_ShowReadyRewards.ToString(), EventShowReadyRewards);
            facade.AddEvent(Event_Enum.MyChatMsg.ToString(), EventMyChatMsg);
            facade.AddEvent(Event_Enum.WalkPet_LBSSearchTreaure.ToString(), EventLBSSearchTreasure);
            facade.AddEvent(Event_Enum.WalkPet_LBSCloseWalkPet.ToString(), EventLBSCloseWalkPet);
            facade.AddEvent(Event_Enum.Chat_Room_Entered.ToString(), EventChatRoomEntered);
            facade.AddEvent(Event_Enum.WalkPet_RefreshPetSp.ToString(), EventRefreshPetSp);
            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);

            // The view hides itself until TryWork can activate it. If Ready ran earlier, the
            // TryWork call below is the one that opens it.
            this.gameObject.SetActive(false);
            this._inited = true;
            TryWork();
        }

        protected override void GameStart()
        {
            facade.RegisterCmd(typeof(UI_ChatCommand), UI_ChatCommand.NAME);
            // Opens the chat command for the walk room type. Entering the room is what later lifts
            // the mask through Chat_Room_Entered.
            facade.ExecuteCmd(new GameEvent(UI_ChatCommand.NAME, Enum_ChatRoomType.WALK));
        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            // Removes the chat command registered in GameStart before dropping the event handlers.
            facade.RemoveCmd(UI_ChatCommand.NAME);

            facade.RemoveEvent(Event_Enum.UIWalkPet_ShowTalk.ToString(), EventShowTalk);
            facade.RemoveEvent(Event_Enum.UIWalkPet_ShowOrHideName.ToString(), EventShowOrHideName);
            facade.RemoveEvent(Event_Enum.UIWalkPet_ShowTip.ToString(), EventShowTip);
            facade.RemoveEvent(Event_Enum.WalkPet_WalkStopNotice.ToString(), EventWalkStopNotice);
            facade.RemoveEvent(Event_Enum.UIWalkPet_WalkRewardNotice.ToString(), EventRewardNotice);
            facade.RemoveEvent(Event_Enum.UIWalkPet_ShowReadyRewards.ToString(), EventShowReadyRewards);
            facade.RemoveEvent(Event_Enum.MyChatMsg.ToString(), EventMyChatMsg);
            facade.RemoveEvent(Event_Enum.WalkPet_LBSSearchTreaure.ToString(), EventLBSSearchTreasure);
            facade.RemoveEvent(Event_Enum.WalkPet_LBSCloseWalkPet.ToString(), EventLBSCloseWalkPet);
            facade.RemoveEvent(Event_Enum.Chat_Room_Entered.ToString(), EventChatRoomEntered);
            facade.RemoveEvent(Event_Enum.WalkPet_RefreshPetSp.ToString(), EventRefreshPetSp);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);
        }
        #endregion

        #region public
        /*
         *这个函数里唯一的内容是设置激活状态，其他的应该是在设置激活状态前后就准备好的
         *显示界面，以及检测名字状态
         */
        private void TryWork()
        {
            // Does nothing until both the GameAwake work and Ready have happened, so calling it
            // early is harmless.
            if (!_inited || !_ready) { return; }
            CommonDataMgr.RegisterCommonSocial(new CommonSocialDataUI()
            {
                type = Enum_PetOutType.WalkPet
            });
            this.gameObject.SetActive(true);
            // Shows the names of every non-meet pet in the proxy's pet list. NameType.All leaves
            // out the Meet0 and Meet1 positions.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_ShowOrHideName.ToString(), true, UI_WalkPetProxy.NameType.All));
        }

        public void Ready()
        {
            // Marks the view ready from outside. If GameAwake has not run yet, the view opens when
            // it finishes.
            _ready = true;
            TryWork();
        }
        #endregion

        #region 事件
        private bool EventRefreshPlayerInfo(object[] args)
        {
            // Expects a single argument that is a list of player-info changes. A missing or empty
            // list is ignored.
            if (args == null || args.Length != 1) { return true; }
            List<Enum_PlayerInfoChange> list = (List<Enum_PlayerInfoChange>)args[0];
            if (list == null || list.Count <= 0) { return true; }
            foreach (var item in list)
            {
                switch(item)
                {
                    // Only pet stamina changes matter here. If the same change appears several
                    // times, the label is refreshed once for each.
                    case Enum_PlayerInfoChange.PetSpChange:
                        EventRefreshPetSp(null);
                        break;
                }
            }
            return true;
        }

        private bool EventRefreshPetSp(object[] args)
        {
            // Reads the current pet's sp, so it shows the value at the time of the event, not a
            // value carried in the arguments.
            _petSp.text = string.Format("疲劳度：{0}", GameProxy.m_PlayerInfo.GetCurPet().sp);
            return true;
        }

        private bool EventLBSSearchTreasure(object[] args)
        {
            // The single argument is a comma-separated id string. For example "12,7" is split into
            // uints, and only the first one, 12, is sent as mine_id.
            if (args == null || args.Length != 1) { return true; }
            var treasure_id = (string)args[0];
            // The location is fetched asynchronously. The start request and the WalkPet_Start
            // event both happen inside the callback, so nothing is sent until a position arrives.
            GameProxy.GetMyLocation(
                (pos) =>
                {
                    C2S_SNS_WALK_START_REQ data = new C2S_SNS_WALK_START_REQ();
                    data.execute(new C2S_SNS_WALK_START_REQ.SnsWalkStartReqData()
                    {
                        mine_id = UIHelper.StringToTArray<uint>(treasure_id,',')[0],
                        location = pos
                    });
                    facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_Start.ToString()));
                }
            );
            return true;
        }

        private void OnClickStopWalk(GameObject go)
        {
            // The mask goes up first, so no other button can be pressed while the stop is pending.
            // Within this file it comes down only through ShowMapView.
            _mask.gameObject.SetActive(true);
            if (WalkPetProxy.WalkPetRuning)
            {
                // While the pet is walking, the quit request is sent. In this file,
                // EventWalkStopNotice is where ShowMapView is called after a stop.
                new C2S_SNS_WALK_QUIT_REQ().execute();
            }
            else  //如果宠物已经停下了，则不发协议
            {
                ShowMapView();
            }
        }

        private bool EventMyChatMsg(object[] args)
        {
            // Expects the sent chat text as the only argument. Empty or malformed messages are
            // dropped before the talk check.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            string msg = (string)args[0];
            if (string.IsNullOrEmpty(msg))
            {
                return true;
            }
            CheckPlayerTalk(msg);
            return true;
        }

        private bool EventShowTalk(object[] args)
        {
            // The argument layout is [position, isShow, content, duration]. A hide request needs
            // only the first two. A show request with fewer than four arguments is ignored, and no
            // counter is changed.
            if (args == null || args.Length < 2)
            {
                return true;
            }
            var pos = (WalkPetPet.PetPos)(int)args[0];
            var isShow = (bool)args[1];
            var content = string.Empty;
            var len = 0f;
            if (isShow)
            {
                if (args.Length < 4)
                {
                    return true;
                }
                content = (string)args[2];
                len = (float)args[3];
            }

            // The counter is bumped for hides too. For example, a show with duration 2 gets id 1;
            // if another show arrives within 2 seconds it gets id 2, and when the first coroutine
            // wakes it sees 2 ≠ 1 and leaves the newer bubble alone.
            _talkNodeShowID[pos.GetHashCode()]++;
            var id = _talkNodeShowID[pos.GetHashCode()];

            // The coroutine is started by its method name and receives the request as a single
            // TalkData object.
            StartCoroutine("ShowTalk",new UI_WalkPetProxy.TalkData(){
                pos = pos,
                content = content,
                isShow = isShow,
                len = len,
                id = id
            });

            return true;
        }

        private bool EventShowReadyRewards(object[] args)
        {
            // Shows the rewards that were held back earlier. The queue is cleared before the popup
            // opens, so a repeated event does not show them twice.
            if(TUIWalkPetProxy._rewardsReadyToShow.Count > 0)
            {
                List<dropData> dataList = ConvertDataMgr.Res2DropData(TUIWalkPetProxy._rewardsReadyToShow, false);
                TUIWalkPetProxy._rewardsReadyToShow.Clear();
                CommonDataMgr.GetSocialReward(new GetRewardData()
                {
                    isChangeLayer = true,
                    parent = GameConfig.CANVAS.gameObject,
                    drop_list = dataList,
                    title_content = ConvertDataMgr.GetTextByID("374", string.Empty),
                    button1Name = ConvertDataMgr.GetTextByID("544", string.Empty),
                    isAutoQuit = true,
                    quitTime = 3,
                    target = UI_CommonSocialProxy.targetTrans
                });
            }
            return true;
        }

        private bool EventRewardNotice(object[] args)
        {
            // The single argument is the reward notice from the server.
            if (args == null || args.Length != 1)
            {
                return true;
            }

            SNS_WALK_REWARD_NOTICE data = (SNS_WALK_REWARD_NOTICE)args[0];
            // A notice with no items changes nothing.
            if (data.res_list.Count <= 0) { return true; }
            // The items are always passed to AddRewards, with the second argument true exactly
            // when ReadyShowRewards is false. A popup is shown right away only when
            // ReadyShowRewards is true; otherwise the method returns after storing them.
            TUIWalkPetProxy.AddRewards(data.res_list, !TUIWalkPetProxy.ReadyShowRewards);
            if (!TUIWalkPetProxy.ReadyShowRewards) { return true; }
            JerryDebug.LogMsg(data);
            List<dropData> dropDataList = ConvertDataMgr.Res2DropData(data.res_list, false);
            CommonDataMgr.GetSocialReward(new GetRewardData()
            {
                isChangeLayer = true,
                parent = GameConfig.CANVAS.gameObject,
                drop_list = dropDataList,
                title_content = ConvertDataMgr.GetTextByID("374", string.Empty),
                button1Name = ConvertDataMgr.GetTextByID("544", string.Empty),
                isAutoQuit = true,
                quitTime = 3,
                target = UI_CommonSocialProxy.targetTrans
            });

            return true;
        }

        private bool EventWalkStopNotice(object[] args)
        {
            // The single argument is the stop notice. The mask goes up before anything else and is
            // lowered by ShowMapView at the end.
            if (args == null || args.Length != 1)
            {
                return true;
            }

            _mask.gameObject.SetActive(true);
            SNS_WALK_STOP_NOTICE data = (SNS_WALK_STOP_NOTICE)args[0];
            // Only a connection timeout and too little pet stamina produce a message. Any other
            // reason stops silently.
            switch (data.reason)
            {
                case WALK_QUIT_REASON.WALK_QUIT_CONNECT_TIMEOUT:
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("545", string.Empty), null);
                    break;
                case WALK_QUIT_REASON.WALK_QUIT_PET_SP_NOT_ENOUGH:
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("546", string.Empty), null);
                    break;
            }

            // Rewards collected over the whole walk are shown once in a single popup, and the
            // social tips are hidden first. The list is copied before being cleared right after,
            // so the popup keeps its own entries.
            if(TUICommonSocialProxy.addUpRewards != null && TUICommonSocialProxy.addUpRewards.Count > 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Social_ShowOrHideTips.ToString(), false));
                CommonDataMgr.GetSocialReward(new GetRewardData()
                {
                    isChangeLayer = true,
                    parent = GameConfig.CANVAS.gameObject,
                    drop_list = CopyDropData(TUICommonSocialProxy.addUpRewards),
                    title_content = ConvertDataMgr.GetTextByID("374", string.Empty),
                    button1Name = ConvertDataMgr.GetTextByID("544", string.Empty),
                    isAutoQuit = true,
                    quitTime = 3,
                    isFlyToUp = true
                });

                TUICommonSocialProxy.addUpRewards.Clear();
            }

            // Every stop notice ends by going back to the map view, whether or not there were
            // rewards.
            ShowMapView();
            return true;
        }

        private bool EventShowTip(object[] args)
        {
            // Replaces the bottom tip text with the single string argument.
            if (args == null || args.Length != 1)
            {
                return true;
            }
            var tip = (string)args[0];
            _tipText.text = tip;

            return true;
        }

        private bool EventShowOrHideName(object[] args)
        {
            // The argument layout is [isShow, name type as int]. Anything after the second
            // argument is ignored.
            if (args == null || args.Length < 2)
            {
                return true;
            }
            var isShow = (bool)args[0];
            var type = (UI_WalkPetProxy.NameType)(int)args[1];

            ShowOrHideName(isShow, type);
            return true;
        }

        private bool EventChatRoomEntered(object[] args)
        {
            // Entering the chat room is the point where buttons become safe to use, so the startup
            // mask is lifted here.
            _mask.gameObject.SetActive(false);
            return true;
        }

        private bool EventLBSCloseWalkPet(object[] args)
        {
            // Registers the home command and loads the first entry of the game proxy's scene list.
            // An empty myScene list would throw here.
            facade.RegisterCmd(typeof(HomeCommand), HomeCommand.NAME);
            var sceneVO = TGameProxy.myScene[0];
            BundleKit.CreateScene(typeof(HomeCommand), sceneVO.bundle, sceneVO.scene, CMD_Enum.HomeScene, false, null, true);
            return true;
        }
        #endregion

        #region 私有
        //复制掉落物体，防止数据持续作用
        private List<dropData> CopyDropData(List<dropData> list)
        {
            // Builds a new dropData for each element, copying its five fields. resVO is assigned
            // as it is. An empty input gives an empty list.
            List<dropData> res = new List<dropData>();
            foreach (var item in list)
            {
                res.Add(new dropData()
                {
                    amount = item.amount,
                    dropType = item.dropType,
                    dropItemID = item.dropItemID,
                    level = item.level,
                    resVO = item.resVO
                });
            }
            return res;
        }

        //返回地图
        private void ShowMapView()
        {
            DebugTool.LogOrange("返回,显示地图");
            // Hands the screen back to the map through the SDK and lowers the mask. It then asks
            // the server for the map around the current position once the location callback fires.
            SDK_PluginMgr.EnterMapView();

            _mask.gameObject.SetActive(false);
            GameProxy.GetMyLocation((pos) =>
                {
                    C2S_SNS_WALK_QUERY_MAP_REQ req = new C2S_SNS_WALK_QUERY_MAP_REQ();
                    req.execute(new C2S_SNS_WALK_QUERY_MAP_REQ.SnsWalkQueryMapReqData()
                    {
                        location = pos
                    });
                }
            );
        }

        //发送消息的时候判断是否要播放对话，在行走主要寻宝对话与话平台之间无关，因为这个是在临界面提供的功能。
        //但后面有可能增加走累了休息的平台话，这时就冲突了。
        private void CheckPlayerTalk(string content)
        {
            // What a chat message does depends on the walk proxy's talk state. In any state not
            // listed here the message changes nothing.
            switch (TWalkPetProxy._petTalkState)
            {
                case WalkPetProxy.PetTalkState.Free:
                    //这里检测是否由特点的字，是的话播放宠物的特点话
                    var res = TUIWalkPetProxy.CheckInter(content);
                    // A non-empty reply from CheckInter makes the player's own pet (Main) say it
                    // for 2 seconds, through the same path as a talk event.
                    if (!string.IsNullOrEmpty(res))
                    {
                        EventShowTalk(new object[]{
                                WalkPetPet.PetPos.Main,
                                true,
                                res,
                                2f
                            });
                    }
                    break;
                case WalkPetProxy.PetTalkState.WaitPlayerInterAsk:
                    // This is a substring match against the expected answer text. For example, if
                    // the answer text is "hello", the message "oh hello there" completes the
                    // interaction.
                    if (content.Contains(ConvertDataMgr.GetTextByID(TWalkPetProxy._curDialogAsk.ans, string.Empty)))
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_FinishInter.ToString()));
                    }
                    break;
                case WalkPetProxy.PetTalkState.WaitPlayerInterMeet:
                    // Same rule as the ask case, but checked against the current meeting dialog's
                    // answer.
                    if (content.Contains(ConvertDataMgr.GetTextByID(TWalkPetProxy._curDialogMeet.ans, string.Empty)))
                    {
                        facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_FinishInter.ToString()));
                    }
                    break;
            }
        }

        //控制显示是否需要显示头顶的名字
        private void ShowOrHideName(bool isShow, UI_WalkPetProxy.NameType type)
        {
            //隐藏的情况只判断场景尸体的几个
            if (isShow == false)
            {
                // Hiding does not need the pet list. Each type maps to fixed positions, and All
                // covers Main, Sub0 and Sub1 but not the meet positions.
                switch (type)
                {
                    case UI_WalkPetProxy.NameType.Meet:
                        ShowOrHideOneName(isShow, WalkPetPet.PetPos.Meet0);
                        ShowOrHideOneName(isShow, WalkPetPet.PetPos.Meet1);
                        break;
                    case UI_WalkPetProxy.NameType.All:
                        ShowOrHideOneName(isShow, WalkPetPet.PetPos.Main);
                        ShowOrHideOneName(isShow, WalkPetPet.PetPos.Sub0);
                        ShowOrHideOneName(isShow, WalkPetPet.PetPos.Sub1);
                        break;
                    case UI_WalkPetProxy.NameType.AllExceptMy:
                        ShowOrHideOneName(isShow, WalkPetPet.PetPos.Sub0);
                        ShowOrHideOneName(isShow, WalkPetPet.PetPos.Sub1);
                        break;
                    case UI_WalkPetProxy.NameType.JustMy:
                        ShowOrHideOneName(isShow, WalkPetPet.PetPos.Main);
                        break;
                }
            }
            else
            {
                // Showing goes through the pets that actually exist, so empty positions stay
                // hidden. AllExceptMy and JustMy compare the pet owner's id with the local
                // player's id.
                foreach (WalkPetProxy.PetCreateInfo i in TWalkPetProxy.PetList)
                {
                    switch (type)
                    {
                        case UI_WalkPetProxy.NameType.Meet:
                            if (i.pos == WalkPetPet.PetPos.Meet0 || i.pos == WalkPetPet.PetPos.Meet1)
                            {
                                ShowOrHideOneName(isShow, i.pos, i);
                            }
                            break;
                        case UI_WalkPetProxy.NameType.All:
                            if (i.pos != WalkPetPet.PetPos.Meet0 && i.pos != WalkPetPet.PetPos.Meet1)
                            {
                                ShowOrHideOneName(isShow, i.pos, i);
                            }
                            break;
                        case UI_WalkPetProxy.NameType.AllExceptMy:
                            if (i.pos != WalkPetPet.PetPos.Meet0 && i.pos != WalkPetPet.PetPos.Meet1 && i.mate.id != GameProxy.m_PlayerInfo.playervo.id)
                            {
                                ShowOrHideOneName(isShow, i.pos, i);
                            }
                            break;
                        case UI_WalkPetProxy.NameType.JustMy:
                            // JustMy does not filter by position, so any listed pet owned by the
                            // local player gets its name shown.
                            if (i.mate.id == GameProxy.m_PlayerInfo.playervo.id)
                            {
                                ShowOrHideOneName(isShow, i.pos, i);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// info is required when isShow is true, because the label is built from its mate data.
        /// Hide calls leave it null.
        /// </summary>
        private void ShowOrHideOneName(bool isShow, WalkPetPet.PetPos pos, WalkPetProxy.PetCreateInfo info = null)
        {
            Transform node = null;
            Text textNode = null;
            switch (pos)
            {
                case WalkPetPet.PetPos.Main:
                    node = _infoMain;
                    textNode = _infoMainText;
                    break;
                case WalkPetPet.PetPos.Meet0:
                    node = _infoMeet0;
                    textNode = _infoMeet0Text;
                    break;
                case WalkPetPet.PetPos.Meet1:
                    node = _infoMeet1;
                    textNode = _infoMeet1Text;
                    break;
                case WalkPetPet.PetPos.Sub0:
                    node = _infoSub0;
                    textNode = _infoSub0Text;
                    break;
                case WalkPetPet.PetPos.Sub1:
                    node = _infoSub1;
                    textNode = _infoSub1Text;
                    break;
            }
            // A position not handled in the switch is ignored, so the node lookup never touches a
            // null node.
            if (node == null)
            {
                return;
            }
            node.gameObject.SetActive(isShow);
            if(isShow)
            {
                // The label has two lines, for example "Lv.5" on the first line and the pet's name
                // on the second.
                textNode.text = string.Format("Lv.{0}\n{1}", info.mate.lev, info.mate.name);
            }
        }

        /// <summary>
        /// Picks the bubble for the requested position. Bubbles for the player-side positions end
        /// at x scale −1, which mirrors them horizontally, while the meet positions use normal
        /// scale.
        /// </summary>
        private IEnumerator ShowTalk(UI_WalkPetProxy.TalkData data)
        {
            RectTransform node = null;
            Text textNode = null;
            Vector3 tar = Vector3.one;
            switch (data.pos)
            {
                case WalkPetPet.PetPos.Main:
                    node = _talkMain;
                    textNode = _talkMainText;
                    tar = new Vector3(-1, 1, 1);
                    break;
                case WalkPetPet.PetPos.Sub0:
                    node = _talkSub0;
                    textNode = _talkSub0Text;
                    tar = new Vector3(-1, 1, 1);
                    break;
                case WalkPetPet.PetPos.Sub1:
                    node = _talkSub1;
                    textNode = _talkSub1Text;
                    tar = new Vector3(-1, 1, 1);
                    break;
                case WalkPetPet.PetPos.Meet0:
                    node = _talkMeet0;
                    textNode = _talkMeet0Text;
                    tar = Vector3.one;
                    break;
                case WalkPetPet.PetPos.Meet1:
                    node = _talkMeet1;
                    textNode = _talkMeet1Text;
                    tar = Vector3.one;
                    break;
            }
            if (node == null)
            {
                yield break;
            }
            // A hide request closes the bubble at once. Because EventShowTalk already bumped the
            // counter, any earlier timed show will not touch it again.
            if (!data.isShow)
            {
                node.gameObject.SetActive(false);
                yield break;
            }
            node.gameObject.SetActive(true);
            // Moving the bubble to the last sibling draws it above the other bubbles. It starts at
            // zero scale so that the tween below can grow it.
            node.transform.SetAsLastSibling();
            node.localScale = Vector3.zero;

            textNode.text = data.content;
            LayoutRebuilder.ForceRebuildLayoutImmediate(textNode.transform as RectTransform);  //这一步是强制刷新布局，获得更新尺寸（之前直接sizeChanged是异步的）
            // The bubble height is the rebuilt text height plus 34. For example, text 60 high
            // gives a bubble 94 high, with the text placed at y = 24.
            node.sizeDelta = new Vector2(node.sizeDelta.x, (textNode.transform as RectTransform).sizeDelta.y + 34);
            textNode.transform.localPosition = new Vector3(textNode.transform.localPosition.x, 24, 0);
            // Stops any scale tween still running from an earlier show on this node. Waiting for
            // the end of the frame lets the layout change apply before the pop-in starts.
            iTween.Stop(node.gameObject, "ScaleTo");
            yield return new WaitForEndOfFrame();
            iTween.ScaleTo(node.gameObject,
                iTween.Hash(
                    "scale", tar,
                    "time",0.5f,
                    "easeType", iTween.EaseType.easeOutBack
                    )
                );

            // A duration of zero or less keeps the bubble open until a hide request arrives.
            // Otherwise it closes after the delay, but only if no newer request for this position
            // has arrived since.
            if (data.len > 0)
            {
                yield return new WaitForSeconds(data.len);
                if (_talkNodeShowID[data.pos.GetHashCode()] == data.id)
                {
                    node.gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }
}
