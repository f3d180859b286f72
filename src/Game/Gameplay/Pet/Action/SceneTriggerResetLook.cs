/*
 * On state entry, broadcasts the SceneTrigger_ResetPetLook game event through the Facade instance
 * with no payload, then finishes at once.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class SceneTriggerResetLook : FsmStateAction
	{
		public override void Reset()
		{
		}

		public override void OnEnter ()
		{
			Facade.instance.DispatchEvent(new GameEvent(Event_Enum.SceneTrigger_ResetPetLook.ToString(), null));
			Finish();
		}
	}
}
