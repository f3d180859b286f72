/*
 * Mediator for the recharge view, plus a static entry that opens it on a chosen tab.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 充值界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_RechargeMediator : MediatorBasic
    {
        private UI_Recharge _view;

        public UI_RechargeMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // Null for any other view type, and OnDispose then destroys nothing.
            _view = view as UI_Recharge;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开充值界面的某个页签 (默认金币)
        /// </summary>
        public static void ShowRecharge(UI_RechargeProxy.RechargeType type = UI_RechargeProxy.RechargeType.Gold)
        {
            Facade.instance.RegisterCmd(typeof(UI_RechargeCommand), UI_RechargeCommand.NAME);
            // The tab is wrapped in an object array as the event payload; with no argument it is
            // Gold.
            Facade.instance.ExecuteCmd(new GameEvent(UI_RechargeCommand.NAME, new object[] { type }));
        }
    }
}
