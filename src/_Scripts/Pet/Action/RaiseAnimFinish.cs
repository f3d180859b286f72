/*
 * Dispatches the DoRaise_RaiseAnimFinish game event through the Facade on state entry and finishes
 * in the same frame.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class RaiseAnimFinish : FsmStateAction
    {
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.DoRaise_RaiseAnimFinish.ToString()));
			Finish();
		}
	}
}
