/*
 * Dispatches Pet_LeavedSick through the Facade only when the FSM's PetData marks a HomePet. It
 * finishes in every case, including when PetData is missing.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetLeavedSick : FsmStateAction
    {
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			FsmInt petData = Fsm.GetFsmInt("PetData");
			if (petData == null)
			{
				Finish();
				return;
			}

			if (petData.Value == PetEnum.PetType.HomePet.GetHashCode())
			{
				melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_LeavedSick.ToString()));
			}

			Finish();
		}

		public override void OnExit()
		{
		}
	}
}
