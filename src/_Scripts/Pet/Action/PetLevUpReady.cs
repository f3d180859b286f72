/*
 * Dispatches LevUp_PetReady through the Facade on state entry, then finishes immediately.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetLevUpReady : FsmStateAction
    {
		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.LevUp_PetReady.ToString()));
			Finish();
		}
	}
}
