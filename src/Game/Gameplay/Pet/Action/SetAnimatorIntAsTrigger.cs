/*
 * Sets a named Animator int parameter to Value on entry. If backValue is set, it writes backValue
 * after two end-of-frame waits, so the parameter behaves as a trigger. Finishing and sending
 * finishEvent follow that second write, or happen at once when backValue is None. When no Animator
 * is found, the action finishes without sending finishEvent, unlike the two act-ID variants.
 */
using UnityEngine;
using melbeVo;
using System.Collections;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Animator")]
	[Tooltip("Sets the value of a int parameter use as trigger")]
	public class SetAnimatorIntAsTrigger : FsmStateAction
	{
		[Tooltip("The target. An Animator component and a PlayMakerAnimatorProxy component are required")]
		[RequiredField]
		[CheckForComponent(typeof(Animator))]
		public FsmOwnerDefault gameObject;

		[Tooltip("The animator parameter")]
		public FsmString parameter;

		[Tooltip("The Int value to assign to the animator parameter")]
		public FsmInt Value;

		[Tooltip("After play animation one frame, to change para to.")]
		public FsmInt backValue;

		public FsmEvent finishEvent;

		private Animator _animator;
		private int _paramID;
		private CoroutineTask task = null;

		public override void Reset()
		{
			gameObject = null;
			parameter = null;
			Value = null;
			backValue = null;

			finishEvent = null;

			//data		
			_animator = null;
			task = null;
		}

		public override void OnEnter()
		{
			if (!CheckAnimator()) { Finish(); return; }
			// The name is hashed again on each entry, so a changed parameter string takes effect
			// on the next entry.
			_paramID = Animator.StringToHash(parameter.Value);
			SetParameter(Value.Value);
			if (!backValue.IsNone)
			{
				// Any earlier pending write is stopped before a new one is scheduled.
				if (task != null) { task.Stop(); task = null; }
				task = new CoroutineTask(IE_WaitFrameChangeTrigger(backValue.Value), true);
			}
			else
			{
				CheckFinish();
			}
		}

		bool CheckAnimator()
		{
			if (_animator != null) return true;

			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null) return false;

			_animator = go.GetComponent<Animator>();
			if (_animator == null) return false;
			return true;
		}

		void CheckFinish()
		{
			if (finishEvent != null)
			{
				Fsm.Event(finishEvent);
			}

			Finish();
		}

		/// <summary>
		/// The argument is backValue as read at entry, not its value when the wait ends.
		/// </summary>
		IEnumerator IE_WaitFrameChangeTrigger(int actID)
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			SetParameter(actID);
			CheckFinish();
		}

		private void SetParameter(int val)
		{
			// Unity's null check also treats a destroyed Animator as null, so a delayed write
			// after destruction does nothing.
			if (_animator != null)
				_animator.SetInteger(_paramID, val);
		}

		public override void OnExit()
		{
			base.OnExit();
			// Stopping here means a state left within the two-frame window never gets the
			// backValue write or finishEvent.
			if (task != null) 
			{ 
				task.Stop(); 
				task = null; 
			}
		}
	}
}
