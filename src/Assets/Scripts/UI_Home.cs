/*
 * Drives the pet game's home screen. GameAwake finds child nodes, subscribes handlers on the
 * facade's event dispatcher, registers commands and starts the InitHomeNode coroutine;
 * GameOnDestroy removes the same subscriptions and commands. TryWork does its work only once three
 * flags are all true: _inited (end of GameAwake), _ready (Ready()) and the static _homeNodeInited
 * (end of InitHomeNode), so whichever of those calls comes last triggers it. TryWork refreshes the
 * pet head and level bar, pushes red-dot state to the home nodes, and chooses at most one
 * follow-up screen from level-up, a pending guide or the player's back-to data, which it then
 * clears. Red dots travel as ChangeTipState events carrying a node name and a
 * ClientRedPoint.RedPointData, and button clicks arrive as OnBtnClick events routed by the clicked
 * GameObject's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace melbeVo
{
    //主场的UI
    public class UI_Home : ViewBasic
    {
        #region 界面结点
        /// <summary>
        /// Root of the pet info panel at "ML/PetInfo/PetInfo"; GameAwake looks up m_PetHead,
        /// m_PetExp and m_PetLev relative to it, so it must be found first.
        /// </summary>
        private Transform m_PetInfoBtn;
        private Transform m_PetHead;
        private Image m_PetExp;
        private Text m_PetLev;
        //================
        Animation _RaiseBtnShakeAnim;

        #endregion
        /// <summary>
        /// Full-screen blocker; GameAwake turns it on only when no object tagged "Player" exists
        /// yet, EventDogCreated turns it off, and EventShowOrHideMask sets it directly.
        /// </summary>
        Transform _Mask;
        //宠物房间
        Transform _farmState;
        #region 流程控制变量
        //是否初始化完成
        private bool _inited;
        //是否准备完成
        private bool _ready;
        #endregion

        #region 数据变量

        /// <summary>
        /// Trainer icon parent, looked up lazily on the first ChangeTrainerBtn call and reused
        /// after that.
        /// </summary>
        Transform m_trainerParent;

        #endregion

        public UI_Home()
        {
        }

        #region 生命周期管理

        /// <summary>
        /// Cache behind the TGameProxy property, filled on first access from the facade.
        /// </summary>
        GameProxy _gameProxy;
        /// <summary>
        /// Third TryWork gate. It is static, so GameOnDestroy resets it and each new home screen
        /// must wait for its own InitHomeNode run before TryWork proceeds.
        /// </summary>
        public static bool _homeNodeInited = false;
        /// <summary>
        /// Running sum of the values each home node passes to its initFunc callback; InitHomeNode
        /// stays in its WaitUntil for as long as this sum is not zero.
        /// </summary>
        int _homeNodeInitId = 0;
        /// <summary>
        /// Lets the Battle button register a stage only once; a click clears it, and the
        /// ResetCanClickState event sets it back.
        /// </summary>
        bool _canClickBattle = true;

        /// <summary>
        /// Lookups and subscriptions happen here, and GameOnDestroy undoes every subscription by
        /// the same event name, so add or remove events in both places together.
        /// </summary>
        protected override void GameAwake()
        {
            //按钮
            m_PetInfoBtn = transform.FindChild("ML/PetInfo/PetInfo");
            // Searched under the pet info button rather than the screen root, so these paths are
            // relative to "ML/PetInfo/PetInfo".
            m_PetHead = m_PetInfoBtn.FindChild("HeadMask/Head");
            m_PetExp = m_PetInfoBtn.FindChild("Exp").GetComponent<Image>();
            m_PetLev = m_PetInfoBtn.FindChild("Lv").GetComponent<Text>();

            // The raise button's shake animation starts disabled; UpdateSwapAnim switches it on
            // and off every frame.
            _RaiseBtnShakeAnim = transform.FindChild("BC/Raise/Icon").GetComponent<Animation>();
            _RaiseBtnShakeAnim.enabled = false;
            UI_FarmState.AddNode(transform.FindChild("BC/Farm/FarmState"));
            //未播放新手动画前屏蔽操作
            //==========================
            _Mask = transform.FindChild("Mask");
            // Input is blocked while no "Player"-tagged object exists; EventDogCreated later hides
            // the mask.
            _Mask.gameObject.SetActive(GameObject.FindGameObjectWithTag("Player") == null);
            //==========================
            //注册事件
            ((IEventDispatcher)facade).AddEvent(Event_Enum.Pet_ClickHomeUI.ToString(), EventClickHomeUI);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.Home_YardPetCreated.ToString(), EventDogCreated);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.ResetCanClickState.ToString(), EventResetCanClickBattle);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.UIHome_StartCollectGuider.ToString(), EventStartCollectGuider);
            ((IEventDispatcher)facade).AddEvent(UI_HomeNode.NodeEventType.OnBtnClick.ToString(), EventOnBtnClick);
            ((IEventDispatcher)facade).AddEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);

            ((IEventDispatcher)facade).AddEvent(Event_Enum.UIHome_ShowOrHideMask.ToString(), EventShowOrHideMask);
            //==========================
            //注册命令集
            UI_MouseEffectMediator.RegisterMouseEffect();
            // Each command is registered under its NAME and then run at once; GameOnDestroy
            // removes it under the same NAME.
            facade.RegisterCmd(typeof(UI_PetAddExpCommand), UI_PetAddExpCommand.NAME);//加经验命令
            facade.ExecuteCmd(new GameEvent(UI_PetAddExpCommand.NAME));
            facade.RegisterCmd(typeof(SceneTriggerCommand), SceneTriggerCommand.NAME);
            // The scene trigger command is set up the same way as the experience command:
            // register, then execute right away.
            facade.ExecuteCmd(new GameEvent(SceneTriggerCommand.NAME));
            //==========================

            //==========================
            //多语言更新
            StartCoroutine(InitHomeNode());

            // InitHomeNode was started just before this. A coroutine runs synchronously only up to
            // its first yield, so _homeNodeInited is still false when the TryWork below runs, and
            // the coroutine's own TryWork call completes the start-up later.
            TranslateStaticLabel();

            // _inited has to be set before this TryWork call. If Ready() and node init have
            // already happened, this call is the one that does the work.
            _inited = true;
            // Static flag published for other code to check that the home screen has run its awake
            // step.
            UI_HomeProxy._uiHomeAwaked = true;
            TryWork();
            //red_dot
            TrainerTip();
        }
        // Use this for initialization
        protected override void GameStart()
        {
        }
        // Update is called once per frame
        protected override void GameUpdate()
        {
            // Re-evaluated every frame so the shake follows the pet's state without needing an
            // event.
            UpdateSwapAnim();
        }
        /// <summary>
        /// Mirrors GameAwake. Each RemoveEvent must use the same name and handler that GameAwake
        /// passed to AddEvent.
        /// </summary>
        protected override void GameOnDestroy()
        {
            // Cleared so a later home screen instance does not pass its TryWork gate before its
            // own nodes are built.
            _homeNodeInited = false;
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Pet_ClickHomeUI.ToString(), EventClickHomeUI);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshPlayerInfo);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Home_YardPetCreated.ToString(), EventDogCreated);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.ResetCanClickState.ToString(), EventResetCanClickBattle);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.UIHome_StartCollectGuider.ToString(), EventStartCollectGuider);
            ((IEventDispatcher)facade).RemoveEvent(UI_HomeNode.NodeEventType.OnBtnClick.ToString(), EventOnBtnClick);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
            ((IEventDispatcher)facade).RemoveEvent(Event_Enum.UIHome_ShowOrHideMask.ToString(), EventShowOrHideMask);

            //销毁界面时，注销命令
            facade.RemoveCmd(UI_MouseEffectCommand.NAME);
            // Removes the mouse effect, add-exp and scene trigger commands; the lucky wheel, VIP,
            // leaderboard, sign-in and farm commands registered elsewhere in this class are not
            // removed here.
            facade.RemoveCmd(UI_PetAddExpCommand.NAME);
            facade.RemoveCmd(SceneTriggerCommand.NAME);
        }
        //准备完毕，调用此方法
        public void Ready()
        {
            // Called from outside once the screen may start; it runs the same gated TryWork as the
            // other two callers.
            _ready = true;
            TryWork();
        }
        //中转
        void TryWork()
        {
            // Returns early until all three start-up steps are done, so the refreshes below never
            // run on unbuilt nodes or unloaded data.
            if (!_inited || !_ready || !_homeNodeInited) return;

            // The head, level and experience refreshes and InitHomeNodeData run every time the
            // gate passes.
            RefreshPetHead();
            RefreshPetLevExp();
            // The follow-up chain below is an if/else ladder, so at most one of level-up, the
            // pending guide or the back-to screen starts per call.
            InitHomeNodeData();
            //升级检查,引导检查
            //1.升级检查，数据提示（检查级别礼包，）
            //2.引导（）
            //3.触发界面（宠物大喊评价宠物,打卡）
            if (UI_LevUpMediator.IsLevUpDirty())
            {
                // A pending level-up takes precedence and skips both the guide and the back-to
                // handling.
                UI_LevUpMediator.CheckLevUp();
            }
            else if (UI_LevUpProxy.m_HaveOtherSceneGuide)
            {
                // The flag is cleared before CheckDirtyGuider so the pending guide is triggered
                // only once.
                UI_LevUpProxy.m_HaveOtherSceneGuide = false;
                GameGuiderMediator.CheckDirtyGuider();
            }
            else if (GameProxy.m_PlayerInfo.m_backToData != null && GameProxy.m_PlayerInfo.m_backToData.curBackToState != Enum_BackToState.None)
            {
                //出自竞技场
                var str = (GameProxy.m_PlayerInfo.m_backToData.backArgs == null)
                    ? string.Empty : GameProxy.m_PlayerInfo.m_backToData.backArgs.ToString();
                // backArgs is matched as text against command names, with match and PVP checked
                // first. Null args become an empty string, which matches none of them, so control
                // falls to the state-based branch.
                if (str.Contains(UI_MatchCommand.NAME) || str.Contains(UI_PVPChallengeCommand.NAME))
                {
                    ToArena();
                }
                //获取提示
                else if (str.Contains(UI_GetTipCommand.NAME))
                {
                    // Returning from the tip screen reopens it with a null argument.
                    CommonDataMgr.RegisterGetTipCommand(null);
                }
                //训练师
                else if (str.Contains(TrainerCommand.NAME))
                {
                    TrainerMediator.ShowTrainer();
                }
                else
                {
                    //出自换装备
                    if (GameProxy.m_PlayerInfo.m_backToData.curBackToState == Enum_BackToState.ToFeed)
                    {
                        // Return state ToFeed reopens the raise screen in Enter mode; ToTrain
                        // below opens it in Train mode.
                        var data = new UI_RaisePet.RaisePetInitData();
                        data.enter_type = UI_RaisePetProxy.RaiseState.Enter;
                        data.extra_par = UI_RaisePetProxy.ExtraPar.None;
                        UI_RaisePetMediator.RegisterRaise(data);
                    }
                    else if (GameProxy.m_PlayerInfo.m_backToData.curBackToState == Enum_BackToState.ToTrain)
                    {
                        // Same raise data as the ToFeed branch except enter_type is Train.
                        var data = new UI_RaisePet.RaisePetInitData();
                        data.enter_type = UI_RaisePetProxy.RaiseState.Train;
                        data.extra_par = UI_RaisePetProxy.ExtraPar.None;
                        UI_RaisePetMediator.RegisterRaise(data);
                    }
                }
            }
            // Back-to data is consumed here on every pass through the gate, whether or not a
            // branch used it; IE_AfterWork then normally sees null.
            GameProxy.m_PlayerInfo.m_backToData = null;

            // Started by its method name as a string, which allows it to be stopped by the same
            // name.
            StartCoroutine("IE_AfterWork");
        }
        //检测是否存在需要用户手动选择，还没提交的选择
        IEnumerator IE_AfterWork()
        {
            // Waits two frames before resetting the scale and one more before the checks, so the
            // follow-ups started by TryWork can register their state first.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // Scale is forced back to one on the third frame end after TryWork.
            transform.localScale = Vector3.one;
            yield return new WaitForEndOfFrame();
            // Sign-in and the daily-task guide are offered only when no guide is pending or
            // running and no level-up is waiting.
            if (!GameGuiderMediator.IsDirtyOrInGuider() && !UI_LevUpMediator.IsLevUpDirty())
            {
                // Sign-in opens when signInID is nonzero and the player is level 7 or higher.
                // TryWork cleared m_backToData before starting this coroutine, so the null check
                // passes unless something sets it again during the waited frames.
                if (GameProxy.m_PlayerInfo.signInID != 0 && GameProxy.m_PlayerInfo.playervo.lev >= 7
                    && GameProxy.m_PlayerInfo.m_backToData == null)
                {
                    // Registers the sign-in command and executes it by the CMD_Enum.UI_SignIn
                    // name.
                    Facade.instance.RegisterCmd(typeof(UI_SignInCommand), UI_SignInCommand.NAME);
                    Facade.instance.ExecuteCmd(new GameEvent(CMD_Enum.UI_SignIn.ToString()));
                }
                else
                {
                    //引导
                    if (TGameProxy.me.playervo.lev == 8)
                    {
                        // && binds tighter than ||, so this reads: no back-to data, or back-to
                        // data whose state is None.
                        if (GameProxy.m_PlayerInfo.m_backToData == null
                            || GameProxy.m_PlayerInfo.m_backToData != null
                            && GameProxy.m_PlayerInfo.m_backToData.curBackToState == Enum_BackToState.None)
                        {
                            // The PlayerPrefs key is the player id followed by "UI_DailyTask"; the
                            // guide is tried only while that key is absent.
                            if (!PlayerPrefs.HasKey(TGameProxy.me.playervo.id + "UI_DailyTask"))
                            {
                                GameGuiderMediator.TryDoGuider(-1, "20003");
                            }
                        }
                    }
                }
            }

        }

        #endregion

        #region 公开方法
        //刷新头像
        void RefreshPetHead()
        {
            // The ResVO is looked up by the current pet's id as a string. The prefab named in
            // prefab1 loads asynchronously from its bundle, and the callback clones it under
            // m_PetHead at scale 1.
            ResVO _vo = DataBase.GetData<ResVO>(GameProxy.m_PlayerInfo.GetCurPet().id.ToString());
            UGUItools.LoadAssetByAssetBundle<GameObject>(_vo.bundle, _vo.prefab1,
                (obj) =>
                {
                    UIHelper.CloneGo(m_PetHead, obj, 1f, true);
                });
        }
        //刷新等级经验信息
        void RefreshPetLevExp()
        {
            // Level and experience come from the current pet, not from the player's own level.
            var curLev = GameProxy.m_PlayerInfo.GetCurPet().lev;
            var curExp = GameProxy.m_PlayerInfo.GetCurPet().exp;

            if (m_PetLev != null)
            {
                // Level is shown as plain digits.
                m_PetLev.text = string.Format("{0}", curLev);
            }
            if (m_PetExp != null)
            {
                // Per-level data is keyed by the level as a string.
                var vo = DataBase.GetData<PetLevelVO>(curLev.ToString());
                // Fill is experience over the experience needed for this level, clamped to [0,1].
                // For example, 30 of 120 gives 0.25, and 150 of 120 gives 1.25, clamped to 1.
                var fillAmount = curExp * 1.0f / vo.levelExp;
                m_PetExp.fillAmount = Mathf.Clamp01(fillAmount);
            }
        }
        //刷新调教标记
        void RefreshOrderMissionFlag()
        {
            // Builds the OrderMission dot. At level 7 and up, order_mission_flag (cast directly to
            // RedPointType) is combined with main mission done (type 2, else 0); below level 7
            // only the main mission part is sent.
            ClientRedPoint.RedPointData data;
            if (GameProxy.m_PlayerInfo.playervo.lev >= 7)
            {
                data = ClientRedPoint.CombineData(new ClientRedPoint.RedPointData() { type = (ClientRedPoint.RedPointType)GameProxy.m_PlayerInfo.playervo.order_mission_flag },
                    new ClientRedPoint.RedPointData()
                    {
                        type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.playervo.main_mission_done ? 2 : 0),
                    }
                );
            }
            else
            {
                data = new ClientRedPoint.RedPointData() { type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.playervo.main_mission_done ? 2 : 0) };
            }
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                new object[] { "OrderMission", data }));
        }
        /// <summary>
        /// Expects exactly one argument, a List&lt;Enum_RedDot&gt;, and ignores any other shape.
        /// Each entry refreshes one home node; handlers always return true.
        /// </summary>
        bool EventRedDotChange(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }

            // The list is cast directly, so callers must send a List<Enum_RedDot>, as RefreshTips
            // does.
            List<Enum_RedDot> dataList = (List<Enum_RedDot>)args[0];

            foreach (var item in dataList)
            {
                switch (item)
                {
                    case Enum_RedDot.ArenaCount:
                        // The arena node shows the arena count as text instead of a plain dot
                        // type.
                        var data7 = new ClientRedPoint.RedPointData() { type = ClientRedPoint.RedPointType.Text, text = GameProxy.m_PlayerInfo.LocalRedDot.arena_count.ToString() };
                        ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                            new object[] { "Arena", data7 }));
                        break;
                    case Enum_RedDot.TreasuryDone:
                        // Treasury, equipment lottery and motion dots map true to type 2 and false
                        // to 0, sent to "Work", "Shop" and "Action".
                        var data8 = new ClientRedPoint.RedPointData() { type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.LocalRedDot.treasury_done ? 2 : 0) };
                        ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                            new object[] { "Work", data8 }));
                        break;
                    case Enum_RedDot.EquipLotteryAvaliable:
                        var data9 = new ClientRedPoint.RedPointData() { type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.LocalRedDot.equip_lottery_avaliable ? 2 : 0) };
                        ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                            new object[] { "Shop", data9 }));
                        break;
                    // Train feed, talent lottery and new equipment all rebuild the single combined
                    // PetInfo dot, so a list holding several of them rebuilds it once per entry.
                    case Enum_RedDot.HasTrainFeed:
                        RefreshPetInfoFlag();
                        break;
                    case Enum_RedDot.TalentLotteryAvaliable:
                        RefreshPetInfoFlag();
                        break;
                    case Enum_RedDot.HasNewEquip:
                        RefreshPetInfoFlag();
                        break;
                    case Enum_RedDot.MotionUpgradable:
                        var data10 = new ClientRedPoint.RedPointData() { type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.LocalRedDot.motion_upgradable ? 2 : 0) };
                        ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                            new object[] { "Action", data10 }));
                        break;
                    // Mail and message changes share the one "Mail" node.
                    case Enum_RedDot.NewMail:
                    case Enum_RedDot.NewMessage:
                        RefreshMailMessageFlag();
                        break;
                    // Trainer checks go to the trainer tip component rather than to a
                    // ChangeTipState event.
                    case Enum_RedDot.TrainerCheck:
                        TrainerTip();
                        break;
                }
            }
            return true;
        }
        //刷新邮件消息标记
        void RefreshMailMessageFlag()
        {
            // Combines the new-message and new-mail flags, each mapped true to type 1 and false to
            // 0, into the "Mail" node.
            var data = ClientRedPoint.CombineData(new ClientRedPoint.RedPointData()
            {
                type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.LocalRedDot.new_message ? 1 : 0)
            },
   new ClientRedPoint.RedPointData()
   {
       type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.LocalRedDot.new_mail ? 1 : 0),
   }
            );
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                new object[] { "Mail", data }));
        }
        //刷新宠物信息标记（自由坐标，天赋，装备）
        void RefreshPetInfoFlag()
        {
            // Combines four flags (true to type 1, false to 0): the hard-stage talent flag from
            // playervo, and train feed, talent lottery and new equipment from LocalRedDot.
            var data = ClientRedPoint.CombineData(new ClientRedPoint.RedPointData()
            {
                type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.playervo.hard_stage_got_talent_flag ? 1 : 0)
            },
            new ClientRedPoint.RedPointData()
            {
                type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.LocalRedDot.has_train_feed ? 1 : 0),
            }
            , new ClientRedPoint.RedPointData()
            {
                type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.LocalRedDot.talent_lottery_avaliable ? 1 : 0),
            },
            new ClientRedPoint.RedPointData()
            {
                type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.LocalRedDot.has_new_equip ? 1 : 0),
            }
            );
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                new object[] { "PetInfo", data }));
        }
        /// <summary>
        /// Requires at least one argument, although the value is not read, before opening the
        /// collect guide.
        /// </summary>
        bool EventStartCollectGuider(params object[] args)
        {
            if (args == null || args.Length <= 0)
            {
                return true;
            }
            UI_CollectGuiderMediator.DoRegister();
            return true;
        }
        //刷新宠物信息
        bool EventRefreshPlayerInfo(params object[] args)
        {
            // Expects a single List<Enum_PlayerInfoChange>; a wrong argument count, a null list or
            // an empty list is ignored.
            if (args == null || args.Length != 1)
                return true;
            List<Enum_PlayerInfoChange> data = (List<Enum_PlayerInfoChange>)args[0];
            if (data == null || data.Count <= 0)
                return true;
            // Each change kind refreshes only its own part of the screen, and several kinds may
            // arrive in one list.
            foreach (var item in data)
            {
                switch (item)
                {
                    case Enum_PlayerInfoChange.PetLevExpChange://等级经验
                        RefreshPetLevExp();
                        break;
                    case Enum_PlayerInfoChange.OrderMissionFlagChange://调教标记
                        RefreshOrderMissionFlag();
                        break;
                    case Enum_PlayerInfoChange.MainMissionFlagChange://主线任务完成标记
                        RefreshOrderMissionFlag();
                        // _mainMissionTip stays null until InitHomeNode has run
                        // MainMissionTipInit, hence the check before hiding the tip once the main
                        // mission is done.
                        if (GameProxy.m_PlayerInfo.playervo.main_mission_done && _mainMissionTip != null)
                        {
                            _mainMissionTip.TryShowMainMissionTip(false);
                        }
                        break;
                    case Enum_PlayerInfoChange.PetHead:
                        {
                            RefreshPetHead();
                        }
                        break;
                    case Enum_PlayerInfoChange.PlayerLev:
                        {
                            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.LevUpCheckLock.ToString()));
                        }
                        break;
                    case Enum_PlayerInfoChange.NormalTaskFlagChange:
                        {
                            NormalTaskFlagChange();
                        }
                        break;
                    case Enum_PlayerInfoChange.DailyTaskFlagChange:
                        {
                            DailyTaskFlagChange();
                        }
                        break;
                    case Enum_PlayerInfoChange.TalentFlagChange:
                        ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.Talent_UpdateTipFlag.ToString()));
                        RefreshPetInfoFlag();
                        break;
                    case Enum_PlayerInfoChange.TrainerChange:
                        // The trainer icon is rebuilt here before the Trainer_Change event goes
                        // out to other listeners.
                        ChangeTrainerBtn();
                        ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.Trainer_Change.ToString()));
                        break;
                }
            }
            return true;
        }
        void ChangeTrainerBtn()
        {
            if (m_trainerParent == null)
            {
                // Found once and cached; later calls reuse the stored transform.
                m_trainerParent = transform.FindChild("MR/MRList/Trainer/Trainer/Trainer/Icon");
            }
            // Layer is trainer_stage when it is positive and 1 otherwise, so stage 0 shows layer 1
            // and stage 3 shows layer 3.
            CommonDataMgr.CreateTrainerHead(new TrainerHead()
            {
                parent = m_trainerParent.gameObject,
                layer = GameProxy.m_PlayerInfo.playervo.trainer_stage > 0 ? GameProxy.m_PlayerInfo.playervo.trainer_stage : 1,
            });
        }
        /// <summary>
        /// Sends the "Task" node type 2 when major_mission_done is set and 0 otherwise;
        /// DailyTaskFlagChange does the same for "DailyTask" with daily_mission_done.
        /// </summary>
        void NormalTaskFlagChange()
        {
            //主线标记
            var data = new ClientRedPoint.RedPointData()
            {
                type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.playervo.major_mission_done ? 2 : 0)
            };
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                new object[] { "Task", data }));
        }
        //刷新日常标记
        void DailyTaskFlagChange()
        {
            //日常任务标记
            var data = new ClientRedPoint.RedPointData()
            {
                type = (ClientRedPoint.RedPointType)(GameProxy.m_PlayerInfo.playervo.daily_mission_done ? 2 : 0)
            };
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(),
                new object[] { "DailyTask", data }));
        }

        /// <summary>
        /// Takes one bool argument, which sets the mask's visibility directly; other argument
        /// counts are ignored.
        /// </summary>
        bool EventShowOrHideMask(params object[] args)
        {
            if (args == null || args.Length != 1)
                return true;
            bool showMask = (bool)args[0];
            _Mask.gameObject.SetActive(showMask);
            return true;
        }
        #region 事件处理
        /// <summary>
        /// Any yard-pet-created event hides the mask, whatever its arguments.
        /// </summary>
        bool EventDogCreated(params object[] args)
        {
            _Mask.gameObject.SetActive(false);

            return true;
        }
        /// <summary>
        /// Re-enables the Battle button after the stage flow reports back.
        /// </summary>
        bool EventResetCanClickBattle(params object[] args)
        {
            _canClickBattle = true;
            return true;
        }
        /// <summary>
        /// The argument is a PetEnum.FSMClickUI. Feed, Water, Clean and Mood open the raise screen
        /// in the Hungry, Thirst, Cleaness and Mood states; other values open nothing.
        /// </summary>
        bool EventClickHomeUI(params object[] args)
        {
            if (args == null || args.Length < 1)
                return true;
            var state = (PetEnum.FSMClickUI)args[0];
            switch (state)
            {
                case PetEnum.FSMClickUI.Feed:
                    {
                        var data = new UI_RaisePet.RaisePetInitData();
                        data.enter_type = UI_RaisePetProxy.RaiseState.Hungry;
                        data.extra_par = UI_RaisePetProxy.ExtraPar.None;
                        //进入养成界面。由用户自定义进入切换
                        UI_RaisePetMediator.RegisterRaise(data);
                    }
                    break;
                case PetEnum.FSMClickUI.Water:
                    {
                        var data = new UI_RaisePet.RaisePetInitData();
                        data.enter_type = UI_RaisePetProxy.RaiseState.Thirst;
                        data.extra_par = UI_RaisePetProxy.ExtraPar.None;
                        //进入养成界面。由用户自定义进入切换
                        UI_RaisePetMediator.RegisterRaise(data);
                    }
                    break;
                case PetEnum.FSMClickUI.Clean:
                    {
                        var data = new UI_RaisePet.RaisePetInitData();
                        data.enter_type = UI_RaisePetProxy.RaiseState.Cleaness;
                        data.extra_par = UI_RaisePetProxy.ExtraPar.None;
                        //进入养成界面。由用户自定义进入切换
                        UI_RaisePetMediator.RegisterRaise(data);
                    }
                    break;
                case PetEnum.FSMClickUI.Mood:
                    {
                        var data = new UI_RaisePet.RaisePetInitData();
                        data.enter_type = UI_RaisePetProxy.RaiseState.Mood;
                        data.extra_par = UI_RaisePetProxy.ExtraPar.None;
                        //进入养成界面。由用户自定义进入切换
                        UI_RaisePetMediator.RegisterRaise(data);
                    }
                    break;
            }
            // The guide check runs after the switch for every click state, including the ones that
            // open nothing.
            if (GameGuiderMgr.IsUIGameGuider("1002001"))
            {
                UI_GameGuider.CheckUIGameGuider("10043");
            }
            return true;
        }
        #endregion

        #endregion
        //进入PVP
        void ToArena()
        {
            // The battle type has to be set before CommonDataMgr.ToArena is called.
            TGameProxy.curBattleType = Enum_BattleType.DoublePVP;

            CommonDataMgr.ToArena(Enum_SecondUIType.None);
        }
        /// <summary>
        /// Looks up the GameProxy from the facade by GameCommand.NAME on first use and caches it in
        /// _gameProxy.
        /// </summary>
        GameProxy TGameProxy
        {
            get
            {
                if (_gameProxy == null)
                {
                    _gameProxy = (GameProxy)facade.GetProxy(GameCommand.NAME);
                }
                return _gameProxy;
            }
        }

        //刷新状态（主场显示口状态：主线，日常，好友申请）
        void RefreshTips()
        {
            // This list is sent through the facade as Home_RedDotChange, which this class also
            // handles, so these four entries reach EventRedDotChange.
            var newRedList = new List<Enum_RedDot>();
            newRedList.Add(Enum_RedDot.ArenaCount);
            newRedList.Add(Enum_RedDot.TreasuryDone);
            newRedList.Add(Enum_RedDot.EquipLotteryAvaliable);
            newRedList.Add(Enum_RedDot.MotionUpgradable);
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.Home_RedDotChange.ToString(),
                new object[] { newRedList }));
            RefreshOrderMissionFlag();//刷新调教标记
            NormalTaskFlagChange();//刷新主线标记
            DailyTaskFlagChange();//刷新日常标记
            // Chat red points are refreshed by the chat manager itself, not through a
            // ChangeTipState event.
            GameProxy.pChatMgr.datas.SetRedPoint();
            RefreshPetInfoFlag();//自由坐标，天赋，装备检查
            // Runs the pet info and mail refreshes directly rather than through the red-dot event.
            RefreshMailMessageFlag();//新邮件，新消息
        }

        //是否符合播放动作条件
        bool IsShouldPlaySwapAnim()
        {
            // The shake plays whenever CommonDataMgr.FollowPetInBadAttr reports true.
            return CommonDataMgr.FollowPetInBadAttr();
        }
        void UpdateSwapAnim()
        {
            // Does nothing until GameAwake has found the animation.
            if (_RaiseBtnShakeAnim != null)
            {
                bool play = IsShouldPlaySwapAnim();
                _RaiseBtnShakeAnim.enabled = play;
                if (!play)
                {
                    // A disabled Animation leaves the transform as last sampled, so rotation and
                    // scale are reset to avoid a frozen mid-shake pose.
                    _RaiseBtnShakeAnim.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    _RaiseBtnShakeAnim.transform.localScale = Vector3.one;
                }
            }
        }
        //词条名初始化
        IEnumerator InitHomeNode()
        {
            // Builds a home node for every HomeFunctionVO entry that has a non-empty id, isRoot
            // equal to 1 and sceneID equal to 1.
            var dic = DataBase.GetDataDictionary<HomeFunctionVO>();
            foreach (var item in dic)
            {
                if (!string.IsNullOrEmpty(item.Value.id) && item.Value.isRoot == 1 && item.Value.sceneID == 1)
                {
                    // uiPath is resolved under this screen; entries whose path is not found are
                    // skipped.
                    var tf = transform.FindChild(item.Value.uiPath);
                    if (tf != null)
                    {
                        var tfTemp = tf;
                        UI_HomeNode.GetNode(tfTemp, new UI_HomeNode.HomeNodeInitData()
                        {
                            parent = null,
                            rootNode = this.transform,
                            initFunc = (x) =>
                            {
                                // Each node adds its reported value to the shared counter that the
                                // WaitUntil below checks.
                                _homeNodeInitId += x;
                            },
                        });
                    }
                }
            }
            // Waits one frame before checking the counter, then stays until it returns to zero.
            yield return new WaitForEndOfFrame();
            yield return new WaitUntil(() => { return _homeNodeInitId == 0; });

            yield return new WaitForEndOfFrame();
            // The main mission tip must exist before DataInit goes out, because later handlers
            // call into _mainMissionTip.
            MainMissionTipInit();
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.DataInit.ToString()));

            yield return new WaitForEndOfFrame();
            // Set only after DataInit has been sent and another frame has passed; the store,
            // trainer and TryWork steps below depend on it.
            _homeNodeInited = true;
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIHome_SendStoreBtnCmd.ToString()));

            ChangeTrainerBtn();
            // This is usually the call that passes the TryWork gate, since node init normally
            // finishes after GameAwake.
            TryWork();
        }
        //初始化节点数据
        void InitHomeNodeData()
        {
            //检查升级按钮需不需要锁定
            ((IEventDispatcher)facade).DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.LevUpCheckLock.ToString()));
            //检查状态（调教标记，主线标记，日常标记）
            RefreshTips();
            //刷新当前宠物健康图标
            if (HomeScene.IsPetSick == true)
            {
                ((IEventDispatcher)facade).DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),
                    new object[] { UI_HomeNodeAni.NodeAniShowType.All, false }));
            }
        }
        //点击事件
        bool EventOnBtnClick(params object[] args)
        {
            // Routes by the clicked GameObject's name, so renaming a button in the prefab silently
            // disconnects it. A missing argument or a null object is ignored.
            if (args == null || args.Length < 1)
            {
                return true;
            }
            var clickGo = (GameObject)args[0];
            if (clickGo == null)
            {
                return true;
            }
            switch (clickGo.name)
            {
                // Gacha, VIP and Rank register their command each time they are clicked, then
                // execute it.
                case "Gacha"://抽奖
                    facade.RegisterCmd(typeof(UI_LuckyTurnTableCommand), UI_LuckyTurnTableCommand.NAME);
                    facade.ExecuteCmd(new GameEvent(UI_LuckyTurnTableCommand.NAME));
                    break;
                case "PetInfo"://宠物信息
                    {
                        CommonDataMgr.RegisterCommonPetUIModel(new UI_PetInfo.PetInfoData()
                        {
                            enterType = UI_PetInfoProxy.StateType.Attr
                        });
                    }
                    break;
                case "Action"://动作
                    CommonDataMgr.RegisterCommonPetUIModel(new UI_PetInfo.PetInfoData()
                    {
                        enterType = UI_PetInfoProxy.StateType.DanceAction,
                        isFromActionEnter = true
                    });
                    break;
                case "Task"://战绩
                    CommonDataMgr.RegisterTaskByType(Enum_taskType.Normal);
                    break;
                case "Rank"://排行榜
                    facade.RegisterCmd(typeof(LeaderBoardCommand), LeaderBoardCommand.NAME);
                    facade.ExecuteCmd(new GameEvent(CMD_Enum.UI_LeaderBoard.ToString()));
                    break;
                case "Mail":
                    UI_EmailMediator.ShowEmail(UI_EmailProxy.MailType.Message,
                        UI_EmailProxy.HomeType.Self);
                    break;
                case "OrderMission":
                    if (_mainMissionTip != null)
                    {
                        _mainMissionTip.CleanReady2Show();
                    }
                    UI_OrderMissionCtrMediator.OpenOrderMission(UI_OrderMissionCtrProxy.TabType.MainMission);
                    break;
                case "Vip":
                    facade.RegisterCmd(typeof(UI_VipCommand), UI_VipCommand.NAME);
                    facade.ExecuteCmd(new GameEvent(UI_VipCommand.NAME));
                    break;
                case "Battle":
                    // Battle needs RemotePackage2 loaded; otherwise it shows a text-table message
                    // and stops without setting the weather flag.
                    if (!GameConfig.CheckPacakageLoaded(Enum_AssetBundlePartFlag.RemotePackage2))
                    {
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2174", string.Empty));
                        return true;
                    }
                    // Set on every Battle click that passes the package check, even when the stage
                    // is not registered again.
                    HomeProxy.needChangeWeather = true;
                    if (_canClickBattle)
                    {
                        _canClickBattle = false;
                        // Registers the stage only while _canClickBattle is true, and clears the
                        // flag first so repeated clicks do nothing until ResetCanClickState.
                        CommonDataMgr.RegisterStageCommond(Enum_StageDiffcult.None, string.Empty);
                    }
                    break;
                case "Arena":
                    ToArena();
                    break;
                case "Show"://展示
                    CommonDataMgr.ToCommonDance(new CommonDanceData()
                    {
                        enterType = Enum_PetOutType.CommonDance
                    });

                    break;
                case "TrainDance"://训练
                    // TrainDance checks RemotePackage1 and then opens the same CommonDance entry
                    // as Show.
                    if (!GameConfig.CheckPacakageLoaded(Enum_AssetBundlePartFlag.RemotePackage1))
                    {
                        MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2174", string.Empty));
                        return true;
                    }
                    CommonDataMgr.ToCommonDance(new CommonDanceData()
                    {
                        enterType = Enum_PetOutType.CommonDance
                    });
                    break;
                case "Raise"://照料
                    var data = new UI_RaisePet.RaisePetInitData();
                    data.enter_type = UI_RaisePetProxy.RaiseState.Enter;
                    data.extra_par = UI_RaisePetProxy.ExtraPar.None;
                    //进入养成界面。由用户自定义进入切换
                    UI_RaisePetMediator.RegisterRaise(data);
                    break;
                case "WalkPet"://遛宠物
                    CommonDataMgr.RegisterWalkPet();
                    break;
                case "Shop":
                    CommonDataMgr.ToShop(null);
                    break;
                case "Friend":
                    UI_FriendMediator.DoRegister();
                    break;
                case "Help":
                    CommonDataMgr.RegisterGetTipCommand(null);
                    break;
                case "PrivateChat":
                    UI_PrivateChatMediator.OpenPrivateChat();
                    break;
                case "DailyTask":
                    CommonDataMgr.RegisterTaskByType(Enum_taskType.Daily);
                    break;
                case "Trainer":
                    TrainerMediator.ShowTrainer();
                    break;
                case "Work":
                    CommonDataMgr.ShowWork();
                    break;
                // Home and Room both open the player's own room.
                case "Home":
                case "Room":
                    RoomMediator.DoRegister(new RoomProxy.RegisterData()
                    {
                        is_mine = true
                    });
                    break;
                case "Farm":
                    // Registers FarmCommand before creating the Farm scene from the farm bundle.
                    Facade.instance.RegisterCmd(typeof(FarmCommand), FarmCommand.NAME);
                    BundleKit.CreateScene(typeof(FarmCommand), Enum_Bundle.farm_bundle.ToString(), "Farm", CMD_Enum.FarmScene);
                    break;
            }
            return true;
        }
        //主线任务初始化
        void MainMissionTipInit()
        {
            // Unity delays a new component's Awake until its GameObject is active, so the Tip node
            // is shown around AddComponent and then hidden again.
            _mainMissionRoot = transform.FindChild("MR/MRList/OrderMission/OrderMission/Tip");
            _mainMissionRoot.gameObject.SetActive(true);
            _mainMissionTip = _mainMissionRoot.gameObject.AddComponent<UI_MainMissionTip>();
            _mainMissionRoot.gameObject.SetActive(false);
        }
        //训练师
        void TrainerTip()
        {
            // Root and component are created once and reused; GameAwake and the TrainerCheck red
            // dot both call this.
            if (_trainerTipRoot == null)
            {
                _trainerTipRoot = transform.FindChild("MR/MRList/Trainer/Trainer/Tip");
            }
            if (_trainerTipCtr == null)
            {
                _trainerTipCtr = _trainerTipRoot.gameObject.AddComponent<UI_TrainerTip>();
            }
            _trainerTipCtr.TrainerTip();
        }
        /// <summary>
        /// Set in MainMissionTipInit; _mainMissionTip is null until InitHomeNode reaches that step.
        /// </summary>
        Transform _mainMissionRoot;
        UI_MainMissionTip _mainMissionTip;
        /// <summary>
        /// Filled lazily by TrainerTip.
        /// </summary>
        Transform _trainerTipRoot;
        UI_TrainerTip _trainerTipCtr;
        //翻译静态文字
        void TranslateStaticLabel()
        {
            // Each call puts the text for one id into the label at the given path under this
            // screen, with an empty string as the extra argument.
            UIHelper.TranslateStaticLable(transform, "531", string.Empty, "MR/MRList/OrderMission/OrderMission/OrderMission/Text");
            UIHelper.TranslateStaticLable(transform, "532", string.Empty, "MR/MRList/Shop/Shop/Shop/Text");
            UIHelper.TranslateStaticLable(transform, "808", string.Empty, "MR/MRList/Friend/Friend/Friend/Text");

            UIHelper.TranslateStaticLable(transform, "533", string.Empty, "BC/Show/Text");
            UIHelper.TranslateStaticLable(transform, "534", string.Empty, "BC/WalkPet/Text");
            UIHelper.TranslateStaticLable(transform, "535", string.Empty, "BC/Raise/Text");
            UIHelper.TranslateStaticLable(transform, "536", string.Empty, "BC/TrainDance/Text");
            UIHelper.TranslateStaticLable(transform, "537", string.Empty, "BC/Battle/Text");

            UIHelper.TranslateStaticLable(transform, "101", string.Empty, "ML/MLCtr/MLList/Action/Action/Text");
            UIHelper.TranslateStaticLable(transform, "98", string.Empty, "ML/MLCtr/MLList/Task/Task/Text");
            UIHelper.TranslateStaticLable(transform, "538", string.Empty, "ML/MLCtr/MLList/Home/Home/Text");
            UIHelper.TranslateStaticLable(transform, "539", string.Empty, "ML/MLCtr/MLList/Work/Work/Text");
            UIHelper.TranslateStaticLable(transform, "1111", string.Empty, "ML/MLCtr/MLList/Help/Help/Text");
            UIHelper.TranslateStaticLable(transform, "540", string.Empty, "MR/MRList/Arena/Arena/Arena/Text");
        }
    }
}
