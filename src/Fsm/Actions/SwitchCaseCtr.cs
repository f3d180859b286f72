/*
 * Routes to one of fifteen events based on a clamped grid position: XX in -1..1 picks the column
 * and YY from 2 down to -2 picks the row. The check runs on entry and, with everyFrame, again on
 * every update, so an event fires each frame while the state is active.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Logic)]
	public class SwitchCaseCtr : FsmStateAction
	{
		public FsmInt                			XX						;
		public FsmInt						YY						;

		public FsmEvent[]					sendEvent				;
		public FsmEvent						sendDefaultEvent		;
		public bool							everyFrame				;

        public override void Reset()
		{
			// Fifteen slots, one per grid cell, in the order the switch below uses them.
			sendEvent = new FsmEvent[15];
			everyFrame = false;
		}

		public override void OnEnter()
		{
			DoStringSwitch();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoStringSwitch();
		}

		void DoStringSwitch()
		{
			// Clamping writes back into the variables, so out-of-range inputs are pulled onto the
			// grid edge for good; for example XX 5 and YY -7 become 1 and -2.
			XX.Value = Mathf.Clamp(XX.Value, -1, 1);
			YY.Value = Mathf.Clamp(YY.Value, -2, 2);

			// The key has the form "XX,YY". Its sendEvent index works out to (2 - YY) * 3 + (XX +
			// 1); for example "0,1" gives index 4.
			FsmString XY = (FsmString)(XX.ToString() + "," + YY.ToString());

			switch (XY.Value)
			{
				case ("-1,2"):
					Fsm.Event(sendEvent[0]);
					break;
				case ("0,2"):
					Fsm.Event(sendEvent[1]);
					break;
				case ("1,2"):
					Fsm.Event(sendEvent[2]);
					break;
				case ("-1,1"):
					Fsm.Event(sendEvent[3]);
					break;
				case ("0,1"):
					Fsm.Event(sendEvent[4]);
					break;
				case ("1,1"):
					Fsm.Event(sendEvent[5]);
					break;
				case ("-1,0"):
					Fsm.Event(sendEvent[6]);
					break;
				case ("0,0"):
					Fsm.Event(sendEvent[7]);
					break;
				case ("1,0"):
					Fsm.Event(sendEvent[8]);
					break;
				case ("-1,-1"):
					Fsm.Event(sendEvent[9]);
					break;
				case ("0,-1"):
					Fsm.Event(sendEvent[10]);
					break;
				case ("1,-1"):
					Fsm.Event(sendEvent[11]);
					break;
				case ("-1,-2"):
					Fsm.Event(sendEvent[12]);
					break;
				case ("0,-2"):
					Fsm.Event(sendEvent[13]);
					break;
				case ("1,-2"):
					Fsm.Event(sendEvent[14]);
					break;
				// Sent when the key matches none of the cases.
				default:
					XX.Value = Mathf.Clamp(XX.Value, -1, 1);
					YY.Value = Mathf.Clamp(YY.Value, -2, 2);

					Fsm.Event(sendDefaultEvent);
					break;
			}
			
		}

	}
}
