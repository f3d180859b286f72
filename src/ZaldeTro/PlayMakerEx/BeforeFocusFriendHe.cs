/*
 * PlayMaker action that broadcasts VisitFriend_FriendMy2FindMeRest with the sick flag and this FSM
 * object's position. It then fires sendEvent if one is set and finishes at once.
 */
using melbeVo;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class BeforeFocusFriendHe : FsmStateAction
    {
        public FsmEvent sendEvent;
        public FsmBool isSick;

        public override void Reset()
        {
            sendEvent = null;
            isSick = null;
        }

        // Code that runs on entering the state.
        public override void OnEnter()
        {
            var isSickB = false;
            // An isSick left as None counts as not sick.
            if (!isSick.IsNone && isSick.Value)
            {
                isSickB = true;
            }

            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.VisitFriend_FriendMy2FindMeRest.ToString(), new System.Object[] { isSickB, Fsm.GameObject.transform.position }));
            if (sendEvent != null)
            {
                Fsm.Event(sendEvent);
            }
            Finish();
        }
    }
}
