/*
 * Loads the home screen as a command. OnCreate creates the proxy. Each execution starts a
 * coroutine that first yields on BundleKit.NeedUI_camera. Then, if GameConfig.CANVAS exists, it
 * loads the UI_Home prefab from the UI bundle, places an instance under the canvas, adds a UI_Home
 * view, wraps it in a UI_HomeMediator and calls Ready.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

namespace melbeVo
{
    class UI_HomeCommand : CommandBasic
    {
        private UI_Home _view;

        public UI_HomeCommand()
        {

        }
        public static new string NAME
        {
            get { return CMD_Enum.UI_Home.ToString(); }
        }
        public override void OnCreate()
        {
            proxy = new UI_HomeProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            AssetBundleManager.StartCoroutine(LoadUI(), string.Empty);
        }
        protected override void OnDispose()
        {

        }
        IEnumerator LoadUI()
        {
            yield return BundleKit.NeedUI_camera();

            Canvas _canvas = GameConfig.CANVAS;

            if (_canvas != null)
            {
                // The prefab arrives in this callback, so the coroutine can reach its end before
                // the view exists. _view and mediator stay unset until the callback runs.
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Home", (o) =>
                {
                    GameObject go = UGUItools.CreateCompByPrefab(o, _canvas.gameObject, false);
                    _view = UGUItools.addCompTo<UI_Home>(go);
                    go.transform.localScale = Vector3.zero;
                    go.gameObject.SetActive(true);
                    mediator = new UI_HomeMediator(_view, NAME);
                    _view.Ready();
                });
            }
            else
            {
                DebugTool.LogError("Canvas 未找到 ");
            }
            yield break;
        }

    }
}
