/*
 * Waits until two things hold: the real-time threshold has passed since the timestamp in
 * floatVariable, and the action-layer animation is near the end of a loop. It then fires
 * timeOverEvent and finishes. OnEnter only caches the Animator, so the checks start at the first
 * update.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class TimeValueCompareAndWaitStateEnd : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmFloat floatVariable;
		
		[RequiredField]
		public FsmFloat compareValue;
		
		public FsmEvent timeOverEvent;

		Animator _animator;

		AnimatorStateInfo _animatorStateInfo;
		
		public override void Reset()
		{
			floatVariable = null;
			timeOverEvent = null;
		}
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				Finish();
				
				return;
			}
			
			_animator = go.GetComponent<Animator>();
			
			if (_animator == null)
			{
				Finish();
				
				return;
			}
		}
		
		public override void OnUpdate()
		{
			DoCompare();
		}
		
		void DoCompare()
		{
			_animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);
			
			// A normalizedTime of 2.93 gives curStateNum 3, and 2.93 + 0.1 >= 3 holds, so the
			// animation test passes only in the last tenth of each loop.
			int curStateNum = (int)_animatorStateInfo.normalizedTime + 1;

			if ( ( Mathf.Abs( FsmTime.RealtimeSinceStartup - floatVariable.Value ) >= compareValue.Value 
			      &&
			      _animatorStateInfo.normalizedTime + 0.1f >= curStateNum ))
			{				
				Fsm.Event(timeOverEvent);
				
				Finish();
				
				return;
			}
		}
	}
}
