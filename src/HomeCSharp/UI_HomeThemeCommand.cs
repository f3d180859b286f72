/*
 * Opens the theme picker: creation sets up its proxy, and execution loads the UI_HomeTheme prefab
 * from the UI bundle under the lower root canvas, attaches the view, creates its mediator and
 * initialises it.
 */
using UnityEngine;

namespace melbeVo
{
    class UI_HomeThemeCommand : CommandBasic
    {
        private UI_HomeTheme _view;

        public static new string NAME { get { return CMD_Enum.UI_HomeTheme.ToString(); } }

        #region CommandBasic

        public override void OnCreate()
        {
            proxy = new UI_HomeThemeProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            GameObject canvas = UGUItools.RootCanvasGo_DOWN;

            // Without the root canvas nothing is loaded and no view is created.
            if (canvas != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), UI_HomeTheme.PREFAB_NAME,
                    delegate(GameObject obj)
                    {
                        //加载成功 
                        GameObject parent = UGUItools.CreateCompByPrefab(obj, canvas); //创建一个隶属于parent的UI实例  
                        _view = UGUItools.addCompTo<UI_HomeTheme>(parent);
                        // The instance starts inactive; the mediator is created before InitData so
                        // the view has one when it asks to be shown.
                        parent.gameObject.SetActive(false);
                        mediator = new UI_HomeThemeMediator(_view, NAME);
                        _view.InitData(null);
                    });
            }
        }

        protected override void OnDispose()
        {
        }

        #endregion //CommandBasic
    }
}
