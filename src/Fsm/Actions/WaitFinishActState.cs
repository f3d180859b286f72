/*
 * Sets an animator integer and optional pet audio on entry. It then waits for the target's action
 * layer to enter stateName and later leave it. On leaving, it applies finishID, the finish audio
 * and sendEvent, then finishes. Reaching the maxTime limit in real time, or a missing target or
 * Animator, ends it through timeOutEvent instead.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	[Tooltip("wait finish act state, set id with no audio")]
	public class WaitFinishActState : FsmStateAction
	{
		public FsmOwnerDefault gameObject;

		public PetEnum.ActID enterID = PetEnum.ActID.Empty;
		public PetEnum.AudioID enterAudioID = PetEnum.AudioID.None;
		public PetEnum.ActState stateName = PetEnum.ActState.Empty;
		public PetEnum.ActID finishID = PetEnum.ActID.Empty;
		public PetEnum.AudioID finishAudioID = PetEnum.AudioID.None;
		
		public FsmEvent sendEvent;
		
		public FsmFloat maxTime;

		public FsmEvent timeOutEvent;
		
		Animator _animator;
		
		AnimatorStateInfo _animatorStateInfo;
		
		float _startTime;

		/// <summary>
		/// Tracks the two phases: false while waiting to enter stateName, true while waiting for it
		/// to end. Without this flag, any frame outside the state, including those before entry,
		/// would count as finishing.
		/// </summary>
		bool _waitedState;
		
		public override void Reset()
		{
			enterID = PetEnum.ActID.Empty;
			enterAudioID = PetEnum.AudioID.None;
			
			stateName = PetEnum.ActState.Empty;
			
			finishID = PetEnum.ActID.Empty;
			finishAudioID = PetEnum.AudioID.None;
			
			maxTime = null;
		}
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				ErrorOrTimeOut();

				return;
			}
			
			_animator = go.GetComponent<Animator>();
			
			if (_animator == null)
			{
				ErrorOrTimeOut();
				
				return;
			}

			_startTime = FsmTime.RealtimeSinceStartup;
			// Cleared on every entry so the previous run's phase does not carry over.
			_waitedState = false;
			
			if (enterID != PetEnum.ActID.Empty)
			{
				_animator.SetInteger(PetEnum.ActIDHash, (int)enterID);
			}
			
			if (enterAudioID != PetEnum.AudioID.None)
			{
				FsmInt data = Fsm.GetFsmInt( "PetData" );
				if (data != null)
				{
					melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(),
					                                                                  data.Value, enterAudioID, 1f));
				}
			}
		}

		void ErrorOrTimeOut()
		{
			if (timeOutEvent != null)
			{
				Fsm.Event(timeOutEvent);
			}
			
			Finish();
		}
		
		void SetProperty()
		{
			if (finishID != PetEnum.ActID.Empty)
			{
				_animator.SetInteger(PetEnum.ActIDHash, (int)finishID);
			}

			if (finishAudioID != PetEnum.AudioID.None)
			{
				FsmInt data = Fsm.GetFsmInt( "PetData" );
				if (data != null)
				{
					melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(),
					                                                                  data.Value, finishAudioID, 1f));
				}
			}

			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}
					
			Finish();
		}
		
		public override void OnUpdate()
		{
			UpdateTime();

			UpdateState();
		}
		
		void UpdateTime()
		{
			// No IsNone or zero check is made here. With maxTime 3 and entry at 20.0, any update
			// at 23.0 or later sends timeOutEvent.
			if (FsmTime.RealtimeSinceStartup - _startTime >= maxTime.Value)
			{
				ErrorOrTimeOut();
			}
		}

		void UpdateState()
		{
			_animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);

			if (_waitedState)
			{
				// The named state was seen earlier and the layer has now moved to another state,
				// so the finish step runs.
				if (!_animatorStateInfo.IsName(stateName.ToString()))
				{
					SetProperty();
				}
			}
			else
			{
				if (_animatorStateInfo.IsName(stateName.ToString()))
				{
					_waitedState = true;
				}
			}
		}
	}
}
