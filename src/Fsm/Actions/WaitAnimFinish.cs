/*
 * Holds the state until the action-layer animation on the target passes 98% of its normalized
 * time, then sends sendEvent and finishes. A missing target or Animator ends the action on entry,
 * and the event is still sent.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class WaitAnimFinish : FsmStateAction
	{
		public FsmOwnerDefault gameObject;

		public FsmEvent sendEvent;
		
		Animator _animator;
		
		AnimatorStateInfo _animatorStateInfo;

		public override void Reset()
		{
			sendEvent = null;
		}
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				DoMyFinish();
				
				return;
			}
			
			_animator = go.GetComponent<Animator>();
			
			if (_animator == null)
			{
				DoMyFinish();
				
				return;
			}
		}

		void DoMyFinish()
		{
			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}
			
			Finish();
		}

		public override void OnUpdate()
		{
			_animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);

			// Unity does not cap normalizedTime at 1, so any value above 0.98, including later
			// loops, counts as finished.
			if (_animatorStateInfo.normalizedTime > 0.98f)
			{
				DoMyFinish();
			}
		}
	}
}
