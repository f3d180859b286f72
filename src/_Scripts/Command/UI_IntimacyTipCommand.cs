/*
 * Opens the intimacy tip panel when its command fires with a single init-data argument. On the
 * first run it loads the "UI_IntimacyTip" prefab from the UI bundle, places it under the lower
 * root canvas, attaches the view, deactivates it, creates the mediator and passes the data. Later
 * runs reuse the cached view and only pass the new data. The proxy registered under the same name
 * overrides every lifecycle hook with an empty body.
 */
using melbeVo;
using UnityEngine;

namespace melbeVo
{
    public class UI_IntimacyTipCommand : CommandBasic
    {
        private UI_IntimacyTip _view;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_IntimacyTip.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_IntimacyTipProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // Events with no value, or whose value array does not hold exactly one element, are
            // ignored without opening anything.
            if (evt.GetValue() == null || (evt.GetValue() as object[]).Length != 1)
                return;

            UI_IntimacyTip.IntimacyTipInitData data = (UI_IntimacyTip.IntimacyTipInitData)(evt.GetValue() as object[])[0];
            if (_view == null)
            {
                // The canvas is read before the asset is requested, so a missing canvas stops the
                // command before any load starts.
                GameObject canvas = UGUItools.RootCanvasGo_DOWN;

                if (canvas == null)
                    return;

                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(),"UI_IntimacyTip",(obj)=>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(obj, canvas) as GameObject;
                    _view = UGUItools.addCompTo<UI_IntimacyTip>(go);
                    // The instance starts inactive; InitData on the view then calls TryShow, which
                    // handles showing it.
                    go.gameObject.SetActive(false);

                    mediator = new UI_IntimacyTipMediator(_view, NAME);

                    _view.InitData(data);
                });
            }
            else
                _view.InitData(data);
        }

        protected override void OnDispose()
        {
        }
    }

    public class UI_IntimacyTipProxy : ProxyBasic
    {
        public UI_IntimacyTipProxy(string NAME) : base(NAME) { }
        public override void OnCreate() { }
        public override void OnDispose() { }
    }
}
