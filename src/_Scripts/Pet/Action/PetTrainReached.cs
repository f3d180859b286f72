/*
 * Dispatches the PetTrain_PetReached game event through the Facade on state entry and finishes in
 * the same frame.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetTrainReached : FsmStateAction
    {
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetTrain_PetReached.ToString()));
			Finish();
		}
	}
}
