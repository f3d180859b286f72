/*
 * Two actions set an animator integer on entry and wait for the target's action layer to reach a
 * named state. They then apply a finish integer, optional pet audio and sendEvent.
 * WaitEnterActState takes enum values, where Empty or None means skip. WaitEnterActState2 takes
 * FsmInt values, where -1 means skip (its enter audio still uses None), and converts the state
 * number to a PetEnum.ActState name. Both can time out after maxTime seconds of real time and send
 * timeOutEvent.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Animator")]
	[Tooltip("Wait enter act state, set id with no audio")]
	public class WaitEnterActState : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		
		/// <summary>
		/// Written to the ActIDHash animator parameter on entry; Empty leaves the parameter
		/// unchanged.
		/// </summary>
		public PetEnum.ActID enterID = PetEnum.ActID.Empty;
		/// <summary>
		/// Matched against the action-layer state by the enum member's name, so the animator state
		/// must carry exactly that name.
		/// </summary>
		public PetEnum.ActState stateName;
		public PetEnum.ActID finishID = PetEnum.ActID.Empty;
		
		public PetEnum.AudioID enterAudioID = PetEnum.AudioID.None;
		public PetEnum.AudioID finishAudioID = PetEnum.AudioID.None;
		
		public FsmEvent sendEvent;
		
		public FsmFloat maxTime;
		
		public FsmEvent timeOutEvent;
		
		Animator _animator;

		AnimatorStateInfo _animatorStateInfo;
		
		float _startTime;

		public override void Reset()
		{
			enterID = PetEnum.ActID.Empty;
			stateName = PetEnum.ActState.Empty;
			finishID = PetEnum.ActID.Empty;
			
			enterAudioID = PetEnum.AudioID.None;
			finishAudioID = PetEnum.AudioID.None;
			
			maxTime = null;
			timeOutEvent = null;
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
			
			_startTime = FsmTime.RealtimeSinceStartup;
			
			if (enterID != PetEnum.ActID.Empty)
			{
				_animator.SetInteger(PetEnum.ActIDHash, (int)enterID);
			}


			if (enterAudioID != PetEnum.AudioID.None)
			{
				// Audio is dispatched only when the FSM has a PetData int variable; its value is
				// sent with the audio ID and 1f.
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
				// Applied only once the target state is reached, replacing whatever enterID set
				// earlier.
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
		}
		
		public override void OnUpdate()
		{
			_animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);

			if (_animatorStateInfo.IsName(stateName.ToString()))
			{
				SetProperty();

				Finish();
			}

			UpdateTime();
		}
		
		void UpdateTime()
		{
			// A missing or non-positive maxTime turns the timeout off, so the action waits with no
			// limit. With maxTime 2 and entry at 50.0, the timeout fires at the first update at or
			// after 52.0.
			if (maxTime.IsNone || maxTime.Value <= 0f)
				return;
			
			if (FsmTime.RealtimeSinceStartup - _startTime >= maxTime.Value)
			{
				ErrorOrTimeOut();
			}
		}
	}

	[ActionCategory("Animator")]
	[Tooltip("Wait enter act state, set id with no audio")]
	public class WaitEnterActState2 : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		
		/// <summary>
		/// -1 skips setting the ActIDHash parameter on entry.
		/// </summary>
		public FsmInt enterID = -1;
		public FsmInt stateName;
		public FsmInt finishID = -1;
		
		public PetEnum.AudioID enterAudioID = PetEnum.AudioID.None;
		/// <summary>
		/// An integer cast to PetEnum.AudioID when played; -1 skips the finish audio.
		/// </summary>
		public FsmInt finishAudioID = -1;
		
		public FsmEvent sendEvent;
		
		public FsmFloat maxTime;
		
		public FsmEvent timeOutEvent;
		
		Animator _animator;
		
		AnimatorStateInfo _animatorStateInfo;
		
		float _startTime;
		
		public override void Reset()
		{
			enterID = -1;
			stateName = 51;
			finishID = -1;
			
			enterAudioID = PetEnum.AudioID.None;
			finishAudioID = -1;
			
			maxTime = null;
			timeOutEvent = null;
			
			_animator = null;
		}
		
		public override void OnEnter()
		{
			if (!GetAnimator())
			{
				Finish();
				
				return;
			}
			
			_startTime = FsmTime.RealtimeSinceStartup;
			
			if (enterID.Value != -1)
			{
				_animator.SetInteger(PetEnum.ActIDHash, enterID.Value);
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
			if (finishID.Value != -1)
			{
				_animator.SetInteger(PetEnum.ActIDHash, finishID.Value);
			}
			
			
			
			if (finishAudioID.Value != -1)
			{
				FsmInt data = Fsm.GetFsmInt( "PetData" );
				if (data != null)
				{
					melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(),
					                            data.Value, (PetEnum.AudioID)finishAudioID.Value, 1f));
				}
			}
			
			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}
		}
		
		public override void OnUpdate()
		{
			_animatorStateInfo = _animator.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);
			
			// The stored integer is cast to ActState and matched by that member's name, so it must
			// equal a defined member whose name is an animator state.
			if (_animatorStateInfo.IsName(((PetEnum.ActState)stateName.Value).ToString()))
			{
				SetProperty();
				
				Finish();
			}
			
			UpdateTime();
		}

		/// <summary>
		/// Caches the Animator across entries until Reset clears it, so the target is not looked up
		/// again on later entries.
		/// </summary>
		bool GetAnimator()
		{
			if (_animator != null)
				return true;
			
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return false;
			}
			
			_animator = go.GetComponent<Animator>();
			
			if (_animator == null)
			{
				return false;
			}

			return true;
		}
		
		void UpdateTime()
		{
			if (maxTime.IsNone || maxTime.Value <= 0f)
				return;
			
			if (FsmTime.RealtimeSinceStartup - _startTime >= maxTime.Value)
			{
				ErrorOrTimeOut();
			}
		}
	}
}
