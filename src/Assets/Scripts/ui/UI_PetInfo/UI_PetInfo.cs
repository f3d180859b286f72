/*
 * Drives the pet information screen: a row of four tab buttons (info, fitting room, action,
 * train), an exit button and a scrollable strip of pet heads. The view holds no pet state of its
 * own; it looks up a shared UI_PetInfoProxy and forwards tab changes, entry data and exit phases
 * to it. Entry goes InitData → TryShow → BeforeShow, which resets the proxy state and applies the
 * stored entry tab, then AfterShow, which sends a pet query. Facade events registered in
 * DoGameAwake and removed in GameOnDestroy fill the head strip, toggle panels, refresh red-dot
 * tips and trigger hiding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace melbeVo
{
    public class UI_PetInfo : UI_AniView
    {
        /// <summary>
        /// Entry parameters passed through InitData; enterType defaults to the attribute tab when
        /// the caller leaves it unset.
        /// </summary>
        public class PetInfoData : IData
        {
            public uint petID;
            public bool isFromActionEnter;
            public UI_PetInfoProxy.ExtendCmd extendCmd;
            public UI_PetInfoProxy.StateType enterType = UI_PetInfoProxy.StateType.Attr;
        }

        private Transform _title;
        private Transform _btns;

        private Transform _infoBtn;
        private Transform _infoBtnNode;
        private GameObject _infoBtnTip;

        private Transform _fittingRoomBtn;
        private Transform _fittingRoomBtnNode;
        private GameObject _fittingRoomBtnTip;

        private Transform _actionBtn;
        private Transform _actionBtnNode;
        private GameObject _actionBtnTip;

        private Transform _trainBtn;
        private Transform _trainBtnNode;
        private GameObject _trainBtnTip;

        private Transform _exit;

        private Transform _info;
        private Transform _infoPanel;
        private ScrollRect _srcollView;
        private Transform _content;
        private Transform _BustPhotoPrefab;

        /// <summary>
        /// Captured by InitData and applied by InitLocalData on every show, so a reshow without new
        /// data reopens the last requested pet and tab.
        /// </summary>
        private UI_PetInfoProxy.StateType _enterState;
        private uint _enterPetID;

        private List<UI_PetInfoPetHead> _cachedDatas = new List<UI_PetInfoPetHead>();

        /// <summary>
        /// False from awake until the PetInfo_SubModuleOK event arrives; it widens when the exit
        /// button is allowed to fire.
        /// </summary>
        private bool _subModuleOK;
        /// <summary>
        /// Timestamp for the 0.4 s debounce in HandleClick, shared by all tab buttons and the
        /// background.
        /// </summary>
        private float _lastClickTime;

        /// <summary>
        /// Set when pet data is ready but the head strip could not be filled yet; cleared once a
        /// fill coroutine starts.
        /// </summary>
        private bool _waitToFillPetHead;

        private UI_PetInfoProxy _uiPetInfoProxy;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            _subModuleOK = false;

            _title = _ui.FindChild("Title");
            _btns = _title.FindChild("Btns");

            _infoBtn = _btns.FindChild("Info");
            _infoBtnNode = _infoBtn.FindChild("Btn");
            _fittingRoomBtn = _btns.FindChild("FittingRoom");
            _fittingRoomBtnNode = _fittingRoomBtn.FindChild("Btn");
            _actionBtn = _btns.FindChild("Action");
            _actionBtnNode = _actionBtn.FindChild("Btn");
            _trainBtn = _btns.FindChild("Train");
            _trainBtnNode = _trainBtn.FindChild("Btn");

            _fittingRoomBtnTip = _fittingRoomBtn.FindChild("Btn/tip").gameObject;
            _trainBtnTip = _trainBtn.FindChild("Btn/tip").gameObject;

            _exit = _title.FindChild("Exit");
            // The exit button applies two time gates against the shared
            // UI_HomeNode.CloseLastClickTime: under 0.5 s since the last close it is ignored, and
            // between 0.5 s and 2 s it works only once a sub-module has reported ready. Example:
            // last close at 10.0, click at 11.0 gives 1.0 s, so it hides only if _subModuleOK is
            // true; a click at 12.5 always hides.
            PrefabInPrefab.GetChild(_exit, (x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = (OBJ) =>
                        {
                            if (Time.realtimeSinceStartup - UI_HomeNode.CloseLastClickTime < 0.5f)
                                return;
                            if (_subModuleOK || Time.realtimeSinceStartup - UI_HomeNode.CloseLastClickTime > 2.0f)//开启二级界面或 避免穿透上一个关闭时播放的关闭按钮动画
                            {
                                UI_HomeNode.CloseLastClickTime = Time.realtimeSinceStartup;
                                TryHide(true, false, 0);
                                UI_GameGuider.CheckUIGameGuider("10032");
                            }
                        }
                });
            });

            _info = _ui.FindChild("Info");

            _infoPanel = _info.FindChild("InfoPanel");
            // The panel is activated before the component is added so the component starts live.
            _infoPanel.gameObject.SetActive(true);
            _infoPanel.gameObject.AddComponent<UI_PetInfoInfoPanel>();

            _srcollView = _info.FindChild("ScrollView").GetComponent<ScrollRect>();
            _content = _srcollView.transform.FindChild("Viewport/Content");

            _BustPhotoPrefab = _info.FindChild("BustPhotoPrefab");
            // The template is kept hidden; IE_FillPetHead clones it and activates each clone.
            _BustPhotoPrefab.gameObject.SetActive(false);

            UIHelper.OnClick(HandleClick, _infoBtn.gameObject, _fittingRoomBtn.gameObject, _actionBtn.gameObject,
                _trainBtn.gameObject);

            #region 调音乐，音效
            // Clicks on the view's own root also route into HandleClick, where they become a
            // mask-click event.
            UGUIBtnListener.Get(this.gameObject, Enum_SoundEffect_UI.anniu.ToString(), false).onClicked += HandleClick;
            #endregion

            facade.AddEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), EventPetInfoDataReady);
            facade.AddEvent(Event_Enum.PetInfo_ShowOrHidePetsInfo.ToString(), EventShowOrHidePetsInfo);
            facade.AddEvent(Event_Enum.PetInfo_HidePetInfo.ToString(), EventHidePetInfo);
            facade.AddEvent(Event_Enum.PetInfo_ExitPetInfo.ToString(), EventExitPetInfo);
            facade.AddEvent(Event_Enum.YardCloth_ShowOrHidePetAndClothForTalentEgg.ToString(), EventShowOrHidePetAndClothForTalentEgg);
            facade.AddEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
            facade.AddEvent(Event_Enum.PetInfo_SubModuleOK.ToString(), EventSubModuleOK);

            // Tips are set from the current red-dot flags here, and afterwards only change through
            // EventRedDotChange.
            RefreshEquipTip();
            RefreshTrainFeedTip();

            TranslateStaticLabel();

            // Awake shows the view immediately; InitData calls TryShow again once entry data is
            // known.
            TryShow(true, true, false, 0);
        }

        protected override void GameStart()
        {
            base.GameStart();

            if (TUIPetInfoProxy != null)
                TUIPetInfoProxy.SetView(this.transform);
        }

        protected override void GameUpdate()
        {
            base.GameUpdate();
            if (Input.GetKeyDown(KeyCode.M))
            {
                TUIPetInfoProxy.TestNewPet();
            }
        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.PetInfo_PetInfoDataReady.ToString(), EventPetInfoDataReady);
            facade.RemoveEvent(Event_Enum.PetInfo_ShowOrHidePetsInfo.ToString(), EventShowOrHidePetsInfo);
            facade.RemoveEvent(Event_Enum.PetInfo_HidePetInfo.ToString(), EventHidePetInfo);
            facade.RemoveEvent(Event_Enum.PetInfo_ExitPetInfo.ToString(), EventExitPetInfo);
            facade.RemoveEvent(Event_Enum.YardCloth_ShowOrHidePetAndClothForTalentEgg.ToString(), EventShowOrHidePetAndClothForTalentEgg);
            facade.RemoveEvent(Event_Enum.Home_RedDotChange.ToString(), EventRedDotChange);
            facade.RemoveEvent(Event_Enum.PetInfo_SubModuleOK.ToString(), EventSubModuleOK);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            // A missing or wrong-typed payload leaves the previous entry values in place and does
            // not trigger a show.
            PetInfoData enterData = data as PetInfoData;
            if (enterData == null)
                return;

            _enterState = enterData.enterType;
            _enterPetID = enterData.petID;
            // This flag is static on the proxy type, so it is shared by every proxy instance,
            // unlike the instance field set on the next line.
            UI_PetInfoProxy._isFromModelEnter = enterData.isFromActionEnter;
            TUIPetInfoProxy._extendCmd = enterData.extendCmd;

            TryShow(true, true, false, 0);
        }

        protected override bool BeforeShow(int flag)
        {
            // The proxy state is reset before InitLocalData applies the entry tab, so every show
            // starts from the same base.
            TUIPetInfoProxy.SetPetInfoState(false);
            InitLocalData();
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            // The query is sent only after the show completes, on every show.
            new C2S_QUERY_PETS_REQ().execute();
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);

            //切换到子界面 0 ，从子界面退出到父界面flag 1，父界面退出到它的父界面 2 
            if (flag == 0)
            {
                // Flag 0 triggers two proxy calls: Sub here before hiding and Self in AfterHide;
                // any other flag triggers only Hide.
                TUIPetInfoProxy.ExitModule(UI_PetInfoProxy.ExitType.Sub);
            }
            else
            {
                TUIPetInfoProxy.ExitModule(UI_PetInfoProxy.ExitType.Hide);
            }
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

            if (flag == 0)
            {
                TUIPetInfoProxy.ExitModule(UI_PetInfoProxy.ExitType.Self);
            }
        }

        #region private function

        /// <summary>
        /// Hides yard pets and the home UI, makes the view active, selects the entry pet, then
        /// forces the entry tab. CurStateType is cleared to None first so ChangeState's equality
        /// check cannot skip the entry tab, and changeAll resets every tab button.
        /// </summary>
        private void InitLocalData()
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.Pet_ShowOrHideYardPet.ToString(), false));

            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
            gameObject.SetActive(true);

            TUIPetInfoProxy.InitFirstPet(_enterPetID);
            TUIPetInfoProxy.CurStateType = UI_PetInfoProxy.StateType.None;
            ChangeState(_enterState, true);
        }

        /// <summary>
        /// Ignored while hidden or within 0.4 s of the previous accepted click; each tab button
        /// maps to one proxy state.
        /// </summary>
        private void HandleClick(GameObject go)
        {
            if (!IsShow)
                return;
            if (Time.realtimeSinceStartup - _lastClickTime < 0.4f)
                return;
            _lastClickTime = Time.realtimeSinceStartup;

            if (go == _infoBtn.gameObject)
            {
                ChangeState(UI_PetInfoProxy.StateType.Attr, false);
            }
            else if (go == _fittingRoomBtn.gameObject)
            {
                ChangeState(UI_PetInfoProxy.StateType.FittingRoom, false);
            }
            else if (go == _actionBtn.gameObject)
            {
                ChangeState(UI_PetInfoProxy.StateType.DanceAction, false);
            }
            else if (go == _trainBtn.gameObject)
            {
                ChangeState(UI_PetInfoProxy.StateType.Train, false);
            }
            else if (go == this.gameObject)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_ClickMask.ToString(), null));
            }
        }

        private bool EventSubModuleOK(object[] args)
        {
            _subModuleOK = true;
            return true;
        }

        private void RefreshEquipTip()
        {
            _fittingRoomBtnTip.gameObject.SetActive(GameProxy.m_PlayerInfo.LocalRedDot.has_new_equip);
        }

        /// <summary>
        /// Expects exactly one argument, a List of Enum_RedDot; any other shape is ignored. Only
        /// the tips whose flags appear in the list are refreshed.
        /// </summary>
        private bool EventRedDotChange(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;
            List<Enum_RedDot> lst = (List<Enum_RedDot>)args[0];
            if (lst != null)
            {
                if (lst.Contains(Enum_RedDot.HasTrainFeed))
                    RefreshTrainFeedTip();
                if (lst.Contains(Enum_RedDot.HasNewEquip))
                    RefreshEquipTip();
            }
            return true;
        }

        private void RefreshTrainFeedTip()
        {
            _trainBtnTip.gameObject.SetActive(GameProxy.m_PlayerInfo.LocalRedDot.has_train_feed);
        }

        private bool EventShowOrHidePetAndClothForTalentEgg(object[] args)
        {
            // Assumes args[0] is a bool; unlike the other handlers, it does not check args first.
            bool active = (bool)args[0];
            gameObject.SetActive(active);
            return true;
        }

        private bool EventHidePetInfo(object[] args)
        {
            // Flag 1 here, whereas exit paths use 0, so BeforeHide sends ExitType.Hide and
            // AfterHide does nothing.
            TryHide(true, false, 1);
            return true;
        }
        private bool EventShowOrHidePetsInfo(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;
            bool isShow = (bool)args[0];

            // Showing the panel also retries a head fill that was deferred while the panel was
            // hidden.
            _info.gameObject.SetActive(isShow);

            if (isShow)
            {
                TryToFillPetHead(false);
            }

            return true;
        }

        private bool EventExitPetInfo(object[] args)
        {
            TryHide(true, false, 0);
            return true;
        }

        private bool EventPetInfoDataReady(object[] args)
        {
            TryToFillPetHead(true);
            return true;
        }

        /// <summary>
        /// doMark records that data is pending. The fill runs only while _info is active; otherwise
        /// the mark stays until EventShowOrHidePetsInfo shows the panel and calls again with false.
        /// Any running fill is stopped by name before a new one starts, so two fills never
        /// interleave.
        /// </summary>
        private void TryToFillPetHead(bool doMark)
        {
            if (doMark)
            {
                _waitToFillPetHead = true;
            }
            if (!_waitToFillPetHead)
                return;
            if (!_info.gameObject.activeSelf)
                return;
            _waitToFillPetHead = false;
            StopCoroutine("IE_FillPetHead");
            StartCoroutine("IE_FillPetHead");
        }

        /// <summary>
        /// Walks the proxy's pet list by index and binds each pet to child i of the content.
        /// Children that already carry a head component are rebound in place; otherwise clones are
        /// created until child i exists, one every 0.08 s, and a head component is added. Example:
        /// with 3 pets and 1 existing head child, index 0 is reused and indexes 1 and 2 each cost
        /// one clone and one wait, about 0.16 s in total.
        /// </summary>
        IEnumerator IE_FillPetHead()
        {
            List<UI_PetInfoProxy.PetInfo> petLst = TUIPetInfoProxy.GetPetList();
            if (petLst.Count == 0)
                yield break;

            for (int i = 0; i < petLst.Count; ++i)
            {
                UI_PetInfoProxy.PetInfo petInfo = petLst[i];

                UI_PetInfoPetHead head = _content.childCount > i ? _content.GetChild(i).GetComponent<UI_PetInfoPetHead>() : null;
                if (head == null)
                {
                    // Starts at the current child count, so it creates clones only when child i is
                    // missing. A child that exists without a head component gets no clone and
                    // falls through to AddComponent below.
                    for (int j = _content.childCount; j <= i; ++j)
                    {
                        Transform addNode = GameObject.Instantiate(_BustPhotoPrefab);
                        addNode.gameObject.SetActive(true);
                        // The clone keeps its world position when reparented, so local z is zeroed
                        // afterwards to keep it on the canvas plane.
                        addNode.SetParent(_content, true);
                        Vector3 addPos = addNode.localPosition;
                        addNode.localScale = Vector3.one;
                        addNode.localPosition = new Vector3(addPos.x, addPos.y, 0);

                        yield return new WaitForSeconds(0.08f);
                    }

                    Transform childNode = _content.GetChild(i);
                    childNode.gameObject.SetActive(true);
                    Vector3 childPos = childNode.localPosition;
                    childNode.localPosition = new Vector3(childPos.x, childPos.y, 0);

                    // The proxy is told the list has finished loading once the last pet's head is
                    // bound.
                    if (i == petLst.Count - 1)
                    {
                        TUIPetInfoProxy.IsLstLoadShow = true;
                    }

                    UI_PetInfoPetHead _cachedData = childNode.gameObject.AddComponent<UI_PetInfoPetHead>();
                    _cachedDatas.Add(_cachedData);
                    _cachedData.InitData(new UI_PetInfoPetHead.PetInfoPetHeadData() { info = petInfo });
                }
                else
                {
                    Transform childNode = _content.GetChild(i);
                    childNode.gameObject.SetActive(true);

                    Vector3 childPos = childNode.localPosition;
                    childNode.localPosition = new Vector3(childPos.x, childPos.y, 0);

                    if (i == petLst.Count - 1)
                    {
                        TUIPetInfoProxy.IsLstLoadShow = true;
                    }
                    head.InitData(new UI_PetInfoPetHead.PetInfoPetHeadData() { info = petInfo });
                }
            }
        }

        /// <summary>
        /// Writes a tween value straight into the horizontal scrollbar, whose value Unity limits to
        /// 0..1.
        /// </summary>
        private void OniTweenUpdate(float val)
        {
            _srcollView.horizontalScrollbar.value = val;
        }

        #endregion

        #region UI ani, state related

        /// <summary>
        /// Resolved from the facade on first use and cached; later reads return the same instance.
        /// </summary>
        private UI_PetInfoProxy TUIPetInfoProxy
        {
            get
            {
                if (_uiPetInfoProxy == null)
                    _uiPetInfoProxy = (UI_PetInfoProxy)facade.GetProxy(UI_PetInfoCommand.NAME);
                return _uiPetInfoProxy;
            }
        }

        /// <summary>
        /// 状态变化
        /// </summary>
        /// <param name="state"></param>
        /// <param name="changeAll">是否强制改变文本按钮位置（首次进入）</param>
        private void ChangeState(UI_PetInfoProxy.StateType state, bool changeAll)
        {
            // Reselecting the active tab does nothing; the proxy is notified only after the
            // buttons have moved.
            if (TUIPetInfoProxy.CurStateType == state)
                return;
            ChangeBtnState(TUIPetInfoProxy.CurStateType, state, changeAll);
            TUIPetInfoProxy.ChangeState(state);
        }

        /// <summary>
        /// Lowers the previous tab's button to local zero and raises the new one to y = 15. With
        /// changeAll, all four are lowered first, which covers first entry when state1 is None and
        /// has no button.
        /// </summary>
        private void ChangeBtnState(UI_PetInfoProxy.StateType state1, UI_PetInfoProxy.StateType state2, bool changeAll)
        {
            Transform changeBtn = null;
            if (changeAll)
            {
                changeBtn = FindBtnNodeByState(UI_PetInfoProxy.StateType.Attr);
                if (changeBtn != null)
                    changeBtn.localPosition = Vector3.zero;
                changeBtn = FindBtnNodeByState(UI_PetInfoProxy.StateType.FittingRoom);
                if (changeBtn != null)
                    changeBtn.localPosition = Vector3.zero;
                changeBtn = FindBtnNodeByState(UI_PetInfoProxy.StateType.DanceAction);
                if (changeBtn != null)
                    changeBtn.localPosition = Vector3.zero;
                changeBtn = FindBtnNodeByState(UI_PetInfoProxy.StateType.Train);
                if (changeBtn != null)
                    changeBtn.localPosition = Vector3.zero;
            }
            else
            {
                changeBtn = FindBtnNodeByState(state1);
                if (changeBtn != null)
                    changeBtn.localPosition = Vector3.zero;
            }

            changeBtn = FindBtnNodeByState(state2);
            if (changeBtn != null)
                changeBtn.localPosition = new Vector3(0, 15, 0);
        }

        /// <summary>
        /// None and any unlisted state return null, and callers skip moving a null button.
        /// </summary>
        private Transform FindBtnNodeByState(UI_PetInfoProxy.StateType state)
        {
            switch (state)
            {
                case UI_PetInfoProxy.StateType.None:
                    return null;
                case UI_PetInfoProxy.StateType.Attr:
                    return _infoBtnNode;
                case UI_PetInfoProxy.StateType.FittingRoom:
                    return _fittingRoomBtnNode;
                case UI_PetInfoProxy.StateType.DanceAction:
                    return _actionBtnNode;
                case UI_PetInfoProxy.StateType.Train:
                    return _trainBtnNode;
                default:
                    return null;
            }
        }
        #endregion

        #region 翻译静态文本

        /// <summary>
        /// Assigns localization keys to each tab's Text node, found by path under this view.
        /// </summary>
        private void TranslateStaticLabel()
        {
            UIHelper.TranslateStaticLable(transform, "561", string.Empty, "Title/Btns/Info/Btn/Text", false);
            UIHelper.TranslateStaticLable(transform, "73", string.Empty, "Title/Btns/FittingRoom/Btn/Text", false);
            UIHelper.TranslateStaticLable(transform, "562", string.Empty, "Title/Btns/Action/Btn/Text", false);
            UIHelper.TranslateStaticLable(transform, "563", string.Empty, "Title/Btns/Train/Btn/Text", false);
        }

        #endregion

    }
}
