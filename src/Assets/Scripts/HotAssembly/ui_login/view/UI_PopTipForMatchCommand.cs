/*
 * Opens the match pop-up. The first execution loads the "UI_PopTipForMatch" prefab from the UI
 * asset bundle, adds the view component, hides the object, creates the mediator and calls DoWork.
 * Later executions reuse the cached view and only call DoWork again.
 */
using melbeVo;
using UnityEngine;


    public class UI_PopTipForMatchCommand : CommandBasic
    {
        private UI_PopTipForMatch _view;

        public static string NAME
        {
            get { return CMD_Enum.UI_PopTipForMatch.ToString(); }
        }

        public override void OnCreate()
        {
        }

        protected override void OnDispose()
        {
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_PopTipForMatch", obj =>
                {
                    var go = UGUItools.CreateCompByPrefab(obj, UGUItools.RootCanvasGo_DOWN, false, false);
                    
                    _view = UGUItools.addCompTo<UI_PopTipForMatch>(go, null, true);
                    // The object is hidden right after creation; the view's TryWork shows it once
                    // both its widgets and the request are ready.
                    go.gameObject.SetActive(false);

                    mediator = new UI_PopTipForMatchMediator(_view, NAME);
                    _view.DoWork();
                });
            }
            else
            {
                _view.DoWork();
            }
        }

    }
