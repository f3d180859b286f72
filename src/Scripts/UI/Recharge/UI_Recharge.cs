/*
 * A recharge shop view with a diamond tab and a gold tab, both toggles, plus an activity button
 * that only shows a message. Each tab's scroll grid is filled with UI_RechargeItem cells from the
 * RechargeVO or BuyGoldVO table, and only the first time that tab is shown after awake. Showing
 * hides the home UI, queries which gold tiers were already bought and selects the requested entry
 * tab. Hiding restores the home UI and removes the recharge command. Facade events can switch
 * tabs, show a gold reward popup after a purchase response, or force the view closed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_Recharge : UI_AniView
    {
        /// <summary>
        /// Carries the tab to select when the view is shown; Diamond is used unless the command
        /// sets another type.
        /// </summary>
        public class RechargeInitData : IData
        {
            public UI_RechargeProxy.RechargeType _enterType = UI_RechargeProxy.RechargeType.Diamond;
        }

        private Transform _exitBtn;

        private Transform _shop;
        private Transform _diamondScroll;
        private Transform _diamondGrid;
        private Transform _goldScroll;
        private Transform _goldGrid;
        private Transform _itemPrefab;

        private Toggle _diamondBtn;
        private Toggle _goldBtn;
        private Toggle _activityBtn;
        private Transform _diamondBtnSelected;
        private Transform _goldBtnSelected;
        private Transform _activityBtnSelected;

        /// <summary>
        /// Set once a tab's grid has been built, so later shows of that tab only toggle its scroll
        /// view and do not rebuild its cells.
        /// </summary>
        private bool _goldDataOK = false;
        private bool _diamondDataOK = false;

        private RechargeInitData _data;

        /// <summary>
        /// The tab toggle most recently made non-interactable, so it can be re-enabled when another
        /// tab is chosen.
        /// </summary>
        private Toggle _lastOne;
        protected override void DoGameAwake()
        {
            base.DoGameAwake();
            this._shop = this._ui.FindChild("Shop");
            this._diamondScroll = this._shop.FindChild("DiamondScrollView");
            this._diamondGrid = this._diamondScroll.FindChild("Viewport/Content");
            // Both scroll views start hidden; FillData activates whichever tab becomes selected.
            this._diamondScroll.gameObject.SetActive(false);

            this._goldScroll = this._shop.FindChild("GoldScrollView");
            this._goldGrid = this._goldScroll.FindChild("Viewport/Content");
            this._goldScroll.gameObject.SetActive(false);
            this._itemPrefab = this._shop.FindChild("ItemPrefab");
            this._itemPrefab.gameObject.SetActive(false);

            this._diamondBtn = this._shop.FindChild("Btn/DiamondBtn").GetComponent<Toggle>();
            this._diamondBtnSelected = this._diamondBtn.transform.FindChild("select");
            // Only the diamond highlight starts on, matching the Diamond default of
            // RechargeInitData.
            this._diamondBtnSelected.gameObject.SetActive(true);
            this._goldBtn = this._shop.FindChild("Btn/GoldBtn").GetComponent<Toggle>();
            this._goldBtnSelected = this._goldBtn.transform.FindChild("select");
            this._goldBtnSelected.gameObject.SetActive(false);
            this._activityBtn = this._shop.FindChild("Btn/ActivityBtn").GetComponent<Toggle>();
            this._activityBtnSelected = this._activityBtn.transform.FindChild("select");
            this._activityBtnSelected.gameObject.SetActive(false);

            this._exitBtn = this._ui.FindChild("Title/TL/Exit");
            PrefabInPrefab.GetChild(_exitBtn, (GameObject x) =>
            {
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData()
                {
                    clickEvent = delegate(GameObject go)
                    {
                        {
                            // The close button is ignored while UI_HomeNode reports that closing
                            // is not allowed.
                            if (!UI_HomeNode.CanCloseClick()) return;

                            TryHide(true, false);
                        }
                    },
                });
            });


            // The listener also runs with state false when this toggle turns off, which hides the
            // diamond scroll view and highlight; only turning on plays the click sound.
            this._diamondBtn.onValueChanged.AddListener((bool state) =>
                {
                    this.FillData(UI_RechargeProxy.RechargeType.Diamond, state);
                    this._diamondBtnSelected.gameObject.SetActive(state);
                    // Locks the chosen toggle, so clicking it again cannot switch the tab off and
                    // leave no grid visible.
                    ctrStateOfInteract(_diamondBtn);
                    if (state)
                        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
                });
            this._goldBtn.onValueChanged.AddListener((bool state) =>
                {
                    this.FillData(UI_RechargeProxy.RechargeType.Gold, state);
                    this._goldBtnSelected.gameObject.SetActive(state);
                    ctrStateOfInteract(_goldBtn);
                    if (state)
                        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);
                });
            // The activity button opens no tab: it shows text "33" and then locks itself like a
            // selected tab.
            UGUIEventListener.Get(_activityBtn.gameObject, Enum_SoundEffect_UI.anniu.ToString(), true,Enum_Key.S_BUTTON).onClick += (go) =>
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33"));
                ctrStateOfInteract(_activityBtn);
            };

            TranslateStaticLabel();
            // These three handlers are removed in GameOnDestroy with the same delegates, so adding
            // a handler here also means removing it there.
            this.facade.AddEvent(Event_Enum.Recharge_SwitchChargeTab.ToString(), this.EventSwitchChargeTab);
            this.facade.AddEvent(Event_Enum.Recharge_BuyGoldRsp.ToString(), this.EventBuyGoldRsp);
            this.facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), this.EventRemoveOtherUI);

            // Resetting both flags on awake means a freshly created view rebuilds each grid the
            // first time that tab is shown.
            this._goldDataOK = false;
            this._diamondDataOK = false;

            TryShow(true, true);
        }


        /// <summary>
        /// Re-enables the previously locked toggle, then disables this one. Exactly one chosen tab
        /// stays non-interactable at a time.
        /// </summary>
        private void ctrStateOfInteract(Toggle toggle)
        {
            if(_lastOne != null)
                _lastOne.GetComponent<Toggle>().interactable = true;
            toggle.GetComponent<Toggle>().interactable = false;
            _lastOne = toggle;
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            this.facade.RemoveEvent(Event_Enum.Recharge_SwitchChargeTab.ToString(), this.EventSwitchChargeTab);
            this.facade.RemoveEvent(Event_Enum.Recharge_BuyGoldRsp.ToString(), this.EventBuyGoldRsp);
            this.facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), this.EventRemoveOtherUI);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            // A non-RechargeInitData argument leaves _data null, and AfterShow reads
            // _data._enterType.
            this._data = data as RechargeInitData;

            TryShow(true, true);
        }

        protected override void BeforeHide(int flag)
        {
            base.BeforeHide(flag);
            // Passes true so the home UI comes back once this view hides; BeforeShow sends the
            // same event with false.
            this.facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),new object[]{UI_HomeNodeAni.NodeAniShowType.All,true}));
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);
            // Removing the command when hiding ends makes the next open go through
            // UI_RechargeCommand again.
            this.facade.RemoveCmd(UI_RechargeCommand.NAME);
        }

        protected override bool BeforeShow(int flag)
        {
            this.facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(),new object[]{UI_HomeNodeAni.NodeAniShowType.All,false}));
            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);
            // Moving to last sibling draws this view above the other children of its parent.
            base.transform.SetAsLastSibling();
			// Each show re-requests the bought gold tiers, so the first-purchase labels on gold
			// cells can be refreshed.
			new C2S_BUY_GOLD_QUERY_REQ().execute();
            // The entry tab is chosen after the view is shown, so FillData's awake and init checks
            // have passed by then.
            this.SwitchTab(_data._enterType);
        }

        private bool EventBuyGoldRsp(object[] args)
        {
            // A response needs exactly two arguments; this handler reads only the first, the gold
            // amount.
            if (args == null || args.Length != 2)
                return true;

            int num = (int)args[0];
            List<dropData> dropList;
            List<proto.Res> res = new List<Res>();
            proto.Res r = new Res();
            // Resource id 1 is the id that RechargeItemData maps to Gold; the reward popup shows
            // that amount. For example, args[0] = 500 shows a 500-gold drop.
            r.id = 1u;
            r.amount = num;
            res.Add(r);
            dropList = ConvertDataMgr.Res2DropData(res);
            // The popup closes itself after the quitTime of 1 and uses the fly-to-top effect.
            CommonDataMgr.GetNormalReward(new GetRewardData() { drop_list = dropList, isAutoQuit = true, quitTime = 1, isFlyToUp = true});
         
            return true;
        }

        private bool EventRemoveOtherUI(object[] args)
        {
            // Lets the guide system close the shop on demand.
            TryHide(true, false);
            return true;
        }

        private bool EventSwitchChargeTab(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;
            // The argument is unboxed as an int, then cast to RechargeType. Activity, Score and SP
            // fall through SwitchTab unchanged.
            var type = (UI_RechargeProxy.RechargeType)(int)args[0];
            this.SwitchTab(type);

            return true;
        }

        /// <summary>
        /// Changing a toggle triggers its onValueChanged listener, which fills the tab, but an
        /// already-on toggle raises no event, so that case calls FillData directly.
        /// </summary>
        private void SwitchTab(UI_RechargeProxy.RechargeType tabType)
        {
            switch (tabType)
            {
                case UI_RechargeProxy.RechargeType.Gold:
                    if (this._goldBtn.isOn)
                    {
                        this.FillData(UI_RechargeProxy.RechargeType.Gold, true);
                    }
                    else
                    {
                        // Turning this toggle on runs the gold listener, which fills the grid,
                        // shows the highlight and locks the toggle.
                        this._goldBtn.isOn = true;
                    }
                    break;
                case UI_RechargeProxy.RechargeType.Diamond:
                    if (this._diamondBtn.isOn)
                    {
                        this.FillData(UI_RechargeProxy.RechargeType.Diamond, true);
                    }
                    else
                    {
                        this._diamondBtn.isOn = true;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows or hides one tab's scroll view, building its cells only on the first show.
        /// </summary>
        private void FillData(UI_RechargeProxy.RechargeType type, bool isShow)
        {
            // Needs the view both awake and given data; earlier calls, such as a toggle event
            // during setup, do nothing.
            if (!this._inited || !this._awaked)
                return;
            switch (type)
            {
                case UI_RechargeProxy.RechargeType.Gold:
                    this._goldScroll.gameObject.SetActive(isShow);
                    if (isShow && !this._goldDataOK)
                    {
                        // The flag is set before the loop, so the grid is built only once even if
                        // cell setup raises events that show this tab again.
                        this._goldDataOK = true;
                        // Clears any children left in the grid before cloning one cell per table
                        // entry.
                        UIHelper.DestroyAllChildren(this._goldGrid);

                        var dic = DataBase.GetDataDictionary<BuyGoldVO>();
                        foreach (var item in dic)
                        {
                            // Each cell is a clone of the hidden ItemPrefab under the grid; the
                            // cell's InitData receives the table row with the Gold type.
                            var cell = UIHelper.CloneT<UI_RechargeItem>(this._goldGrid, this._itemPrefab.gameObject);
                            cell.InitData(new UI_RechargeItem.RechargeItemData(UI_RechargeProxy.RechargeType.Gold, item.Value));
                        }
                    }
                    break;
                case UI_RechargeProxy.RechargeType.Diamond:
                    this._diamondScroll.gameObject.SetActive(isShow);
                    if (isShow && !this._diamondDataOK)
                    {
                        this._diamondDataOK = true;
                        UIHelper.DestroyAllChildren(this._diamondGrid);

                        var dic = DataBase.GetDataDictionary<RechargeVO>();
                        foreach (var item in dic)
                        {
                            var cell = UIHelper.CloneT<UI_RechargeItem>(this._diamondGrid, this._itemPrefab.gameObject);
                            cell.InitData(new UI_RechargeItem.RechargeItemData(UI_RechargeProxy.RechargeType.Diamond, item.Value));
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Fills the tab labels, selected and unselected, and the title from text ids. Each path is
        /// relative to this transform.
        /// </summary>
        private void TranslateStaticLabel()
        {
            //钻石notSELECT
            UIHelper.TranslateStaticLable(this.transform, "237", string.Empty, "UI/Shop/Btn/DiamondBtn/notSelect/Label");
            //钻石SELECT
            UIHelper.TranslateStaticLable(transform, "237", string.Empty, "UI/Shop/Btn/DiamondBtn/select/Label");
            //金币notSELECT
            UIHelper.TranslateStaticLable(transform, "236", string.Empty, "UI/Shop/Btn/GoldBtn/notSelect/Label");
            //金币SELECT
            UIHelper.TranslateStaticLable(transform, "236", string.Empty, "UI/Shop/Btn/GoldBtn/select/Label");
            //活动
            UIHelper.TranslateStaticLable(transform, "735", string.Empty, "UI/Shop/Btn/ActivityBtn/notSelect/Label");
            //活动_被选中状态
            UIHelper.TranslateStaticLable(transform, "735", string.Empty, "UI/Shop/Btn/ActivityBtn/select/Label");
            //置TITLE
            UIHelper.TranslateStaticLable(transform, "736", string.Empty, "UI/Title/Title/Text");
        }
    }
}
