/*
 * Opens the item give-up panel when its command fires with one init-data argument. The first run
 * loads the "UI_ItemGiveUp" prefab from the UI bundle under the lower root canvas, attaches the
 * view, deactivates it, creates the mediator and passes the data. Later runs hand the data to the
 * cached view. The matching proxy overrides its hooks with empty bodies.
 */
using melbeVo;
using UnityEngine;

namespace melbeVo
{
    public class UI_ItemGiveUpCommand : CommandBasic
    {
        private UI_ItemGiveUp _view;

        public static string NAME
        {
            get
            {
                return  CMD_Enum.UI_ItemGiveUp.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_ItemGiveUpProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // Events with no value, or with a value array whose length is not exactly one, are
            // ignored.
            if (evt.GetValue() == null || (evt.GetValue() as object[]).Length != 1)
                return;

            UI_ItemGiveUp.ItemGiveUpInitData data = (UI_ItemGiveUp.ItemGiveUpInitData)(evt.GetValue() as object[])[0];
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_ItemGiveUp", (obj) =>
                {
                    // Unlike the intimacy tip command, there is no null check on the root canvas
                    // before creating the instance.
                    GameObject go = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_DOWN) as GameObject;
                    _view = UGUItools.addCompTo<UI_ItemGiveUp>(go);
                    go.gameObject.SetActive(false);
                    mediator = new UI_ItemGiveUpMediator(_view, NAME);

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

    public class UI_ItemGiveUpProxy : ProxyBasic
    {
        public UI_ItemGiveUpProxy(string NAME) : base(NAME) { }
        public override void OnCreate() { }
        public override void OnDispose() { }
    }
}
