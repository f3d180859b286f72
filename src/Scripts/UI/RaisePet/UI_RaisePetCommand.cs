/*
 * Opens the raise-pet screen. Each execute expects one RaisePetInitData argument. On first use it
 * loads the UI_RaisePet prefab from the UI bundle under the game canvas, then attaches the view
 * and its mediator before handing the view that data. Later executes reuse the cached view and
 * only pass the new data.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_RaisePetCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_RaisePet.ToString(); } }

		private UI_RaisePet _view;

        public UI_RaisePetCommand()
            : base()
        {
        }

        protected override void OnExecute(IEvent evt)
        {
            // A payload that is not a one-element object array is ignored, so the cast on the next
            // line only ever sees index 0.
            if ((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1)
                return;

            UI_RaisePet.RaisePetInitData data = (UI_RaisePet.RaisePetInitData)((object[])evt.GetValue())[0];

            if (_view == null)
            {
                Canvas canvas = GameConfig.CANVAS;
                // With no canvas, nothing is loaded and this call's data is dropped.
                if (canvas != null)
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_RaisePet", (GameObject obj) =>
                    {
                        GameObject go = UGUItools.CreateCompByPrefab(obj, canvas.gameObject, false, false);
                        _view = UGUItools.addCompTo<UI_RaisePet>(go, null, true, false);
                        // The instance starts inactive, and the mediator is created before the
                        // first InitData call.
                        go.gameObject.SetActive(false);
                        mediator = new UI_RaisePetMediator(_view, NAME);
                        _view.InitData(data);
                    });
            }
            else
            {
                _view.InitData(data);
            }
        }

        protected override void OnDispose()
        {

        }

        public override void OnCreate()
        {
			proxy = new UI_RaisePetProxy(NAME);
        }
    }
}
