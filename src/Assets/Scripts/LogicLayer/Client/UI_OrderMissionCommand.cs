/*
 * Creates the order-mission view. OnCreate sets up the proxy. OnExecute loads the UI_OrderMission
 * prefab asynchronously from the UI bundle and, once it arrives, instantiates it under the lower
 * root canvas, attaches UI_OrderMission, deactivates it, builds the mediator and calls
 * InitData(null). Nothing is created while the canvas is null.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_OrderMissionCommand : CommandBasic
    {
        private UI_OrderMission _view;
        /// <summary>
        /// Uses new to hide the base NAME; the value comes from the command enum.
        /// </summary>
        public static new string NAME
        {
            get { return CMD_Enum.UI_OrderMission.ToString(); }
        }
        public override void OnCreate()
        {
            proxy = new UI_OrderMissionProxy(NAME);
        }
        protected override void OnExecute(IEvent evt)
        {
            var canvas = UGUItools.RootCanvasGo_DOWN;
            if (canvas != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_OrderMission",
                (obj) =>
                {
                    var obj_parent = UGUItools.CreateCompByPrefab(obj, canvas);
                    _view = UGUItools.addCompTo<UI_OrderMission>(obj_parent);
                    obj_parent.gameObject.SetActive(false);
                    mediator = new UI_OrderMissionMediator(_view, NAME);
                    _view.InitData(null);
                });
            }
        }
        protected override void OnDispose()
        {

        }
    }
}
