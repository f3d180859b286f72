/*
 * Opens the other-friends list from an event that must carry exactly one argument holding
 * FriendOtherInitData. The first execution loads the prefab onto the main canvas, attaches the
 * view inactive, creates the mediator and passes the data. Later executions reuse the existing
 * view and only pass new data through InitData.
 */
using UnityEngine;
using UnityEngine.UI;

using proto;

namespace melbeVo
{
    public class UI_FriendOtherCommand : CommandBasic
    {
        UI_FriendOther _view;

        public static string NAME { get { return CMD_Enum.UI_FriendOther.ToString(); } }

        public override void OnCreate()
        {
            this.proxy = new UI_FriendOtherProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if ((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length != 1)
            {
                return;
            }
            UI_FriendOther.FriendOtherInitData data = (UI_FriendOther.FriendOtherInitData)((object[])evt.GetValue())[0];
            if (_view == null)
            {
                // Nothing is loaded when no canvas is available, and the event is then dropped.
                Canvas canvas = GameConfig.CANVAS;
                if (canvas != null)
                {
                    UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_FriendOther", (GameObject obj) =>
                    {
                        var prefeb = UGUItools.CreateCompByPrefab(obj, canvas.gameObject, false);
                        _view = UGUItools.addCompTo<UI_FriendOther>(prefeb);
                        prefeb.gameObject.SetActive(false);
                        mediator = new UI_FriendOtherMediator(_view, NAME);
                        _view.InitData(data);
                    });
                }
            }
            else
            {
                _view.InitData(data);
            }
        }

        protected override void OnDispose() { }
    }
}
