/*
 * Compares intVariable with each compareTo entry in order. At the first match it optionally
 * overwrites intVariable with changeValueTo and sends the event at the same index. No match sends
 * otherEvent. It runs once on entry, or on every frame when everyFrame is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	[Tooltip("Sends an Event based on the value of an Integer Variable.")]
	public class IntSwitch2 : FsmStateAction
	{
		[UIHint(UIHint.Variable)]
		[RequiredField]
		public FsmInt intVariable;
		public FsmInt changeValueTo;

		[CompoundArray("Int Switches", "Compare Int", "Send Event")]
		public FsmInt[] compareTo;
		/// <summary>
		/// sendEvent is indexed in parallel with compareTo, as the CompoundArray attribute pairs
		/// them, so the two arrays must have the same length.
		/// </summary>
		public FsmEvent[] sendEvent;
		public FsmEvent otherEvent; 

		public bool everyFrame;

		public override void Reset()
		{
			intVariable = null;
			changeValueTo = null;
			compareTo = new FsmInt[1];
			sendEvent = new FsmEvent[1];
			everyFrame = false;
		}

		public override void OnEnter()
		{
			DoIntSwitch();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoIntSwitch();
		}

		void DoIntSwitch()
		{
			// An unset variable sends nothing, not even otherEvent.
			if (intVariable.IsNone)
			{
				return;
			}

			for (int i = 0; i < compareTo.Length; i++)
			{
				if (intVariable.Value == compareTo[i].Value)
				{
					// The overwrite happens before the event, so later states see the new value.
					// For example, with the variable at 2, compareTo[0] = 2 and changeValueTo = 0,
					// the variable becomes 0 and sendEvent[0] fires.
					if (!changeValueTo.IsNone)
					{
						intVariable.Value = changeValueTo.Value;
					}
					Fsm.Event(sendEvent[i]);
					return;
				}
			}

			if (otherEvent != null)
			{
				Fsm.Event(otherEvent);
			}
		}
	}
}
