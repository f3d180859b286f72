/*
 * Command that opens the buy box for the shop item selling resource SP_RES_ID. On execute it may
 * take the bought count from a single argument, finds the matching ShopVO, parses its first price
 * entry, and either loads the box prefab or refills the existing box. Between OnCreate and
 * OnDispose it counts purchases by watching shop buy replies; a new count shows only on the next
 * execute.
 */
using System.Collections.Generic;
using UnityEngine;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 通用购买 (买体力): 商店表里卖体力的商品, 用它的第一个价格; 打开购买框, 显示今天已买/可买次数; 买到体力时已买次数加一 (下次打开时显示)
    /// </summary>
    public class UI_CommonBuyCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.CommonBuy.ToString(); } }

        /// <summary>
        /// 体力在资源表里的 id
        /// </summary>
        private const string SP_RES_ID = "4";

        private UI_CommonBuyBox _view;
        private int _hasBuyTime = 0;

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.Shop_Buy_rsp.ToString(), EventShopBuyRsp);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Shop_Buy_rsp.ToString(), EventShopBuyRsp);
        }

        protected override void OnExecute(IEvent evt)
        {
            object[] args = evt.GetValue() as object[];
            // Only a single-argument call sets the count; otherwise the count left by earlier
            // calls or buy replies stays.
            if (args != null && args.Length == 1)
            {
                _hasBuyTime = (int)args[0];
            }

            ShopVO goods = SpGoods();
            if (goods == null)
            {
                DebugTool.LogError("UI_CommonBuyCommand:: 商店表里没有卖体力的商品");
                return;
            }
            // saleCost holds entries split by '|', with fields split by '^'; from the first entry
            // the first field is the buy type and the second the price, e.g. "2^50|3^10" gives
            // type 2 and price 50. An entry with fewer than two fields throws here.
            int[] price = UIHelper.StringToTArray<int>(goods.saleCost.Split('|')[0], '^');
            BuyData data = new BuyData()
            {
                goods_id = System.Convert.ToInt32(goods.id),
                buy_type = price[0],
                price = price[1],
                price_index = 0,
                count = 1
            };

            // The first call fills the box inside the load callback, once the prefab has arrived;
            // later calls refill the same box directly.
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_CommonBuyBox", (GameObject obj) =>
                {
                    _view = UGUItools.createCompByPrefab<UI_CommonBuyBox>(obj, UGUItools.RootCanvasGo_UP, true, true);
                    _view.InitData(data);
                    _view.UpdateContent(_hasBuyTime, goods.costNumber);
                });
            }
            else
            {
                _view.InitData(data);
                _view.UpdateContent(_hasBuyTime, goods.costNumber);
            }
        }

        /// <summary>
        /// Returns the first ShopVO whose resId matches, in the dictionary's enumeration order, or
        /// null when none does.
        /// </summary>
        private static ShopVO SpGoods()
        {
            foreach (KeyValuePair<string, ShopVO> pair in DataBase.GetDataDictionary<ShopVO>())
            {
                if (pair.Value.resId == SP_RES_ID)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        private bool EventShopBuyRsp(object[] args)
        {
            SHOP_BUY_RSP rsp = args[0] as SHOP_BUY_RSP;
            // A reply counts once, however many of its resources match; a null argument or an
            // argument of another type adds nothing.
            if (rsp != null && rsp.res_list.Exists(x => x.id.ToString() == SP_RES_ID))
            {
                _hasBuyTime++;
            }
            return true;
        }
    }
}
