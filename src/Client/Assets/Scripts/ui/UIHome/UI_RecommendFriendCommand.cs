/*
 * Builds the recommend-friend panel on demand. OnCreate creates the proxy under NAME; the first
 * execute loads the panel prefab from the UI bundle, adds UI_RecommendFriend to the created
 * object, builds the mediator and initialises the view. Later executes reuse the stored view and
 * only initialise it again.
 */
#region using

using UnityEngine;
#endregion

namespace melbeVo
{
    public class UI_RecommendFriendCommand : CommandBasic
    {
        public static string NAME
        {
            get { return CMD_Enum.UI_RecommendFriend.ToString(); }
        }

        private UI_RecommendFriend _view;

        public override void OnCreate()
        {
            // Created under the same NAME that the view later passes to GetProxy.
            proxy = new UI_RecommendFriendProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (_view == null)
            {
                var canvas = GameConfig.CANVAS;
                // Without a canvas nothing is loaded and _view stays null, so the next execute
                // tries again.
                if (canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(),
                        "UI_RecommendFriend", obj =>
                    {
                        var curGo = UGUItools.CreateCompByPrefab(obj, canvas.gameObject, false, false);
                        _view = UGUItools.addCompTo<UI_RecommendFriend>(curGo, null, true);
                        curGo.gameObject.SetActive(false);
                        mediator = new UI_RecommendFriendMediator(_view, NAME);
                        _view.InitData(null);
                    });
                }
            }
            else
            {
                // Re-initialising the existing view shows it again, which also starts a new search
                // in AfterShow.
                _view.InitData(null);
            }
        }

        protected override void OnDispose()
        {
        }

    }
}
