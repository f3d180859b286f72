/*
 * Opens the recharge view for a requested tab. The argument is one int cast to RechargeType.
 * Activity only shows a message. Other types either load the UI_Recharge prefab under the upper
 * root canvas the first time and attach its mediator, or reuse the cached view. In both cases the
 * view gets a new RechargeInitData with that tab.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_RechargeCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_Recharge.ToString(); } }

        private UI_Recharge _view;

        public UI_RechargeCommand()
            : base()
        {
        }

        public override void OnCreate()
        {
			// The proxy is created with the command, under the same name, which UI_RechargeItem
			// uses to look it up.
			proxy = new UI_RechargeProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // Only a one-element object array is accepted; anything else returns without opening
            // anything.
            if ((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1)
                return;

            var type = (UI_RechargeProxy.RechargeType)(int)((object[])evt.GetValue())[0];

            // Activity has no page; it shows text "33" and never creates the view.
            if (type == UI_RechargeProxy.RechargeType.Activity)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("33"));
                return;
            }

            if (this._view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Recharge", (GameObject obj) =>
                {
                    var go = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_UP, false, false);
                    this._view = UGUItools.addCompTo<UI_Recharge>(go);
                    // The view starts inactive, and the mediator is created before the entry tab
                    // is passed in.
                    go.gameObject.SetActive(false);
                    this.mediator = new UI_RechargeMediator(this._view, NAME);
                    this._view.InitData(new UI_Recharge.RechargeInitData()
                    {
                        _enterType = type
                    });
                });
            }
            else
            {
                // Reusing the view means InitData replaces the entry tab and asks the view to show
                // again.
                this._view.InitData(new UI_Recharge.RechargeInitData()
                {
                    _enterType = type
                });
            }
        }

        protected override void OnDispose()
        {

        }

    }
}
