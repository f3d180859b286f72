/*
 * Opens the combine panel from a command event. OnCreate registers the UI_CombineProxy. On the
 * first execute, the panel prefab is loaded from the UI bundle, created under the canvas inactive,
 * wrapped with UI_Combine and a mediator, and then given its data. Later executes reuse the same
 * view and only call InitData.
 */
using UnityEngine;
using LitJson;

namespace melbeVo
{
    public class UI_CombineCommand : CommandBasic
    {
        UI_Combine _view;
        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_Combine.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_CombineProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // The payload must be an object array with exactly one CombineInitData; anything else
            // is ignored.
            if (evt.GetValue() == null)
                return;
            if (((object[])evt.GetValue()).Length != 1)
                return;
            var data = (UI_Combine.CombineInitData)((object[])evt.GetValue())[0];
            if (_view == null)
            {
                // The asset load is asynchronous, so _view stays null until the callback runs.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Combine",
                    (obj) =>
                    {
                        var go = UGUItools.CreateCompByPrefab(obj, GameConfig.CANVAS.gameObject, false, false);
                        _view = UGUItools.addCompTo<UI_Combine>(go, null, true, false);
                        go.gameObject.SetActive(false);
                        mediator = new UI_CombineMediator(_view, NAME);
                        _view.InitData(data);
                    }
                );
            }
            else
                _view.InitData(data);
        }

        protected override void OnDispose()
        {

        }
    }
}
