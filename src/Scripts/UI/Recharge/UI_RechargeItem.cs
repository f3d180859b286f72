/*
 * One shop cell for a gold tier or a diamond package. RechargeItemData turns a BuyGoldVO or
 * RechargeVO row into cost, outputs, text ids and an icon. The cell fills its labels only once it
 * is both awake and given data, whichever comes second. Buying gold checks the player's diamonds
 * and requests the purchase. Buying diamonds logs the click, then either shows a notice or grants
 * diamonds through a GM command, depending on platform. A bonus label shows either the extra
 * output or a first-purchase hint, using the bought-tier list in UI_RechargeProxy.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;
using System.Collections.Generic;

namespace melbeVo
{
    public class UI_RechargeItem : ViewBasic
    {
        /// <summary>
        /// Flattened cell data. Fields keep their defaults when the given row is null.
        /// </summary>
        public class RechargeItemData : IData
        {
            public UI_RechargeProxy.RechargeType type;
            public string bundle = string.Empty;
            public string prefab = string.Empty;
            public uint tableID;
            public int cost;
            public int output1;
            public int output2;
            public int nameId;
            public int desId;
            public ConvertDataMgr.MoneyType costType;
            public string iconId = string.Empty;
            public RechargeItemData(UI_RechargeProxy.RechargeType _type, BuyGoldVO vo)
            {
                type = _type;
                if (vo != null)
                {
                    // The table id is the first entry of the comma-separated id string, so "5,7"
                    // gives 5.
                    tableID = UIHelper.StringToTArray<uint>(vo.id, ',')[0];
                    proto.Res costRes = UIHelper.String2Res(vo.cost);
                    if (costRes != null)
                    {
                        cost = costRes.amount;
                        // Resource id 1 means Gold and 2 means Diamond; any other id leaves
                        // costType at its default.
                        switch (costRes.id)
                        {
                            case 1:
                                costType = ConvertDataMgr.MoneyType.Gold;
                                break;
                            case 2:
                                costType = ConvertDataMgr.MoneyType.Diamond;
                                break;
                        }
                        // The cost resource id doubles as the icon id shown on the buy button.
                        iconId = costRes.id.ToString();
                    }
                    output1 = vo.output1;
                    output2 = vo.output2;
                    nameId = vo.name;
                    desId = vo.des;
                    bundle = vo.icon_bundle;
                    prefab = vo.icon_prefab;
                }
            }

            /// <summary>
            /// Diamond packages are bought with cash, so the cost comes straight from the row and a
            /// fixed icon id is used.
            /// </summary>
            public RechargeItemData(UI_RechargeProxy.RechargeType _type, RechargeVO vo)
            {
                type = _type;
                if (vo != null)
                {
                    tableID = UIHelper.StringToTArray<uint>(vo.id, ',')[0];
                    costType = ConvertDataMgr.MoneyType.Cash;
                    cost = vo.cost;
                    iconId = "15";
                    output1 = vo.output1;
                    output2 = vo.output2;
                    nameId = vo.name;
                    desId = vo.des;
                    bundle = vo.icon_bundle;
                    prefab = vo.icon_prefab;
                }
            }
        }

        private Transform _itemParent;
        private Transform _buyBtn;
        private Text _des;
        private Text _money;
        private Transform _add;
        private Text _addText;

        private RechargeItemData _data;

        /// <summary>
        /// These flags are this cell's own. TryWork and OnClickBuy run only after GameAwake and
        /// InitData have both set them.
        /// </summary>
        private bool _inited = false;
        private bool _awaked = false;

        /// <summary>
        /// Cached on first use by the TUIRechargeProxy property.
        /// </summary>
        private UI_RechargeProxy _uiRechargeProxy;

        protected override void GameAwake()
        {
            this._itemParent = this.transform.FindChild("itemParent");
            this._buyBtn = this.transform.FindChild("BuyBtn");
            // This first fill sets the button's caption and click handler; TryWork later fills the
            // price and icon through the same child lookup.
            PrefabInPrefab.GetChild(_buyBtn, (GameObject x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    text = ConvertDataMgr.GetTextByID("266"),
                    clickEvent = OnClickBuy,
                });
            });
            this._des = this.transform.FindChild("des").GetComponent<Text>();
            this._money = this.transform.FindChild("money").GetComponent<Text>();
            this._add = this.transform.FindChild("add");
            this._addText = this._add.FindChild("Text").GetComponent<Text>();

            // Unsubscribed in GameOnDestroy. Every cell gets both events, and each filters the
            // events itself.
            this.facade.AddEvent(Event_Enum.Recharge_BuyGoldRsp.ToString(), this.EventBuyGoldRsp);
            this.facade.AddEvent(Event_Enum.Recharge_BuyGoldQueryDataOK.ToString(), this.EventBuyGoldQueryDataOK);

            this._awaked = true;

            // Covers the case where InitData ran before awake; otherwise TryWork returns at once
            // and InitData will call it.
            this.TryWork();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            this._data = data as RechargeItemData;
            this._inited = true;

            // Covers the case where awake already happened; both calls together ensure TryWork
            // completes once both are ready.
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
            this.facade.RemoveEvent(Event_Enum.Recharge_BuyGoldRsp.ToString(), this.EventBuyGoldRsp);
            this.facade.RemoveEvent(Event_Enum.Recharge_BuyGoldQueryDataOK.ToString(), this.EventBuyGoldQueryDataOK);
        }

        private void TryWork()
        {
            if (!this._inited || !this._awaked)
                return;

            // The buy button shows the cost as a number next to the currency icon chosen in
            // RechargeItemData.
            PrefabInPrefab.GetChild(_buyBtn, (GameObject buyBtnGo) =>
            {
                UIHelper.FillCommonBtn(buyBtnGo, new UIHelper.FillCommonBtnData()
                {
                    num = _data.cost.ToString(),
                    iconID = _data.iconId,
                });
            });

            // The icon prefab loads from the row's bundle and is cloned under itemParent when the
            // load completes.
            UGUItools.LoadAssetByAssetBundle<GameObject>(_data.bundle, _data.prefab, (GameObject obj) =>
            {
                UIHelper.CloneGo(this._itemParent, obj);
            });
            this.RefreshAdd();
            // The name text takes output1 as its argument, so the label shows the amount received.
            this._money.text = ConvertDataMgr.GetTextByID(_data.nameId.ToString(), _data.output1.ToString());
            this._des.text = ConvertDataMgr.GetTextByID(_data.desId.ToString());
        }

        /// <summary>
        /// Decides the bonus badge. output2 above 0 shows text "734" with that amount. Otherwise, a
        /// gold tier not yet bought shows text "1252". In any other case the badge is hidden.
        /// Example: output2 = 0, Gold type, tableID 3 not in the bought list shows the hint.
        /// </summary>
        private void RefreshAdd()
        {
            if (_data.output2 > 0)
            {
                this._add.gameObject.SetActive(true);
                this._addText.text = ConvertDataMgr.GetTextByID("734", _data.output2.ToString());
            }
            else
            {
                if (this.FirstGold())
                {
                    this._add.gameObject.SetActive(true);
                    this._addText.text = ConvertDataMgr.GetTextByID("1252");
                }
                else
                    this._add.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Passed as the confirm callback when diamonds are short; it asks the open recharge view
        /// to switch to the Diamond tab.
        /// </summary>
        private void BuyDiamond()
        {
            this.facade.DispatchEvent(new GameEvent(Event_Enum.Recharge_SwitchChargeTab.ToString(), new object[] { UI_RechargeProxy.RechargeType.Diamond }));
        }

        void OnClickBuy(GameObject go)
        {
            if (!this._inited || !this._awaked) return;

            // The throttle lives on the single recharge proxy, so all cells share one two-second
            // window.
            if (!this.TUIRechargeProxy.CanClick())
                return;

            if (_data.type == UI_RechargeProxy.RechargeType.Gold)
            {
                // Gold tiers with any other cost type do nothing on click.
                if (_data.costType == ConvertDataMgr.MoneyType.Diamond)
                {
                    // Example: 80 diamonds and a cost of 100 asks to recharge; 100 or more sends
                    // the buy request for this tier.
                    if (GameProxy.m_PlayerInfo.playervo.diamond < _data.cost)
                    {
                        MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("733"),
                            this.BuyDiamond, null);
                    }
                    else if (GameProxy.m_PlayerInfo.playervo.diamond >= _data.cost)
                    {
                        this.DoBuyGold(_data.tableID);
                    }
                }
            }
            else if (_data.type == UI_RechargeProxy.RechargeType.Diamond)
            {
                // Each diamond click first sends a client log with id 2 and this package's table
                // id.
                var client_log = new C2S_CLIENT_LOG_REQ();
                client_log.execute(new C2S_CLIENT_LOG_REQ.ClientLogReqData()
                {
                    id = 2u,
                    args = new List<long>() { _data.tableID },
                });
                // On the baidu and 4399 platforms, only a notice is shown.
                switch (GameConfig.s_cur_platform)
                {
                    case PLAT_FORM.baidu:
                    case PLAT_FORM.p4399:
                        MessageBox.SendSimpleMsg("测试期间，本充值功能暂不开放……", null);
                        break;
                    default:
                        // Elsewhere a GM command adds output1 + output2 of resource 2. A local
                        // reward popup for the same total is shown without waiting for a reply.
                        // For example, 60 + 6 adds 66.
                        new C2S_GM_COMMAND_REQ().execute(new C2S_GM_COMMAND_REQ.GmCommandReqData() { cmd = string.Format("addres 2 {0}", _data.output1 + _data.output2) });
                        List<dropData> dropList;
                        List<proto.Res> res = new List<Res>();
                        proto.Res r = new Res();
                        r.id = 2u;
                        r.amount = _data.output1 + _data.output2;
                        res.Add(r);
                        dropList = ConvertDataMgr.Res2DropData(res);
                        CommonDataMgr.GetNormalReward(new GetRewardData() { drop_list = dropList, isAutoQuit = true, quitTime = 1, isFlyToUp = true });
                        break;
                }
            }
        }

        private bool FirstGold()
        {
            if (_data.type != UI_RechargeProxy.RechargeType.Gold)
                return false;

            // The proxy holds the tiers already bought, so a gold tier is "first" only while its
            // id is missing from that list.
            return !this.TUIRechargeProxy._boughtGoldIds.Contains(_data.tableID);
        }

        private void DoBuyGold(uint tableID)
        {
            new C2S_BUY_GOLD_REQ().execute(new C2S_BUY_GOLD_REQ.BuyGoldReqData()
            {
                id = tableID,
            });
        }

        private bool EventBuyGoldQueryDataOK(object[] args)
        {
            this.RefreshAdd();
            return true;
        }

        private bool EventBuyGoldRsp(object[] args)
        {
            if (args == null || args.Length != 2)
                return true;
            // args[1] carries the bought tier's id, so only the matching cell re-evaluates its
            // badge.
            uint tableID = (uint)args[1];
            if (tableID == this._data.tableID)
            {
                this.RefreshAdd();
            }
            return true;
        }


        /// <summary>
        /// Looks up the recharge proxy by the command's name on first access and reuses it
        /// afterwards.
        /// </summary>
        protected UI_RechargeProxy TUIRechargeProxy
        {
            get
            {
                if (this._uiRechargeProxy == null)
                {
                    this._uiRechargeProxy = (UI_RechargeProxy)this.facade.GetProxy(UI_RechargeCommand.NAME);
                }
                return this._uiRechargeProxy;
            }
        }
    }
}
