/*
 * Creates the farm control bar on its first execution by loading the UI_FarmCtr prefab, placing it
 * under the canvas, attaching the view and its mediator, then calling InitData; later executions
 * only call InitData on the existing view.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_FarmCtrCommand : CommandBasic
    {
        private UI_FarmCtr _view;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_FarmCtr.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_FarmCtrProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if(_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_FarmCtr", (obj) =>
                {
                    var go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject, false, false);
                    _view = UGUItools.addCompTo<UI_FarmCtr>(go);
                    // Left inactive here; the view activates itself through TryWork.
                    go.gameObject.SetActive(false);
                    mediator = new UI_FarmCtrMediator(_view, NAME);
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
