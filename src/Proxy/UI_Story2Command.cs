/*
 * Opens the second story screen. On execution it starts a coroutine that waits for the UI camera
 * bundle and limits the canvas camera to the UI layer. It then loads the UI_Story2 prefab onto the
 * canvas, attaches the view, builds the mediator and finally calls Ready on the view.
 */
using UnityEngine;
using System.Collections;
using AssetBundles;

namespace melbeVo
{
    public class UI_Story2Command : CommandBasic
    {
        private UI_Story2 _view;

        public static string NAME
        {
            get
            {
                return CMD_Enum.UI_Story2.ToString();
            }
        }

        public override void OnCreate()
        {
            proxy = new UI_Story2Proxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            // Loading runs as a coroutine so that the UI camera is available before the canvas
            // camera's mask is changed.
            AssetBundleManager.StartCoroutine(LoadUI());
        }

        IEnumerator LoadUI()
        {
            yield return BundleKit.NeedUI_camera();

            var _canvas = GameConfig.CANVAS;
            _canvas.worldCamera.cullingMask = UIHelper.MakeLayerMask(new string[] { Enum_Layer.UI.ToString() }, false);
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Story2", (obj) =>
            {
                GameObject _object = UGUItools.CreateCompByPrefab(obj, _canvas.gameObject, false, false);
                _view = UGUItools.addCompTo<UI_Story2>(_object);

                _object.gameObject.SetActive(true);

                mediator = new UI_Story2Mediator(_view, NAME);
                // Ready comes last: the view starts or skips the story only after both this call
                // and its own awake setup have happened.
                _view.Ready();
            });
        }

        protected override void OnDispose()
        {
        }
    }
}
