/*
 * Creates the player info panel when run: it loads the UI_PlayerInfo prefab from the UI bundle,
 * instantiates it under the upper root canvas, adds the UI_PlayerInfo view, deactivates it, binds
 * a mediator and calls InitData(null). OnCreate makes the proxy that holds the editable player
 * record.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_PlayerInfoCommand : CommandBasic
    {
        private UI_PlayerInfo _view;

        public new static string NAME
        {
            get { return CMD_Enum.UI_PlayerInfo.ToString(); }
        }

        public override void OnCreate()
        {
            proxy = new UI_PlayerInfoProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_PlayerInfo",
                obj =>
                {
                    GameObject tGo = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_UP);
                    _view = UGUItools.addCompTo<UI_PlayerInfo>(tGo);
                    tGo.gameObject.SetActive(false);
                    mediator = new UI_PlayerInfoMediator(_view, NAME);

                    _view.InitData(null);

                });
        }

        protected override void OnDispose()
        {
        }
    }
}
