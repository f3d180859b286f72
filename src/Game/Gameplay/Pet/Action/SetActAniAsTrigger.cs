/*
 * Plays a one-shot pet action. It first writes enterID into the Animator's act-ID integer, then
 * writes finishID after two end-of-frame waits, so the parameter works like a trigger that resets
 * itself. The finish event and Finish come only after that second write, or at once when no
 * Animator is found. The pending write lives in a coroutine task that OnExit stops, so leaving the
 * state early skips the second write and the finish event.
 */
using UnityEngine;
using melbeVo;
using System.Collections;
using System.Collections.Generic;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Animator")]
	[Tooltip("Random head animation")]
	public class SetActAniAsTrigger : FsmStateAction
	{
		[Tooltip("The target")]
		[RequiredField]
		[CheckForComponent(typeof(Animator))]
		public FsmOwnerDefault gameObject;

		public PetEnum.ActID enterID;

		public PetEnum.ActID finishID;

		public FsmEvent finishEvent;

		private Animator _animator;
		private CoroutineTask task = null;

		public override void Reset()
		{
			gameObject = null;
			enterID = PetEnum.ActID.Empty;
			finishID = PetEnum.ActID.Empty;

			finishEvent = null;

			//data		
			_animator = null;

			task = null;
		}

		public override void OnEnter()
		{
			if (!CheckAnimator())
			{
				CheckFinish();
				return;
			}
			SetParameter();

			// Any task still pending from an earlier entry is stopped first, so two delayed writes
			// cannot race.
			if (task != null) { task.Stop(); task = null; }
			task = new CoroutineTask(IE_WaitFrameChangeTrigger((int)finishID), true);
		}

		IEnumerator IE_WaitFrameChangeTrigger(int actID)
		{
			// Two waits keep enterID in place across at least one whole frame before finishID
			// replaces it.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();

			if (_animator != null)
				_animator.SetInteger(PetEnum.ActIDHash, actID);

			CheckFinish();
		}

		private void SetParameter()
		{
			_animator.SetInteger(PetEnum.ActIDHash, (int)enterID);
		}

		bool CheckAnimator()
		{
			// The Animator is cached after the first successful lookup; Reset clears it.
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

		public override void OnExit()
		{
			base.OnExit();
			if (task != null) { task.Stop(); task = null; }
		}
	}
}
