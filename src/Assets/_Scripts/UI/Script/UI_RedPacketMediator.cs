/*
 * Links the red packet prompt to the reward view. It listens for RedPacket_CheckPacket, hides the
 * prompt, and loads UI_RedPacketReward under the canvas, fed with the data the command stored on
 * the proxy. Disposal unregisters the listener and destroys any reward view it created.
 */
using System;
using UnityEngine;

namespace melbeVo
{

    public class UI_RedPacketMediator: MediatorBasic
    {
        UI_RedPacket _view;
        UI_RedPacketReward redReward;

        public UI_RedPacketMediator (ViewBasic view, string NAME) : base (view, NAME)
        {
            _view = view as UI_RedPacket;
        }

        protected override void OnCreate ()
        {
            Facade.instance.AddEvent (Event_Enum.RedPacket_CheckPacket.ToString(), this.CheckPacket);
        }

        protected override void OnDispose ()
        {
            // Unregisters the handler added in OnCreate, then destroys the reward view only if the
            // load callback has already run.
            Facade.instance.RemoveEvent (Event_Enum.RedPacket_CheckPacket.ToString(), this.CheckPacket);

            if (redReward != null) {
                GameObject.Destroy (redReward.gameObject);
            }
        }

        UI_RedPacketProxy redPacketProxy ()
        {
            return (UI_RedPacketProxy)(object)this.facade.GetProxy (UI_RedPacketCommand.NAME);
        }

        /// <summary>
        /// 检查是否还有红包
        /// </summary>
        private Boolean CheckPacket(object[] args){
            // The prompt is only deactivated, not destroyed; the reward view appears later, once
            // the prefab callback runs.
            UIHelper.SetActive (false, _view.gameObject);

            GameObject parent = GameConfig.CANVAS.gameObject;

            CommonDataMgr.GetBundlePrefab (Enum_Bundle.ui_bundle.ToString (), "UI_RedPacketReward", (obj) => {
                redReward = UGUItools.createCompByPrefab<UI_RedPacketReward> (obj, parent, true, true);
                redReward.InitData (redPacketProxy().redPacketData);
            });

            return true;
        }
    }
}
