/*
 * Loads the visiting-friend screen. OnCreate creates its proxy, and each OnExecute starts LoadUI,
 * which waits for the UI camera bundle and loads the UI_VisitFriend prefab. It then places the
 * prefab under GameConfig.CANVAS, attaches the view and its mediator, and calls Ready.
 */
namespace melbeVo
{
    using System.Collections;
    using System.Collections.Generic;
    using AssetBundles;
    using UnityEngine;

    public class UI_VisitFriendCommand : CommandBasic
    {
        private UI_VisitFriend _view;

        public static string NAME
        {
            get { return CMD_Enum.UI_VisitFriend.ToString(); }
        }

        public override void OnCreate()
        {
            this.proxy = new UI_VisitFriendProxy(NAME);

        }

        protected override void OnExecute(IEvent evt)
        {
            AssetBundleManager.StartCoroutine(LoadUI());
        }

        protected override void OnDispose()
        {

        }

        IEnumerator LoadUI()
        {
            yield return BundleKit.NeedUI_camera();

            Canvas _canvas = GameConfig.CANVAS;

            // Each execution creates a new view; nothing here reuses or destroys an earlier one.
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_VisitFriend", (obj) =>
            {
                GameObject _go = UGUItools.CreateCompByPrefab(obj, _canvas.gameObject);
                this._view = UGUItools.addCompTo<UI_VisitFriend>(_go);
                _go.gameObject.SetActive(true);
                this.mediator = new UI_VisitFriendMediator(this._view, NAME);
                this._view.Ready();
            });
        }
    }
}
