/*
 * While its state is active, listens for Pet_FsmPetClick. When a click is for this FSM's pet type
 * and that type is HomePet, it dispatches Pet_WantLeaveSick. The listener is added in OnEnter and
 * removed in OnExit, and the action never finishes by itself.
 */
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
	public class PetSickClick : FsmStateAction
    {
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
		    Facade.instance.AddEvent(Event_Enum.Pet_FsmPetClick.ToString(), EventClick);
		}
		
		public override void OnExit()
		{
            Facade.instance.RemoveEvent(Event_Enum.Pet_FsmPetClick.ToString(), EventClick);		
		}

        private bool EventClick(params object[] args)
        {
            // Expects exactly one argument, the clicked pet's type as an int; other argument
            // shapes are ignored.
            if (args ==null || args.Length!=1)
            {
                return true;
            }
            var petType = Fsm.GetFsmInt("PetData");
            if (petType == null)
            {
                return true;
            }

            var viewType = (int)args[0];
            // Clicks meant for a different pet type are ignored, so several pet FSMs can listen at
            // once.
            if (petType.Value != viewType)
            {
                return true;
            }

            if (petType.Value == PetEnum.PetType.HomePet.GetHashCode())
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_WantLeaveSick.ToString()));
            }

            return true;
        }
	}
}
