/*
 * Provides the mission window with main-mission and order-mission tabs, and the command that
 * creates or reuses it. UI_OrderMissionCtrCommand.OnExecute expects one OrderMissionCtrInitData.
 * The first call loads the "UI_OrderMission" prefab, attaches this view and a mediator, then calls
 * InitData; later calls pass the data to the existing view with isCreate false. InitData calls
 * TryShow, AfterShow switches to the requested tab, and toggling a tab dispatches show or hide
 * events for that panel. Hiding restores the home screen's side nodes and removes the command, and
 * player-info change events refresh the tab red points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_OrderMissionCtr : UI_AniView
    {
        private Transform _closeBtn;

        private Toggle _mainMissionBtn;
        private Toggle _orderMissionBtn;
        private Transform _mainMissionBtnSelected;
        private Transform _orderMissionBtnSelected;
        private Transform _orderMissionTip;
        private Transform _mainMissionTip;

        private ClientRedPoint _orderMissionRedPoint;
        private ClientRedPoint _mainMissionRedPoint;

        private OrderMissionCtrInitData _data;

        /// <summary>
        /// The tab toggle currently made non-interactable, re-enabled when another tab takes over.
        /// </summary>
        private Toggle _lastOne;

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            // Close clicks are ignored while UI_HomeNode.CanCloseClick returns false.
            _closeBtn = _ui.FindChild("BG/CloseBtn");
            _closeBtn.GetChild(x => {
                UIHelper.FillCommonBtn(x,
                    new UIHelper.FillCommonBtnData {
                        clickEvent = go => {
                            if (!UI_HomeNode.CanCloseClick())
                                return;
                            TryHide(true, false, 0);
                        },
                    }
                );
            });

            _mainMissionBtn = _ui.FindChild("TitleBtn/MainMission").GetComponent<Toggle>();
            // The main tab's select overlay starts visible and the order tab's starts hidden.
            _mainMissionBtnSelected = _mainMissionBtn.transform.FindChild("select");
            _mainMissionBtnSelected.gameObject.SetActive(true);
            _orderMissionBtn = _ui.FindChild("TitleBtn/OrderMission").GetComponent<Toggle>();
            _orderMissionBtnSelected = _orderMissionBtn.transform.FindChild("select");
            _orderMissionBtnSelected.gameObject.SetActive(false);
            _mainMissionTip = _mainMissionBtn.transform.FindChild("tip");
            _mainMissionTip.GetChild(x =>
            {
                // A red point is built only if the tip has a child, so either red point field can
                // stay null; RefreshTip checks for this.
                if (x != null) _mainMissionRedPoint = new ClientRedPoint(x.transform);
            });
            _orderMissionTip = _orderMissionBtn.transform.FindChild("tip");
            _orderMissionTip.GetChild(x =>
            {
                if (x != null) _orderMissionRedPoint = new ClientRedPoint(x.transform);
            });

            // The order tab is hidden below level 7. BeforeShow repeats this check, so a level-up
            // while hidden shows on the next open.
            JudgeOrderMissionOpen();
                // Runs on both on and off changes; FillData passes the new state through, so
                // turning a tab off hides its panel.
                _mainMissionBtn.onValueChanged.AddListener(state =>
                {
                    FillData(UI_OrderMissionCtrProxy.TabType.MainMission, state);
                    _mainMissionBtnSelected.gameObject.SetActive(state);
                    ctrStateOfInteract(_mainMissionBtn);
                    if (state)
                    {
                        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
                    }
                });
                _orderMissionBtn.onValueChanged.AddListener(state =>
                {
                    FillData(UI_OrderMissionCtrProxy.TabType.OrderMission, state);
                    _orderMissionBtnSelected.gameObject.SetActive(state);
                    ctrStateOfInteract(_orderMissionBtn);
                    if (state)
                    {
                        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
                    }
                });

            _ui.gameObject.AddComponent<UI_OrderMission>();
            _ui.gameObject.AddComponent<UI_MainMission>();
            RefreshTip();

            facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
            facade.AddEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), EventShowOrHideOtherUIWhenLevUp);
            facade.AddEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshHomeInfo);
            facade.AddEvent(Event_Enum.OrderMission_CloseUI.ToString(), EventCloseUI);

            // Flag 0 makes BeforeShow hide the home screen's side nodes.
            TryShow(true, true, false, 0);
        }

        private void JudgeOrderMissionOpen()
        {
            // The literal 7 equals UI_OrderMissionCtrProxy.OrderMissionOpenLev.
            if (GameProxy.m_PlayerInfo.playervo.lev < 7)
            {
                _orderMissionBtn.gameObject.SetActive(false);
            }
            else
            {
                _orderMissionBtn.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// Re-enables the previously active toggle and disables the given one, so clicking the open
        /// tab again does nothing.
        /// </summary>
        private void ctrStateOfInteract(Toggle toggle)
        {
            if (_lastOne != null)
                _lastOne.GetComponent<Toggle>().interactable = true;
            toggle.GetComponent<Toggle>().interactable = false;
            _lastOne = toggle;
        }

        /// <summary>
        /// The data must be an OrderMissionCtrInitData, or _data is null and the next line throws.
        /// With isCreate true it calls TryShow(true, true, false, 0); with false, TryShow(false,
        /// false, true, 1), and flag 1 skips hiding the home side nodes.
        /// </summary>
        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as OrderMissionCtrInitData;
            TryShow(_data.isCreate, _data.isCreate, !_data.isCreate, _data.isCreate ? 0 : 1);
        }

        protected override bool BeforeShow(int flag)
        {
            if (flag == 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side, false));
            }
            JudgeOrderMissionOpen();
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            
            // Runs after every show, so a repeated command with another type switches tabs on the
            // open window.
            SwitchTab(_data.type);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            // Runs for every hide flag, undoing the side-node hide done for flag 0.
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.Side, true));
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Once hidden, the command registered under NAME is removed from the facade.
            facade.RemoveCmd(UI_OrderMissionCtrCommand.NAME);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
            facade.RemoveEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), EventShowOrHideOtherUIWhenLevUp);
            facade.RemoveEvent(Event_Enum.Home_RefreshPlayerInfo.ToString(), EventRefreshHomeInfo);
            facade.RemoveEvent(Event_Enum.OrderMission_CloseUI.ToString(), EventCloseUI);
        }

        /// <summary>
        /// Expects one argument, a List&lt;Enum_PlayerInfoChange&gt;; an argument of another type
        /// makes the cast throw. If both mission flags change in one update, RefreshTip runs twice.
        /// </summary>
        bool EventRefreshHomeInfo(params object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            var types = (List<Enum_PlayerInfoChange>)args[0];
            if (types == null || types.Count <= 0)
                return true;

            foreach(var each in types)
            {
                switch (each)
                {
                    case Enum_PlayerInfoChange.OrderMissionFlagChange:
                    case Enum_PlayerInfoChange.MainMissionFlagChange:
                        RefreshTip();
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Only a false argument, meaning other UI should hide, closes this window.
        /// </summary>
        bool EventShowOrHideOtherUIWhenLevUp(params object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }

            bool show = (bool)args[0];
            if (!show)
            {
                DoRemoveForMsg();
            }
            
            return true;
        }

        bool EventRemoveOtherUI(params object[] args)
        {
            DoRemoveForMsg();

            return true;
        }

        bool EventCloseUI(params object[] args)
        {
            TryHide(true, false, 0);

            return true;
        }

        /// <summary>
        /// Set by the first remove message and never cleared here, so later remove messages do not
        /// call TryHide again.
        /// </summary>
        bool hasReceivedRemoveMsg = false;
        void DoRemoveForMsg()
        {
            if (hasReceivedRemoveMsg)
                return;
            hasReceivedRemoveMsg = true;

            TryHide(true, false, 0); 
        }

        /// <summary>
        /// If the toggle is already on, setting isOn again does not raise onValueChanged, so
        /// FillData is called directly to show the panel.
        /// </summary>
        void SwitchTab(UI_OrderMissionCtrProxy.TabType tabType)
        {
            switch(tabType)
            {
                case UI_OrderMissionCtrProxy.TabType.MainMission:
                    if (_mainMissionBtn.isOn)
                        FillData(UI_OrderMissionCtrProxy.TabType.MainMission, true);
                    else
                        _mainMissionBtn.isOn = true;
                    break;
                case UI_OrderMissionCtrProxy.TabType.OrderMission:
                    if (_orderMissionBtn.isOn)
                        FillData(UI_OrderMissionCtrProxy.TabType.OrderMission, true);
                    else
                        _orderMissionBtn.isOn = true;
                    break;
            }
        }

        /// <summary>
        /// The main red point depends only on main_mission_done. The order flag is cast straight to
        /// RedPointType, so its values must match that enum's numbering.
        /// </summary>
        void RefreshTip()
        {
            if (_mainMissionRedPoint != null)
                _mainMissionRedPoint.SetState(new ClientRedPoint.RedPointData {
                    type = GameProxy.m_PlayerInfo.playervo.main_mission_done ? ClientRedPoint.RedPointType.Red : ClientRedPoint.RedPointType.None,
                }, true);
            if (_orderMissionRedPoint != null)
                _orderMissionRedPoint.SetState(new ClientRedPoint.RedPointData
                {
                    type = (ClientRedPoint.RedPointType)GameProxy.m_PlayerInfo.playervo.order_mission_flag,
                }, true);
        }

        void FillData(UI_OrderMissionCtrProxy.TabType type, bool state)
        {
            switch(type)
            {
                case UI_OrderMissionCtrProxy.TabType.OrderMission:
                    facade.DispatchEvent(new GameEvent(Event_Enum.OrderMission_ShowOrHide.ToString(), state));
                    break;
                case UI_OrderMissionCtrProxy.TabType.MainMission:
                    facade.DispatchEvent(new GameEvent(Event_Enum.MainMission_ShowOrHide.ToString(), state));
                    break;
            }
        }

        public class OrderMissionCtrInitData : IData
        {
            public UI_OrderMissionCtrProxy.TabType type;
            public bool isCreate = true;
        }
    }


    /// <summary>
    /// Creates the view on first use and feeds later requests to it; the proxy is created in
    /// OnCreate.
    /// </summary>
    public class UI_OrderMissionCtrCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_OrderMissionCtr.ToString(); } }

        private UI_OrderMissionCtr _view;

        public override void OnCreate()
        {
            proxy = new UI_OrderMissionCtrProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The event value must be an object[] with exactly one element, otherwise nothing
            // happens. A null element makes the isCreate assignment throw.
            var args = evt.GetValue() as object[];
            if (args == null || args.Length != 1)
                return;
            var data = args[0] as UI_OrderMissionCtr.OrderMissionCtrInitData;
            if (_view != null)
            {
                data.isCreate = false;
                _view.InitData(data);
            }
            else
            {
                data.isCreate = true;
                var parentObj = UGUItools.RootCanvasGo_DOWN;
                // Without the root canvas, no view is loaded and the request is dropped.
                if (parentObj == null)
                    return;
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_OrderMission", ((obj) =>
                {
                    var uiGo = UGUItools.CreateCompByPrefab(obj, parentObj, false);
                    _view = UGUItools.addCompTo<UI_OrderMissionCtr>(uiGo);
                    // The object starts inactive; InitData's TryShow is what displays it.
                    uiGo.gameObject.SetActive(false);

                    mediator = new UI_OrderMissionCtrMediator(_view, NAME);
                    _view.InitData(data);
                }));
            }
        }

        protected override void OnDispose()
        {

        }
    }
}
