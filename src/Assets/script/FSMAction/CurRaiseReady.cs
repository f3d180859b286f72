/*
 * On entry, dispatches the DoRaise_CurRaiseReady event through the facade with no payload, then
 * finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class CurRaiseReady : FsmStateAction
    {
        public override void Reset()
        {
        }

        public override void OnEnter()
        {
			melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.DoRaise_CurRaiseReady.ToString(), null));
            Finish();
        }
    }
}
