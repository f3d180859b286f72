/*
 * On entry, reads the FSM int PetData and dispatches VisitFriend_AfterJudgeSick with its value as
 * the payload, then finishes. If the variable is absent, it finishes without dispatching.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class FriendHeAfterJudgeSick : FsmStateAction
    {
        public override void Reset()
        {

        }

        public override void OnEnter()
        {
            // PetData is looked up by name among this FSM's variables.
            var FriendPetData = Fsm.Variables.GetFsmInt("PetData");
            if (FriendPetData == null)
            {
                Finish();
                return;
            }

            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.VisitFriend_AfterJudgeSick.ToString(), FriendPetData.Value));

            Finish();
        }
    }
}
