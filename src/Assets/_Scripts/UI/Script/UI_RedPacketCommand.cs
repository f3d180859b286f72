/*
 * Starts the red packet flow. The reward data carried in the event is stored on the proxy. Then
 * the UI_RedPacket prefab is loaded from the UI bundle and placed under the canvas with a mediator
 * attached, and its countdown is started.
 */
using System.Collections;
using AssetBundles;
using UnityEngine;

namespace melbeVo
{
    public class UI_RedPacketCommand: CommandBasic
        {
        public static string NAME {
            get { return CMD_Enum.UI_RedPacket.ToString (); }
        }
        protected override void OnExecute (IEvent evt)
        {
            // The "as" cast yields null when element 0 is not a RedPacketRewardDataUI, and that
            // null then replaces the proxy's default data.
            RedPacketRewardDataUI _data = ((object[])evt.GetValue ())[0] as RedPacketRewardDataUI;
            redPacketProxy ().redPacketData = _data;
            AssetBundleManager.StartCoroutine (LoadUI ());
        }

        IEnumerator LoadUI(){
            string bundle_name = Enum_Bundle.ui_bundle.ToString ();

            yield return AssetBundleManager.StartCoroutine (UIHelper.LoadPrefab (bundle_name, "UI_RedPacket", (obj) => {
                UI_RedPacket _view = UGUItools.createCompByPrefab<UI_RedPacket> (obj, GameConfig.CANVAS.gameObject, true, true);
                this.mediator = new UI_RedPacketMediator (_view, _NAME);
                _view.transform.localRotation = Quaternion.Euler (Vector3.zero);
                // InitData ignores its argument and only starts the countdown; the reward data is
                // read later from the proxy by the mediator.
                _view.InitData (null);
            }));
        }

        protected override void OnDispose ()
        {
        }

        public override void OnCreate ()
        {
            this.proxy = new UI_RedPacketProxy (NAME);
        }

        UI_RedPacketProxy redPacketProxy ()
        {
            return (UI_RedPacketProxy)(object)this.facade.GetProxy (NAME);
        }
    }
}
