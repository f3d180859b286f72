/*
 * Puts the owner object's pet into or out of the sick state when the state is entered, then
 * finishes in the same frame. It reads the FSM int variable "PetData" as a pet type: a HomePet is
 * handled through its YardPet component and a FriendHe through its FriendPet component. Any other
 * type, an unset enterSick, a missing owner or a missing component makes it finish without
 * changing anything.
 */
using UnityEngine;

using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetDoSick : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmBool enterSick;

        public override void Reset()
        {
        }

        public override void OnEnter()
        {
            // An unset enterSick gives no direction (enter or leave), so nothing is done.
            if (enterSick.IsNone)
            {
                Finish();
                return;
            }

            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                Finish();
                return;
            }

            // The null check covers an FSM that does not define a PetData int variable.
            var petType = Fsm.Variables.GetFsmInt("PetData");
            if (petType == null)
            {
                Finish();
                return;
            }

            var petType2 = (PetEnum.PetType)petType.Value;
            // Pet types without a case here fall through and the action simply finishes.
            switch (petType2)
            {
              case PetEnum.PetType.HomePet:
                DoHome(go);
                break;
              case PetEnum.PetType.FriendHe:
                DoFriend(go);
                break;
            }

            Finish();
        }

        private void DoHome(GameObject go)
        {
            var yardPet = go.GetComponent<YardPet>();
            if (yardPet == null)
            {
                Finish();
                return;
            }

            // True calls ToSick and false calls LeaveSick, so one action type serves both
            // transitions.
            if (enterSick.Value)
            {
                yardPet.ToSick();
            }
            else
            {
                yardPet.LeaveSick();
            }
        }

        private void DoFriend(GameObject go)
        {
            var friendPet = go.GetComponent<FriendPet>();
            if (friendPet == null)
            {
                Finish();
                return;
            }

            if (enterSick.Value)
            {
                friendPet.ToSick();
            }
            else
            {
                friendPet.LeaveSick();
            }
        }

        public override void OnExit()
        {
        }
    }
}
