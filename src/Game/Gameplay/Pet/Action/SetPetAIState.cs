/*
 * Sets the FSM's AIState variable to state and finishes. When AIStateLast exists, the old AIState
 * is copied into it first, so the previous state stays readable. If AIState is None, neither
 * variable changes.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class SetPetAIState :  FsmStateAction
	{
		public PetEnum.AIState state;

		public override void Reset()
		{
			state = PetEnum.AIState.None;
		}

		public override void OnEnter ()
		{			
			FsmInt curVar = Fsm.Variables.GetFsmInt("AIState");
			FsmInt lastVar = Fsm.Variables.GetFsmInt("AIStateLast");
			if (!curVar.IsNone )
			{
				if (!lastVar.IsNone)
				{
					lastVar.Value = curVar.Value;
				}
				curVar.Value = (int)state;
			}

			Finish();
		}
	}
}
