/*
 * Runs the pet-raising panel for the yard pet: it wires the exit, shop, auto-feed and five action
 * buttons, and reacts to event-bus messages registered in awake and removed on destroy. A flag-0
 * show hides the home UI, clears the reached flags and sends the pet FSM WANT_TO_RAISE_PET. A
 * later event sets RunToRaiseReached, and only then do the action buttons respond, each throttled
 * to one press per second. Each action either opens the do-raise panel for one feed attribute or
 * runs the train command. Cleaning moves the pet to a fixed spot and stores its old pose in proxy
 * statics, and the pose is restored on the next action or on close. Flag 1 is the lighter
 * show/hide driven by the RaisePet_ShowOrHide event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_RaisePet : UI_AniView
    {
        public class RaisePetInitData : IData
        {
            /// <summary>
            /// When this equals Train, a show request without auto-shop sends the player back to
            /// pet info instead of reshowing this panel.
            /// </summary>
            public UI_RaisePetProxy.ExtraPar extra_par;

            /// <summary>
            /// Enter (or 0) means a normal open; any other value opens straight into that action.
            /// </summary>
            public UI_RaisePetProxy.RaiseState enter_type = UI_RaisePetProxy.RaiseState.Enter;
        }

        private Transform _exitRaise;

        private Transform _autoFeed;

        private Transform _enterShop;

        private Transform _foodBtn;

        private Transform _waterBtn;

        private Transform _moodBtn;

        private Transform _cleanBtn;

        private Transform _trainBtn;

        private Text _trainCookie;

        private RaisePetInitData _data;

        /// <summary>
        /// The action the panel opens into or was last switched to; read by EventRemoveOtherUI.
        /// </summary>
        private UI_RaisePetProxy.RaiseState _curState = UI_RaisePetProxy.RaiseState.Enter;

        /// <summary>
        /// The last action that actually ran, used by SetPetPos and DoBeforeHide to know whether
        /// the pet is standing at the cleaning spot; None after each flag-0 show.
        /// </summary>
        private UI_RaisePetProxy.RaiseState _lastRaiseState;

        /// <summary>
        /// Set by the show/hide event; AfterShow with flag 1 opens the shop when it is true, and
        /// then clears it.
        /// </summary>
        private bool _autoShowShop = false;

        /// <summary>
        /// Per-button times of the last accepted press, compared with Time.realtimeSinceStartup in
        /// ClickCheck.
        /// </summary>
        private float _lastClickTimeHungry = 0;

        private float _lastClickTimeThirst = 0;

        private float _lastClickTimeCleaness = 0;

        private float _lastClickTimeMood = 0;

        private float _lastClickTimeTrain = 0;

        /// <summary>
        /// Time WANT_TO_RAISE_PET was last sent; UnreachedCheck uses it to space out resends.
        /// </summary>
        private float _lastCheckTime = 0;


        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _autoShowShop = false;
            _exitRaise = this._ui.FindChild("ExitRaise");
            _exitRaise.GetChild(x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { clickEvent = OnClickExit });
            });
            _enterShop = this._ui.FindChild("EnterShop");
            _enterShop.GetChild(x =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData() { clickEvent = OnClickEnterShop });
            });
            _autoFeed = this._ui.FindChild("AutoFeedSet");
            UGUIEventListener.Get(this._autoFeed.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.f).onClick += (go) =>
            {
                // Week-card VIP holders open auto-feed directly; other players get a confirm box
                // whose accept opens the VIP command. Each command is registered before it is
                // executed so its name can be resolved.
                if (HomeProxy.IsFunctionOpen("Vip", true))
                {
                    if (GameProxy.m_PlayerInfo.IsVip(proto.VIP_CARD_TYPE.VIP_WEEK_CARD))
                    {
                        facade.RegisterCmd(typeof(UI_AutoFeedCommand), UI_AutoFeedCommand.NAME);
                        facade.ExecuteCmd(new GameEvent(UI_AutoFeedCommand.NAME));
                    }
                    else
                    {
                        MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("2027", string.Empty), () =>
                        {
                            facade.RegisterCmd(typeof(UI_VipCommand), UI_VipCommand.NAME);
                            facade.ExecuteCmd(new GameEvent(UI_VipCommand.NAME));
                        });
                    }
                }
            };

            Transform ctr = this._ui.FindChild("Ctr");
            this._foodBtn = ctr.FindChild("Food/Food");
            var ugui_foodBtn = UGUIEventListener.Get(_foodBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.f);
            ugui_foodBtn.onClick += OnClickFood;

            this._waterBtn = ctr.FindChild("Water/Water");
            var ugui_waterBtn = UGUIEventListener.Get(_waterBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.f);
            ugui_waterBtn.onClick += OnClickWater;

            this._moodBtn = ctr.FindChild("Mood/Mood");
            var ugui_moodBtn = UGUIEventListener.Get(_moodBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.f);
            ugui_moodBtn.onClick += OnClickMood;

            this._cleanBtn = ctr.FindChild("Clean/Clean");
            var ugui_cleanBtn = UGUIEventListener.Get(_cleanBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.f);
            ugui_cleanBtn.onClick += OnClickClean;

            this._trainBtn = ctr.FindChild("Train/Train");
            var ugui_trainBtn = UGUIEventListener.Get(_trainBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.f);
            ugui_trainBtn.onClick += OnClickTrain;

            if (_trainBtn != null)
            {
                this._trainCookie = _trainBtn.FindChild("Num").GetComponent<Text>();
            }

            facade.AddEvent(Event_Enum.ShopBackHome.ToString(), EventShopBackHome);
            facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
            facade.AddEvent(Event_Enum.RaisePet_ShowOrHide.ToString(), EventShowOrHide);
            facade.AddEvent(Event_Enum.RaisePet_PetRunToRaiseReached.ToString(), EventPetRunToRaiseReached);

            TranslateStaticLabel();
            // Passes false for both arguments when the data asks to open straight into an action,
            // and true otherwise.
            TryShow(!IsFirstSecondOpen(), !IsFirstSecondOpen());
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            this._data = data as RaisePetInitData;
            // Repeats the show attempt now that enter_type is known, since awake may have run
            // before the data arrived.
            TryShow(!IsFirstSecondOpen(), !IsFirstSecondOpen());
        }

        private bool IsFirstSecondOpen()
        {
            if (_data == null)
                return false;
            // Treats both 0 and Enter as a normal open; with no data yet it also returns false.
            if ((int)_data.enter_type == 0 || _data.enter_type == UI_RaisePetProxy.RaiseState.Enter)
                return false;
            return true;
        }

        protected override void GameUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.ShopBackHome.ToString(), EventShopBackHome);
            facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
            facade.RemoveEvent(Event_Enum.RaisePet_ShowOrHide.ToString(), EventShowOrHide);
            facade.RemoveEvent(Event_Enum.RaisePet_PetRunToRaiseReached.ToString(), EventPetRunToRaiseReached);
        }

        protected override bool BeforeShow(int flag)
        {
            if (flag == 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
                UI_RaisePetProxy.RunToRaiseReached = false;
                UI_DoRaiseProxy.PetReadyCurRaise = false;
                _lastRaiseState = UI_RaisePetProxy.RaiseState.None;
                // _data must already be set by InitData, since enter_type is read here.
                this._curState = this._data.enter_type;
                if (_data.enter_type == UI_RaisePetProxy.RaiseState.Cleaness)
                {
                    // A cleaning entry marks the pet as reached at once and skips the run request,
                    // so its buttons work without waiting for the FSM.
                    UI_RaisePetProxy.RunToRaiseReached = true;
                }
                else if (this.PetFsm != null)
                {
                    SendWantToRaisePet();
                }
            }
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            // Runs on both flags so the cookie count and exit button are current after returning
            // from a partial hide.
            FillStateData();
            if (flag == 0)
            {
                FillCommonData();
                // Opens the entry action given in the data; with Enter nothing is opened.
                ChangeState(this._curState);
            }
            else if (flag == 1)
            {
                if (_autoShowShop)
                    OnClickEnterShop(null);
            }
            _autoShowShop = false;
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            if (flag == 0)
            {
                // Only the full hide (flag 0) sends the pet away and restores the home UI; flag 1
                // leaves the pet in raise mode.
                DoBeforeHide(false);
            }
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            if (flag == 0)
            {
                facade.RemoveCmd(UI_RaisePetCommand.NAME);
            }
        }

        #region ui EventHandler
        private void OnClickExit(GameObject go)
        {
            if (!UI_HomeNode.CanCloseClick())
            {
                return;
            }
            TryHide(true);
        }

        private void OnClickFood(GameObject go)
        {
            // ClickCheck rejects presses before the pet has reached the raise spot and repeat
            // presses within one second. The guider check with "10027" then runs before the action
            // opens; the other action buttons follow the same pattern.
            if (!ClickCheck(UI_RaisePetProxy.RaiseState.Hungry))
                return;

            UI_GameGuider.CheckUIGameGuider("10027");
            ChangeState(UI_RaisePetProxy.RaiseState.Hungry);
        }

        private void OnClickWater(GameObject go)
        {
            if (!ClickCheck(UI_RaisePetProxy.RaiseState.Thirst))
                return;

            UI_GameGuider.CheckUIGameGuider("10027");
            ChangeState(UI_RaisePetProxy.RaiseState.Thirst);
        }

        private void OnClickClean(GameObject go)
        {
            if (!ClickCheck(UI_RaisePetProxy.RaiseState.Cleaness))
                return;

            UI_GameGuider.CheckUIGameGuider("10027");
            ChangeState(UI_RaisePetProxy.RaiseState.Cleaness);
        }

        private void OnClickMood(GameObject go)
        {
            if (!ClickCheck(UI_RaisePetProxy.RaiseState.Mood))
                return;

            UI_GameGuider.CheckUIGameGuider("10027");
            ChangeState(UI_RaisePetProxy.RaiseState.Mood);
        }

        private void OnClickTrain(GameObject go)
        {
            if (!ClickCheck(UI_RaisePetProxy.RaiseState.Train))
                return;

            UI_GameGuider.CheckUIGameGuider("10027");
            ChangeState(UI_RaisePetProxy.RaiseState.Train);
        }

        private void OnClickEnterShop(GameObject go)
        {
            if (HomeProxy.IsFunctionOpen("Shop", true))
            {
                EnterShopData data = new EnterShopData();
                data.from_type = Enum_FromType.RaisePet;
                data.enter_type = Enum_ShopType.RaiseShop;
                data.raise_type = Enum_FeedType.Food;
                CommonDataMgr.ToShop(data);
                // The panel is only deactivated, not hidden; EventShopBackHome reactivates it and
                // refreshes the cookie count.
                this.gameObject.SetActive(false);
            }
        }
        #endregion

        private bool EventPetRunToRaiseReached(object[] args)
        {
            UI_RaisePetProxy.RunToRaiseReached = true;
            return true;
        }

        private bool EventShopBackHome(object[] args)
        {
            FillStateData();
            this.gameObject.SetActive(true);
            return true;
        }

        private bool EventShowOrHide(object[] args)
        {
            // Expects [visible, autoShowShop].
            if (args == null || args.Length != 2)
                return true;

            bool visible = (bool)args[0];
            bool autoShowShop = (bool)args[1];
            if (visible)
            {
                _autoShowShop = autoShowShop;
                // In the Train case without auto-shop, showing means leaving for pet info instead
                // of coming back here.
                if (_data.extra_par == UI_RaisePetProxy.ExtraPar.Train && !_autoShowShop)
                    DoBeforeHide(true);
                else
                    TryShow(true, true, false, 1);
            }
            else
            {
                TryHide(false, false, 1);
            }

            return true;
        }

        private bool EventRemoveOtherUI(object[] args)
        {
            // Stays open when the current state is Train and the guide with id "20000" is running;
            // any other case closes the panel fully.
            if (_curState == UI_RaisePetProxy.RaiseState.Train 
                && GameGuiderMgr.inst != null
                && string.Equals(GameGuiderMgr.inst.guiderID, "20000"))
            {
                return true;
            }

            TryHide(true, true);

            return true;
        }

        private bool CanBack2PetInfo()
        {
            // Returns false while a guide is pending or running, except for guide "20000".
            if(GameGuiderProxy.GameGuiderDirty)
                 return false;

            if(GameGuiderMgr.m_InGuider)
            {
                if (GameGuiderMgr.inst != null && string.Equals(GameGuiderMgr.inst.guiderID, "20000"))
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        private void DoBeforeHide( bool backToPetInfo)
        {
            // Going back to pet info opens it in Train mode, first marking the train view for
            // reset when its command exists. The flag-0 close path instead moves the pet back from
            // the cleaning spot.
            if (backToPetInfo)
            {
                if (CanBack2PetInfo())
                {
                    if(Facade.instance.HasCmd(UI_TrainCommand.NAME))
                        UI_TrainProxy.needToReset = true;
                    CommonDataMgr.RegisterCommonPetUIModel(new UI_PetInfo.PetInfoData() { enterType = UI_PetInfoProxy.StateType.Train });
                }
            }
            else
            {
                if (this._lastRaiseState == UI_RaisePetProxy.RaiseState.Cleaness)
                {
                    if (this.PetFsm != null)
                    {
                        this.PetFsm.transform.position = UI_RaisePetProxy.RaisePos;
                        this.PetFsm.transform.eulerAngles = UI_RaisePetProxy.RaiseRot;
                    }
                }
            }

            if (PetFsm != null)
            {
                // Both paths take the pet out of raise mode and show the home UI again; only the
                // pet-info path also removes the raise command.
                PetFsm.SendEvent("LEAVE_RAISE_PET");
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
            if(backToPetInfo)
                facade.RemoveCmd(UI_RaisePetCommand.NAME);
        }

        private void FillCommonData()
        {
            if (this._foodBtn != null)
            {
                // Four attribute buttons get a value display; the train button shows the cookie
                // count instead (see FillStateData).
                UI_AttrValueChangeCtr foodChange = this._foodBtn.gameObject.AddComponent<UI_AttrValueChangeCtr>();
                if (foodChange != null)
                {
                    foodChange.Init(proto.FEED_ATTR.FA_FOOD);
                }
            }

            if (this._moodBtn != null)
            {
                UI_AttrValueChangeCtr moodChange = this._moodBtn.gameObject.AddComponent<UI_AttrValueChangeCtr>();
                if (moodChange != null)
                {
                    moodChange.Init(proto.FEED_ATTR.FA_MOOD);
                }
            }

            if (this._waterBtn != null)
            {
                UI_AttrValueChangeCtr waterChange = this._waterBtn.gameObject.AddComponent<UI_AttrValueChangeCtr>();
                if (waterChange != null)
                {
                    waterChange.Init(proto.FEED_ATTR.FA_WATER);
                }
            }

            if (this._cleanBtn != null)
            {
                UI_AttrValueChangeCtr cleanChange = this._cleanBtn.gameObject.AddComponent<UI_AttrValueChangeCtr>();
                if (cleanChange != null)
                {
                    cleanChange.Init(proto.FEED_ATTR.FA_CLEAN);
                }
            }
        }

        private void FillStateData()
        {
            if (_trainCookie != null)
            {
                _trainCookie.text = string.Format("x{0}", GameProxy.m_PlayerInfo.playervo.cookie.ToString());
            }
            _exitRaise.gameObject.SetActive(true);
        }

        /// <summary>
        /// Looked up through FSMHelper on each access, so it may be null when no yard pet FSM
        /// exists; most callers check for that.
        /// </summary>
        private PlayMakerFSM PetFsm
        {
            get
            {
                return FSMHelper.GetPetFsm(CMD_Enum.YardPet);
            }
        }

        private void SetPetPos(UI_RaisePetProxy.RaiseState target_state)
        {
            // Repeating the same action leaves the pet where it is, so a stored cleaning pose is
            // not overwritten by the cleaning spot itself.
            if (target_state == this._lastRaiseState)
                return;

            switch (target_state)
            {
                case UI_RaisePetProxy.RaiseState.Cleaness:
                    if (this.PetFsm != null)
                    {
                        // Saves the pose in proxy statics before the move, so the restore code
                        // here and in DoBeforeHide can put the pet back.
                        UI_RaisePetProxy.RaisePos = this.PetFsm.transform.position;
                        UI_RaisePetProxy.RaiseRot = this.PetFsm.transform.eulerAngles;
                        this.PetFsm.transform.position = PetEnum.m_PosToPlaceClean;
                        this.PetFsm.transform.eulerAngles = Vector3.zero;
                    }
                    break;
                case UI_RaisePetProxy.RaiseState.Train:
                case UI_RaisePetProxy.RaiseState.Hungry:
                case UI_RaisePetProxy.RaiseState.Mood:
                case UI_RaisePetProxy.RaiseState.Thirst:
                    // Leaving cleaning for any other action puts the pet back; Enter and None are
                    // not handled, so they do not move it.
                    if (this._lastRaiseState == UI_RaisePetProxy.RaiseState.Cleaness)
                    {
                        if (this.PetFsm != null)
                        {
                            this.PetFsm.transform.position = UI_RaisePetProxy.RaisePos;
                            this.PetFsm.transform.eulerAngles = UI_RaisePetProxy.RaiseRot;
                        }
                    }
                    break;
            }
        }

        private void ChangeState(UI_RaisePetProxy.RaiseState state)
        {
            SetPetPos(state);
            this._curState = state;
            switch (state)
            {
                case UI_RaisePetProxy.RaiseState.Enter:
                    break;
                case UI_RaisePetProxy.RaiseState.Train:
                    // Each action records itself as the last raise state before opening its panel;
                    // Enter records nothing.
                    _lastRaiseState = UI_RaisePetProxy.RaiseState.Train;
                    Facade.instance.RegisterCmd(typeof(UI_TrainPetCommand), UI_TrainPetCommand.NAME);
                    Facade.instance.ExecuteCmd(new GameEvent(UI_TrainPetCommand.NAME));
                    break;
                case UI_RaisePetProxy.RaiseState.Hungry:
                    _lastRaiseState = UI_RaisePetProxy.RaiseState.Hungry;
                    UI_DoRaiseProxy.DoRaiseInitData hungryData = new UI_DoRaiseProxy.DoRaiseInitData();
                    hungryData.raiseType = proto.FEED_ATTR.FA_FOOD;
                    hungryData.fromSceneTrigger = false;
                    // Hungry, Thirst, Cleaness and Mood map to FA_FOOD, FA_WATER, FA_CLEAN and
                    // FA_MOOD, each opened as a button press rather than a scene trigger.
                    UI_DoRaiseMediator.OpenDoRaise(hungryData);
                    break;
                case UI_RaisePetProxy.RaiseState.Thirst:
                    _lastRaiseState = UI_RaisePetProxy.RaiseState.Thirst;
                    UI_DoRaiseProxy.DoRaiseInitData thirstData = new UI_DoRaiseProxy.DoRaiseInitData();
                    thirstData.raiseType = proto.FEED_ATTR.FA_WATER;
                    thirstData.fromSceneTrigger = false;
                    UI_DoRaiseMediator.OpenDoRaise(thirstData);
                    break;
                case UI_RaisePetProxy.RaiseState.Cleaness:
                    _lastRaiseState = UI_RaisePetProxy.RaiseState.Cleaness;
                    UI_DoRaiseProxy.DoRaiseInitData cleanData = new UI_DoRaiseProxy.DoRaiseInitData();
                    cleanData.raiseType = proto.FEED_ATTR.FA_CLEAN;
                    cleanData.fromSceneTrigger = false;
                    UI_DoRaiseMediator.OpenDoRaise(cleanData);
                    break;
                case UI_RaisePetProxy.RaiseState.Mood:
                    _lastRaiseState = UI_RaisePetProxy.RaiseState.Mood;
                    UI_DoRaiseProxy.DoRaiseInitData moodData = new UI_DoRaiseProxy.DoRaiseInitData();
                    moodData.raiseType = proto.FEED_ATTR.FA_MOOD;
                    moodData.fromSceneTrigger = false;
                    UI_DoRaiseMediator.OpenDoRaise(moodData);
                    break;
            }
        }

        private void UnreachedCheck()
        {
            // Resends WANT_TO_RAISE_PET no more than once per second. While the FSM is in one of
            // the listed run states, it waits 5 seconds. Example: sent at t=10, a press at 10.5
            // does nothing; at 12 a running pet is left alone but an idle one is asked again; at
            // 16 even a running pet is asked again.
            if (Time.realtimeSinceStartup - _lastCheckTime < 1f)
                return;

            if ((PetFsm.ActiveStateName.Equals("DoRunToRaisePet")
                        || PetFsm.ActiveStateName.Equals("JudgeRun2Raise")
                        || PetFsm.ActiveStateName.Equals("BeforeBreak")
                        || PetFsm.ActiveStateName.Equals("CheckedBreak")
                        || PetFsm.ActiveStateName.Equals("RunToRaisePet")))
            {
                if (Time.realtimeSinceStartup - _lastCheckTime > 5f)
                {
                    SendWantToRaisePet();
                }
            }
            else
            {
                SendWantToRaisePet();
            }
        }

        private void SendWantToRaisePet()
        {
            if (PetFsm != null)
            {
                // The timestamp is taken only when the event is actually sent.
                _lastCheckTime = Time.realtimeSinceStartup;
                PetFsm.SendEvent("WANT_TO_RAISE_PET");
            }
        }

        private bool ClickCheck(UI_RaisePetProxy.RaiseState state)
        {
            // Until the pet arrives, any press shows message "1336" and may nudge the FSM again,
            // but the press is refused.
            if(!UI_RaisePetProxy.RunToRaiseReached)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1336", string.Empty));
                UnreachedCheck();
                return false;
            }

            // Each action has its own one-second window, so pressing Food does not delay Water;
            // Enter and other states pass straight through.
            switch(state)
            {
                case UI_RaisePetProxy.RaiseState.Hungry:
                    if ((Time.realtimeSinceStartup - _lastClickTimeHungry) < 1f)
                        return false;
                    _lastClickTimeHungry = Time.realtimeSinceStartup;
                    break;
                case UI_RaisePetProxy.RaiseState.Thirst:
                    if ((Time.realtimeSinceStartup - _lastClickTimeThirst) < 1f)
                        return false;
                    _lastClickTimeThirst = Time.realtimeSinceStartup;
                    break;
                case UI_RaisePetProxy.RaiseState.Cleaness:
                    if ((Time.realtimeSinceStartup - _lastClickTimeCleaness) < 1f)
                        return false;
                    _lastClickTimeCleaness = Time.realtimeSinceStartup;
                    break;
                case UI_RaisePetProxy.RaiseState.Mood:
                    if ((Time.realtimeSinceStartup - _lastClickTimeMood) < 1f)
                        return false;
                    _lastClickTimeMood = Time.realtimeSinceStartup;
                    break;
                case UI_RaisePetProxy.RaiseState.Train:
                    if ((Time.realtimeSinceStartup - _lastClickTimeTrain) < 1f)
                        return false;
                    _lastClickTimeTrain = Time.realtimeSinceStartup;
                    break;
            }

            return true;
        }

        private void TranslateStaticLabel()
        {
            // Fills each fixed label from its text id, addressed by path under this transform.
            UIHelper.TranslateStaticLable(this.transform, "579", string.Empty, "Enter/Ctr/Food/BG/Text",false);
            UIHelper.TranslateStaticLable(this.transform, "580", string.Empty, "Enter/Ctr/Water/BG/Text", false);
            UIHelper.TranslateStaticLable(this.transform, "581", string.Empty, "Enter/Ctr/Mood/BG/Text", false);
            UIHelper.TranslateStaticLable(this.transform, "53", string.Empty, "Enter/Ctr/Clean/BG/Text", false);
            UIHelper.TranslateStaticLable(this.transform, "563", string.Empty, "Enter/Ctr/Train/BG/Text", false);
            UIHelper.TranslateStaticLable(this.transform, "582", string.Empty, "Train/MC/Task/tips", false);
            UIHelper.TranslateStaticLable(this.transform, "243", string.Empty, "Raise/Bottom/Detail1/Row/Num", false);
            UIHelper.TranslateStaticLable(this.transform, "243", string.Empty, "Raise/Bottom/Detail2/Row/Num", false);
            UIHelper.TranslateStaticLable(this.transform, "745", string.Empty, "Train/MC/Output/Box/Cost1", false);
            UIHelper.TranslateStaticLable(this.transform, "1068", string.Empty, "Train/MC/Output/Box/Cost2", false);
            UIHelper.TranslateStaticLable(this.transform, "2028", string.Empty, "UI/AutoFeedSet/AutoFeedSet/Text", false);
        }
    }

}
