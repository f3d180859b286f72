/*
 * On entering its state, raises androidEvent if one is assigned and then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

    [ActionCategory(ActionCategory.Device)]
    [Tooltip("Judge Platform And Send Event")]
    public class PlatformEvent : FsmStateAction
    {
        public FsmEvent pcEvent;
        public FsmEvent iPhoneEvent;
        public FsmEvent androidEvent;

        public override void Reset()
        {
            pcEvent = null;
            iPhoneEvent = null;
            androidEvent = null;
        }

        public override void OnEnter()
        {
            // A null event is skipped, so the action still finishes, only without a transition.
            if (androidEvent != null)
            {
                Fsm.Event(androidEvent);
            }
            Finish();
        }

        public override void OnUpdate()
        {
        }
    }
}
