/*
 * Keeps state shared by the recharge cells: the gold tier ids the player has bought, and a
 * two-second click throttle. It stores the list from the Recharge_BuyGoldQueryRsp event, then
 * raises Recharge_BuyGoldQueryDataOK, so every cell refreshes its bonus badge. Its subscription is
 * added in OnCreate and removed in OnDispose.
 */
using System.Collections.Generic;
using proto;
using UnityEngine;

namespace melbeVo
{
    public class UI_RechargeProxy : ProxyBasic
    {
        public enum RechargeType
        {
            Gold,
            Diamond,
            Activity,
            /// <summary>
            /// 获取积分界面
            /// </summary>
            Score,
            /// <summary>
            /// 获取SP界面
            /// </summary>
            SP
        }


        /// <summary>
        /// A negative value means no click has been accepted yet.
        /// </summary>
        private float _lastClickTime = -1f;

        public List<uint> _boughtGoldIds = new List<uint>();

        public UI_RechargeProxy(string NAME)
            : base(NAME)
        {

        }
       
        public override void OnCreate()
        {
            this.facade.AddEvent(Event_Enum.Recharge_BuyGoldQueryRsp.ToString(), this.EventBuyGoldQueryRsp);
        }

        public override void OnDispose()
        {
            this.facade.RemoveEvent(Event_Enum.Recharge_BuyGoldQueryRsp.ToString(), this.EventBuyGoldQueryRsp);
        }

        /// <summary>
        /// 返回list中存的是该玩家已经买过的金币档次
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private bool EventBuyGoldQueryRsp(object[] args)
        {
            if (args == null || args.Length != 1)
                return true;

            // The list is replaced, not merged. A malformed argument count leaves the old list in
            // place.
            this._boughtGoldIds = (List<uint>)args[0];
            // Sent after storing the list, so the cells' handlers read the new data.
            this.facade.DispatchEvent(new GameEvent(Event_Enum.Recharge_BuyGoldQueryDataOK.ToString(), null));

            return true;
        }

        public bool CanClick()
        {
            // Only accepted clicks move the timestamp. Example: accepted at 10.0s, rejected at
            // 11.5s, accepted again at 12.0s.
            if (this._lastClickTime < 0 || Time.realtimeSinceStartup - this._lastClickTime >= 2.0f)
            {
                this._lastClickTime = Time.realtimeSinceStartup;
                return true;
            }
            else
                return false;
        }
    }
}
