/*
 * Command that opens the storehouse screen. The first execution loads the prefab from the UI
 * bundle, places it inactive on the canvas, attaches the view and its mediator, and calls
 * InitData. Later executions reuse the cached view and call InitData again.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_StoreHouseCommand : CommandBasic
    {
        private UI_StoreHouse _view;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_StoreHouse.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_StoreHouseProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_StoreHouse", (obj) =>
                {
                    GameObject _object = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject, false, false);
                    _view = UGUItools.addCompTo<UI_StoreHouse>(_object);
                    _object.gameObject.SetActive(false);

                    mediator = new UI_StoreHouseMediator(_view, NAME);
                    _view.InitData(null);
                });
            }
            else
            {
                // Reopening reuses the cached view; its InitData calls TryShow again.
                _view.InitData(null);
            }
        }

        protected override void OnDispose()
        {
        }
    }
}
