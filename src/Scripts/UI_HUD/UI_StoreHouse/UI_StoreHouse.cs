/*
 * Shows the storehouse item list and a capacity bar. Each show blocks clicks on the 3D room and
 * sends the item query. The backpack response replaces the item list and total capacity, refreshes
 * the bar and rebuilds the rows over several frames. A give-up response changes one item's amount
 * in place and removes its row when the amount reaches zero, and a buy-capacity response replaces
 * the total. Hiding restores room clicks and removes the command.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using proto;
using UnityEngine.UI;

namespace melbeVo
{
    public class UI_StoreHouse : UI_AniView
    {
        private Transform _backBtn;
        private Transform _emptyTip;
        private Transform _content;
        private Transform _itemPrefab;
        private Slider capacity;
        private Text capacityText;
        private Transform plus;

        /// <summary>
        /// Starts at 1 and is put back to 1 whenever it is zero or less, so the bar's division
        /// never divides by zero.
        /// </summary>
        private int totalCapacity = 1;
        private int usedCapacity;

        /// <summary>
        /// Replaced by each backpack response; give-up responses change amounts inside its entries
        /// in place.
        /// </summary>
        private List<Item> items = new List<Item>();

        protected override void DoGameAwake()
        {
            base.DoGameAwake();

            _backBtn = _ui.FindChild("BackBtn");
            PrefabInPrefab.GetChild(_backBtn, (x) =>
            {
                UIHelper.FillCommonBtnData data = new UIHelper.FillCommonBtnData();
                data.clickEvent = (go) => { TryHide(); };
                UIHelper.FillCommonBtn(x, data);
            });

            _emptyTip = _ui.FindChild("EmptyTip");
            _emptyTip.gameObject.SetActive(false);

            _content = _ui.FindChild("ScrollView/Viewport/Content");
            _itemPrefab = _ui.FindChild("CollectPrefab");
            _itemPrefab.gameObject.SetActive(false);

            capacity = _ui.FindChild("Capacity").GetComponent<Slider>();
            capacityText = _ui.FindChild("CapacityText").GetComponent<Text>();

            plus = _ui.FindChild("Plus");
            // The plus button opens the capacity-purchase dialog.
            PrefabInPrefab.GetChild(plus, (x) =>
            {
                UIHelper.FillCommonBtnData data = new UIHelper.FillCommonBtnData();
                data.clickEvent = (go) =>
                {
                    UI_StoreHouseBuyMediator.ShowStoreHouseBuy();
                };
                UIHelper.FillCommonBtn(x, data);
            });

            facade.AddEvent(Event_Enum.OrderMission_BackpackRsp.ToString(), EventBackpackRsp);
            facade.AddEvent(Event_Enum.OrderMission_BuyCapacityRsp.ToString(), EventBuyCapacityRsp);
            facade.AddEvent(Event_Enum.OrderMission_GiveUpItemRsp.ToString(), EventGiveUpItemRsp);

            // TryShow is called here and again from InitData, which the command calls on each
            // open.
            TryShow();
        }

        public override void InitData(IData data)
        {
            base.InitData(data);

            TryShow();
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();

            facade.RemoveEvent(Event_Enum.OrderMission_BackpackRsp.ToString(), EventBackpackRsp);
            facade.RemoveEvent(Event_Enum.OrderMission_BuyCapacityRsp.ToString(), EventBuyCapacityRsp);
            facade.RemoveEvent(Event_Enum.OrderMission_GiveUpItemRsp.ToString(), EventGiveUpItemRsp);
        }

        protected override bool BeforeShow(int flag)
        {
            // Blocks clicks on the 3D room while this screen is up; AfterHide sends true to allow
            // them again.
            facade.DispatchEvent(new GameEvent(Event_Enum.Room_CanClick3D.ToString(), false));

            return base.BeforeShow(flag);
        }

        protected override void AfterShow(int flag)
        {
            base.AfterShow(flag);

            // Every show asks the server for items again; the reply arrives as the backpack
            // response event.
            new C2S_ORDER_MISSION_QUERY_ITEM_REQ().execute();
        }

        protected override void AfterHide(int flag)
        {
            base.AfterHide(flag);

            facade.DispatchEvent(new GameEvent(Event_Enum.Room_CanClick3D.ToString(), true));
            // Removes this screen's command from the facade once it is hidden.
            facade.RemoveCmd(UI_StoreHouseCommand.NAME);
        }

        /// <summary>
        /// Clears all rows, then shows the empty tip for a null or empty list. Otherwise it clones
        /// one row per item, named by item id so the give-up handler can find it, and waits for the
        /// end of the frame after every fourth row. For example, 10 items fill rows 1–4, 5–8 and
        /// 9–10 across three frames.
        /// </summary>
        private IEnumerator IE_FillData(List<Item> items)
        {
            UIHelper.DestroyAllChildren(_content, string.Empty);

            if (items == null || items.Count <= 0)
            {
                _emptyTip.gameObject.SetActive(true);
            }
            else
            {
                _emptyTip.gameObject.SetActive(false);
                int idx = 0;
                foreach (Item item in items)
                {
                    GameObject goItem = UIHelper.CloneGo(_content, _itemPrefab.gameObject);
                    goItem.name = item.id.ToString();
                    FillOneItem(goItem, item.id, item.amount);

                    ++idx;
                    if (idx % 4 == 0)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
        }

        /// <summary>
        /// An amount of zero or less destroys the row instead of filling it. The give-up click
        /// handler is rebuilt on each call, so it captures the current amount. The icon is loaded
        /// only when isNew is true, so refreshes keep the icon that is already there.
        /// </summary>
        private void FillOneItem(GameObject goItem, uint id, int amount, bool isNew = true)
        {
            if (goItem == null)
            {
                return;
            }

            if (amount <= 0)
            {
                GameObject.DestroyObject(goItem);
                goItem = null;
                return;
            }

            Text progressText = goItem.transform.FindChild("Progress").GetComponent<Text>();
            if (progressText != null)
            {
                progressText.text = amount.ToString();
            }

            Button giveUpBtn = goItem.GetComponent<Button>();
            if (giveUpBtn != null)
            {
                // Clearing listeners first keeps a refreshed row from opening several give-up
                // tips.
                giveUpBtn.onClick.RemoveAllListeners();
                giveUpBtn.onClick.AddListener(() =>
                {
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.anniu);

                    UI_ItemGiveUp.ItemGiveUpInitData data = new UI_ItemGiveUp.ItemGiveUpInitData();
                    data.item_id = id;
                    data.amount = amount;
                    UI_ItemGiveUpMediator.ShowTip(data);
                });
            }

            if (isNew)
            {
                Transform icon = goItem.transform.FindChild("Icon");

                ResVO res = DataBase.GetData<ResVO>(id.ToString());
                if (res != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(res.bundle, res.prefab1, (obj) =>
                    {
                        if (icon != null)
                        {
                            UIHelper.CloneGo(icon, obj);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Used capacity is the sum of item amounts. For example, amounts 3 and 5 with a total of
        /// 20 give the text 8/20 and a bar value of 0.4.
        /// </summary>
        private void RefreshCapacity()
        {
            usedCapacity = 0;
            if (items != null && items.Count > 0)
            {
                foreach (var item in items)
                {
                    usedCapacity += item.amount;
                }
            }
            if (totalCapacity <= 0)
            {
                totalCapacity = 1;
            }
            capacity.value = usedCapacity * 1f / totalCapacity;
            capacityText.text = string.Format("{0}/{1}", usedCapacity, totalCapacity);
        }

        /// <summary>
        /// Payloads that are not exactly one value are ignored; the single value is the new total
        /// capacity.
        /// </summary>
        private bool EventBuyCapacityRsp(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            totalCapacity = (int)args[0];
            RefreshCapacity();

            return true;
        }

        /// <summary>
        /// The item is looked up by id in the cached list, and unknown ids are ignored. The row
        /// named by that id is refreshed without reloading its icon, or destroyed when the new
        /// amount is zero or less.
        /// </summary>
        private bool EventGiveUpItemRsp(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            Item item = (Item)args[0];
            Item data = items.Find(x => x.id == item.id);
            if (data == null)
            {
                return true;
            }

            data.amount = item.amount;
            Transform trans = _content.FindChild(data.id.ToString());
            if (trans != null)
            {
                FillOneItem(trans.gameObject, data.id, data.amount, false);
            }

            RefreshCapacity();

            return true;
        }

        /// <summary>
        /// The response replaces both the list and the total. The bar is refreshed at once, while
        /// the rows are rebuilt by the coroutine.
        /// </summary>
        private bool EventBackpackRsp(object[] args)
        {
            if (args == null || args.Length != 1)
            {
                return true;
            }
            ORDER_MISSION_QUERY_ITEM_RSP rsp = (ORDER_MISSION_QUERY_ITEM_RSP)args[0];
            items = rsp.item_list;
            totalCapacity = rsp.capacity;

            RefreshCapacity();
            StartCoroutine(IE_FillData(items));

            return true;
        }
    }
}
