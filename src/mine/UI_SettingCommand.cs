/*
 * Creates the settings panel lazily. The first execution loads the UI_Setting prefab
 * asynchronously from the UI bundle, places it under the upper root canvas, attaches the view and
 * builds a mediator. Later executions reuse the same view. On both paths the GameObject is
 * deactivated before InitData.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_SettingCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_Setting.ToString(); } }

        private UI_Setting _view;

        public override void OnCreate()
        {
            // The proxy shares the command's NAME.
            proxy = new UI_SettingProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                var canvas = UGUItools.RootCanvasGo_UP;
                // Without the root canvas nothing is loaded, and the execution has no effect.
                if (canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Setting", (obj) =>
                    {
                        var go = UGUItools.CreateCompByPrefab(obj, canvas, false, false);
                        _view = go.addCompTo<UI_Setting>(null, true, false);
                        // The view starts inactive, and InitData's TryShow is what brings it up.
                        go.SetActive(false);

                        mediator = new UI_SettingMediator(_view, NAME);

                        _view.InitData(null);
                    });
                }
            }
            else
            {
                // On the reuse path the view is deactivated and InitData is called again, which
                // triggers TryShow once more.
                _view.gameObject.SetActive(false);
                _view.InitData(null);
            }
        }

        protected override void OnDispose()
        {

        }
    }
}
