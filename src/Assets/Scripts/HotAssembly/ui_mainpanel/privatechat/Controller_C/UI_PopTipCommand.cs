/*
 * Opens the generic pop-up tip. Each execution takes a PopTipData from the event, loads and caches
 * the "UI_PopTip" prefab on first use, then hands the data to the view's DoWork. OnCreate
 * registers a UI_PopTipProxy under the same name.
 */
using UnityEngine;
using UnityEngine.UI;


namespace melbeVo
{
    public class UI_PopTipCommand : CommandBasic
    {
        private UI_PopTip _view;

        public static string NAME
        {
            get { return CMD_Enum.UI_PopTip.ToString(); }
        }

        public override void OnCreate()
        {
            proxy = new UI_PopTipProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The event value must be an object array whose first element is the PopTipData. A
            // null or empty value shows nothing.
            if (evt.GetValue() == null || ((object[])evt.GetValue()).Length < 1)
                return;
            var data = (UI_PopTipProxy.PopTipData)((object[])evt.GetValue())[0];

            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_PopTip", obj =>
                {
                    var go = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_DOWN, false, false);
                    _view = UGUItools.addCompTo<UI_PopTip>(go, null, true);
                    // The object stays hidden until the view's TryWork activates it.
                    go.gameObject.SetActive(false);

                    mediator = new UI_PopTipMediator(_view, NAME);
                    _view.DoWork(data);
                });
            }
            else
            {
                _view.DoWork(data);
            }
        }

        protected override void OnDispose()
        {
            
        }
    }
}
