/*
 * Opens the item tip panel when its command fires with one init-data argument. The first run loads
 * the "UI_ItemTip" prefab from the UI bundle under the lower root canvas, attaches the view,
 * deactivates it, creates the mediator and passes the data. Later runs give the data to the cached
 * view. The proxy's hooks are all empty overrides.
 */
using melbeVo;
using UnityEngine;

namespace melbeVo
{
    public class UI_ItemTipCommand : CommandBasic
    {
        private UI_ItemTip _view;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_ItemTip.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_ItemTipProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // Events with no value, or with a value array that does not hold exactly one element,
            // are ignored.
            if (evt.GetValue() == null || (evt.GetValue() as object[]).Length != 1)
                return;

            UI_ItemTip.ItemTipInitData data = (UI_ItemTip.ItemTipInitData)(evt.GetValue() as object[])[0];
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_ItemTip", (obj) =>
                 {
                     GameObject go = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_DOWN) as GameObject;
                     _view = UGUItools.addCompTo<UI_ItemTip>(go);
                     go.gameObject.SetActive(false);

                     mediator = new UI_ItemTipMediator(_view, NAME);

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

    public class UI_ItemTipProxy : ProxyBasic
    {
        public UI_ItemTipProxy(string NAME) : base(NAME) { }
        public override void OnCreate() { }
        public override void OnDispose() { }
    }
}
