/*
 * Shows one head icon in the order-mission list: a portrait, a selection overlay and a new/ok
 * flag, all hidden when the mission's state is NONE. Drawing waits until both GameAwake and
 * InitData have run, in either order. A click selects the mission in the proxy, marks it viewed
 * and broadcasts OrderMission_SelectOne, so every head updates its own overlay. RefreshData
 * redraws the portrait only when the head url changes. The proxy is looked up lazily through the
 * facade.
 */
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_OrderMissionHead : ViewBasic
    {
        public class OrderMissionHeadData : IData
        {
            public int idx;
            public string headurl;
            public proto.ORDER_MISSION_STATE state;
            /// <summary>
            /// True while the NEW flag should show; cleared locally once the mission is viewed.
            /// </summary>
            public bool notViewed;
        }


        private OrderMissionHeadData _data;
        private bool _inited = false;
        /// <summary>
        /// _inited and _awaked gate FillData so it draws only after both InitData and GameAwake
        /// have run.
        /// </summary>
        private bool _awaked = false;

        private Transform _head;
        private Transform _select;
        private Transform _flagNew;
        private Transform _flagOK;

        protected override void GameAwake()
        {
            _head = transform.FindChild("Head");
            _select = transform.FindChild("Select");
            _flagNew = transform.FindChild("Flag/new");
            _flagOK = transform.FindChild("Flag/ok");
            _select.gameObject.SetActive(false);
            _flagNew.gameObject.SetActive(false);
            _flagOK.gameObject.SetActive(false);

            UGUIEventListener.Get(gameObject, Enum_SoundEffect_UI.xuanzhong.ToString()).onClick += OnClickHead;

            facade.AddEvent(Event_Enum.OrderMission_SelectOne.ToString(), EventSelectOne);

            _awaked = true;
            FillData();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            _data = data as OrderMissionHeadData;
            _inited = true;
            FillData();
        }

        protected override void GameStart()
        {

        }

        protected override void GameUpdate()
        {

        }

        protected override void GameOnDestroy()
        {
            facade.RemoveEvent(Event_Enum.OrderMission_SelectOne.ToString(), EventSelectOne);
        }

        /// <summary>
        /// Requires InitData to have set _data, since the head url is compared against it. For
        /// state NONE it hides and returns before storing nData, so _data keeps the old record.
        /// </summary>
        public void RefreshData(IData data)
        {
            OrderMissionHeadData nData = data as OrderMissionHeadData;
            if (nData == null)
                return;
            if(nData.state == proto.ORDER_MISSION_STATE.NONE)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            if(nData.headurl != _data.headurl)
            {
                _head.GetChild(x => {
                    UIHelper.FillPlayerHead(x.gameObject, new UIHelper.FillPlayerHeadData {
                        headurl = nData.headurl,
                    });
                });
            }
            _data = nData;
            FillState();
        }

        void FillData()
        {
            if (!_inited || !_awaked)
                return;
            if (_data.state == proto.ORDER_MISSION_STATE.NONE)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            // Proxy is null when the command is not registered; the portrait, overlay and flags
            // are then left undrawn.
            if (this == null || Proxy == null)
                return;
            _head.GetChild(x => {
                UIHelper.FillPlayerHead(x.gameObject, new UIHelper.FillPlayerHeadData
                {
                    headurl = _data.headurl,
                });
            });
            _select.gameObject.SetActive(Proxy._curOrderIdx == _data.idx);
            FillState();
        }

        /// <summary>
        /// Showing the selected mission's head counts as viewing it. Flags: COOLDOWN shows none,
        /// PROGRESS shows ok, NEW shows new only while notViewed, and any other state shows none.
        /// </summary>
        void FillState()
        {
            if (Proxy._curOrderIdx == _data.idx)
            {
                MarkViewed();
            }

            switch (_data.state)
            {
                case proto.ORDER_MISSION_STATE.COOLDOWN:
                    _flagNew.gameObject.SetActive(false);
                    _flagOK.gameObject.SetActive(false);
                    break;
                case proto.ORDER_MISSION_STATE.PROGRESS:
                    _flagNew.gameObject.SetActive(false);
                    _flagOK.gameObject.SetActive(true);
                    break;
                case proto.ORDER_MISSION_STATE.NEW:
                    if (_data.notViewed)
                    {
                        _flagNew.gameObject.SetActive(true);
                        _flagOK.gameObject.SetActive(false);
                    }
                    else
                    {
                        _flagNew.gameObject.SetActive(false);
                        _flagOK.gameObject.SetActive(false);
                    }
                    break;
                default:
                    _flagNew.gameObject.SetActive(false);
                    _flagOK.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Clicks on the already selected head are ignored. SelectOne runs before MarkViewed so the
        /// proxy's MarkViewed names this mission.
        /// </summary>
        private void OnClickHead(GameObject go)
        {
            if (_data.idx == Proxy._curOrderIdx)
                return;
            Proxy.SelectOne(_data.idx);
            MarkViewed();
            facade.DispatchEvent(new GameEvent(Event_Enum.OrderMission_SelectOne.ToString(), _data.idx));
        }

        /// <summary>
        /// Every head receives this; the argument values are ignored and each head compares its own
        /// idx with the proxy's current one.
        /// </summary>
        private bool EventSelectOne(params object[] args)
        {
            if (args == null)
                return true;
            _select.gameObject.SetActive(Proxy._curOrderIdx == _data.idx);

            return true;
        }

        /// <summary>
        /// Only unviewed NEW or PROGRESS missions count. The flag is cleared before calling the
        /// proxy, which sends a request only when the mission has no player name yet.
        /// </summary>
        private void MarkViewed()
        {
            if (!_data.notViewed)
                return;

            if (_data.state == proto.ORDER_MISSION_STATE.PROGRESS || 
                _data.state == proto.ORDER_MISSION_STATE.NEW)
            {
                _data.notViewed = false;
                _flagNew.gameObject.SetActive(false);
                Proxy.MarkViewed();
            }
        }

        UI_OrderMissionCtrProxy m_Proxy;
        /// <summary>
        /// Cached after the first successful lookup; returns null while the command is absent or
        /// the object has been destroyed.
        /// </summary>
        UI_OrderMissionCtrProxy Proxy
        {
            get
            {
                if (m_Proxy == null)
                {
                    if (this == null || facade == null ||
                        !facade.HasCmd(UI_OrderMissionCtrCommand.NAME))
                        return null;
                    m_Proxy = (UI_OrderMissionCtrProxy)facade.GetProxy(UI_OrderMissionCtrCommand.NAME);
                }
                return m_Proxy;
            }
        }
    }
}
