/*
 * Opens the friend window. The first execution loads the UI_Friend prefab from the UI bundle,
 * creates it under the game canvas, attaches the view and a mediator, and initialises it. Later
 * executions only re-initialise the existing view. The proxy that holds the friend list is created
 * together with the command.
 */
using UnityEngine;

namespace melbeVo
{
    public class UI_FriendCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_Friend.ToString(); } }

        private UI_Friend _view;

        public override void OnCreate()
        {
            proxy = new UI_FriendProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if(_view == null)
            {
                Canvas canvas = GameConfig.CANVAS;
                // With no canvas nothing is loaded and _view stays null, so the next execution
                // tries again.
                if (canvas != null)
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Friend", obj =>
                    {
                        GameObject go = UGUItools.CreateCompByPrefab(obj, canvas.gameObject);
                        _view = UGUItools.addCompTo<UI_Friend>(go);
                        go.gameObject.SetActive(false);
                        mediator = new UI_FriendMediator(_view, NAME);
                        _view.InitData(null);
                    });
            }
            else
                _view.InitData(null);
        }

        protected override void OnDispose()
        {
        }
    }
}
