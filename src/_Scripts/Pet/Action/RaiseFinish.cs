/*
 * Dispatches the DoRaise_RaiseFinish game event through the Facade on state entry and finishes in
 * the same frame.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class RaiseFinish : FsmStateAction
    {
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.DoRaise_RaiseFinish.ToString()));
			Finish();
		}
	}
}
