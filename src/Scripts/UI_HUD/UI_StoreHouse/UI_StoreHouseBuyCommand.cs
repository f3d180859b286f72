/*
 * Command that opens the capacity-purchase dialog. The first execution loads the prefab from the
 * UI bundle, places it inactive on the canvas, attaches the view and its mediator, and calls
 * InitData. Later executions reuse the cached view and only call InitData again.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_StoreHouseBuyCommand : CommandBasic
    {
        private UI_StoreHouseBuy _view;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_StoreHouseBuy.ToString();
            }
        }

        public override void OnCreate()
        {
            // The proxy is registered under the same name as the command.
            proxy = new UI_StoreHouseBuyProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_StoreHouseBuy", (obj) =>
                {
                    GameObject _object = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject, false, false);
                    _view = UGUItools.addCompTo<UI_StoreHouseBuy>(_object);
                    _object.gameObject.SetActive(false);

                    mediator = new UI_StoreHouseBuyMediator(_view, NAME);
                    _view.InitData(null);
                });
            }
            else
            {
                _view.InitData(null);
            }
        }

        protected override void OnDispose()
        {
        }
    }
}
