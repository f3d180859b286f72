/*
 * Pushes a look type and a look boundary mode to the pet component on the target, which may be a
 * YardPet or a FriendPet. OnEnter finds and caches the component, Work copies both settings, and
 * DoFinish sends sendEvent and ends the action in the same frame, whether or not a pet was found.
 */
using HutongGames.PlayMaker;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class SetPetLook : FsmStateAction
	{
		public FsmOwnerDefault target;
	
		public LookType lookType;
		public LookBoundaryMode lookBoundaryMode;

		public FsmEvent sendEvent;

		YardPet m_Pet;
		FriendPet m_FriendPet;

		public override void Reset()
		{
			sendEvent = null;
			lookType = LookType.Free;
			lookBoundaryMode = LookBoundaryMode.Forward;
			target = null;
		}

		public override void OnEnter()
		{
			if (!GetPet())
			{
				DoFinish();
				return;
			}

			Work();
		}

		bool GetPet()
		{
			// Reset does not clear these references, so the first pet found stays in use on later
			// entries.
			if (m_Pet != null || m_FriendPet != null)
				return true;
			
			GameObject go = Fsm.GetOwnerDefaultTarget(target);
			if (go == null)
			{
				return false;
			}
			
			// YardPet is checked first, so an object that has both components only gets the
			// settings on its YardPet.
			m_Pet = go.GetComponent<YardPet>();
			if (m_Pet != null)
				return true;
			
			m_FriendPet = go.GetComponent<FriendPet>();
			if (m_FriendPet != null)
				return true;

			return false;
		}

		void DoFinish()
		{
			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}

			Finish();
		}

		void Work()
		{
			if (m_Pet != null)
			{
				m_Pet.SetLookType = lookType;
				m_Pet.SetLookBoundaryMode = lookBoundaryMode;
			}
			else if (m_FriendPet != null)
			{
				m_FriendPet.SetLookType = lookType;
				m_FriendPet.SetLookBoundaryMode = lookBoundaryMode;
			}


			DoFinish();
		}
	}
}
