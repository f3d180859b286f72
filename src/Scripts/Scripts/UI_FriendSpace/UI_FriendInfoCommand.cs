/*
 * Opens the friend info panel from an event whose first argument is a FriendInfoData. It loads the
 * panel prefab from the UI bundle under the lower root canvas, attaches the view, builds its
 * mediator and hands the data to Work. Nothing happens if the argument array is null or empty or
 * the canvas is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;

namespace melbeVo
{
    public class UI_FriendInfoCommand : CommandBasic
    {
        UI_FriendInfo _view;

        public static string NAME { get { return CMD_Enum.UI_FriendInfo.ToString(); } }

        public override void OnCreate()
        {
            this.proxy = new UI_FriendInfoProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if ((object[])evt.GetValue() == null || ((object[])evt.GetValue()).Length < 1)
            {
                return;
            }
            UI_FriendInfoProxy.FriendInfoData data = (UI_FriendInfoProxy.FriendInfoData)((object[])evt.GetValue())[0];

            GameObject canvas = UGUItools.RootCanvasGo_DOWN;
            if (canvas != null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_FriendInfo", (GameObject obj) =>
                {
                    var prefeb = UGUItools.CreateCompByPrefab(obj, canvas, false);
                    _view = UGUItools.addCompTo<UI_FriendInfo>(prefeb);
                    // The view is created inactive; its TryWork activates it once both Work and
                    // GameAwake have run.
                    prefeb.gameObject.SetActive(false);
                    this.mediator = new UI_FriendInfoMediator(_view, NAME);
                    _view.Work(data);
                });
            }
        }

        protected override void OnDispose() { }
    }
}
