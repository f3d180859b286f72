/*
 * Dispatches the RaisePet_PetRunToRaiseReached game event through the Facade on state entry and
 * finishes in the same frame.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetRunToRaiseReached : FsmStateAction
    {
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.RaisePet_PetRunToRaiseReached.ToString()));
			Finish();
		}
	}
}
