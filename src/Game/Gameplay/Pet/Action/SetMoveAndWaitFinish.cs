/*
 * Gives the target's PetMoveMgr a move type, then each frame polls a bool that something else sets
 * to true when the move is done. The flag is cleared on entry, so a true left over from an earlier
 * run cannot end the wait at once. The flag is checked before the timeout, so a flag set on the
 * very frame the time runs out still counts as success.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// set move and wait finish
	/// 
	/// 1-send finish event when flag is true
	/// 2-timeout
	///   if _petMoveMgr!=null  can stop turn on and then finish
	///   or finish directly
	/// </summary>
	[ActionCategory("Custom")]
	[Tooltip("set move and wait finish")]
	public class SetMoveAndWaitFinish : FsmStateAction
	{
		public FsmOwnerDefault target;
		public PetMoveMgr.MoveType moveType;
		[Tooltip("value to listen")]
		public FsmBool value;	//the value to listen
		[Tooltip("finish event")]
		public FsmEvent sendEvent;		//finish event

		public FsmFloat maxTime;
		public FsmEvent timeOutEvent;

		float _startTime;
		PetMoveMgr _petMoveMgr;

		public override void Reset()
		{
			moveType = PetMoveMgr.MoveType.RunRandom;
			target = null;

			maxTime = null;
			timeOutEvent = null;
			sendEvent = null;

			value = null;
		}

		public override void OnEnter()
		{
			// A missing PetMoveMgr is handled like a timeout, so timeOutEvent fires instead of
			// sendEvent.
			if (!GetPetMoveMgr())
			{
				ErrorOrTimeOut();
				return;
			}
			_petMoveMgr.SetMove = moveType;

			if (value.IsNone)
			{
				Finish();
			}
		
			_startTime = FsmTime.RealtimeSinceStartup;
			value.Value = false;
		}


		void ErrorOrTimeOut()
		{
			// StopTurnMgr is set only when the manager was found; after a failed lookup this step
			// is skipped.
			if (_petMoveMgr != null)
				_petMoveMgr.StopTurnMgr = true;
			if (timeOutEvent != null)
			{
				Fsm.Event(timeOutEvent);
			}
			Finish();
		}
		
		public override void OnUpdate()
		{
			if ( UpdateLogic() ) return;
			if (UpdateTime()) return;
		}

		bool UpdateLogic()
		{
			if (value.Value)
			{
				if (sendEvent != null)
				{
					Fsm.Event(sendEvent);
				}
				Finish();
				return true;
			}
			return false;
		}
		bool UpdateTime()
		{
			// A missing or non-positive maxTime disables the timeout, and the action then waits
			// only on the flag.
			if (maxTime.IsNone || maxTime.Value <= 0) return false;
			float time = FsmTime.RealtimeSinceStartup;
			// For example, with maxTime 5 and entry at 12.0, the first update at or after 17.0
			// times out.
			if (time - _startTime >= maxTime.Value)
			{
				ErrorOrTimeOut();
				return true;
			}
			return false;
		}

		bool GetPetMoveMgr()
		{
			// The manager is cached after the first lookup, so later entries do not search again.
			if (_petMoveMgr != null) return true;

			GameObject go = Fsm.GetOwnerDefaultTarget(target);
			if (go == null) return false;

			_petMoveMgr = go.GetComponent<PetMoveMgr>();
			if (_petMoveMgr == null) return false;

			return true;
		}
	}
}
