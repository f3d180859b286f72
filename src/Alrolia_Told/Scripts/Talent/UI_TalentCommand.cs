/*
 * Controls the talent screen's lifecycle. OnCreate registers a UI_TalentProxy under NAME.
 * OnExecute loads the UI_Talent prefab from the UI bundle on first use, or reuses the existing
 * view, and calls DoWork in both cases.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 命令控制器
    /// </summary>
    public class UI_TalentCommand : CommandBasic
    {

        public UI_TalentCommand()
        {
        }

        /// <summary>
        /// Hides the base NAME; views look up the talent proxy through this value.
        /// </summary>
        public static new string NAME
        {
            get
            {
                return CMD_Enum.UI_Talent.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_TalentProxy(NAME);
        }

        UI_Talent _view;
        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                // Loading is asynchronous, so the view, the mediator and the first DoWork call are
                // all created inside the callback.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Talent", delegate (GameObject obj)
                {
                    GameObject goo = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_DOWN, false);
                    _view = UGUItools.addCompTo<UI_Talent>(goo, null);
                    // The view is created hidden; its TryWork activates it once GameAwake and
                    // DoWork have both run.
                    goo.gameObject.SetActive(false);
                    mediator = new UI_TalentMediator(_view, NAME);
                    _view.DoWork();
                });
            }
            else
            {
                _view.DoWork();
            }
        }

        protected override void OnDispose()
        {
        }
    }
}
