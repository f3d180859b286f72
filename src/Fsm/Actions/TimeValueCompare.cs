/*
 * Fires timeOverEvent and finishes once the real time since startup differs from the timestamp in
 * floatVariable by at least compareValue seconds. Without everyFrame it checks only once, on
 * entry.
 */
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class TimeValueCompare : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmFloat floatVariable;
		
		[RequiredField]
		public FsmFloat compareValue;

		public FsmEvent timeOverEvent;
		
		public FsmBool everyFrame;
		
		public override void Reset()
		{
			everyFrame = false;
			floatVariable = null;
			timeOverEvent = null;
		}
		
		public override void OnEnter()
		{
			DoCompare();
			
			if (everyFrame.IsNone || !everyFrame.Value)
			{
				Finish();
			}		
		}
		
		public override void OnUpdate()
		{
			DoCompare();
		}

		void DoCompare()
		{
			// Example: a stored 10.0, a current time of 13.5 and a compareValue of 3 give 3.5 >=
			// 3, so the event fires.
			if ( UnityEngine.Mathf.Abs( FsmTime.RealtimeSinceStartup - floatVariable.Value ) >= compareValue.Value )
			{				
				Fsm.Event(timeOverEvent);
				
				Finish();
				
				return;
			}
		}
	}
}
