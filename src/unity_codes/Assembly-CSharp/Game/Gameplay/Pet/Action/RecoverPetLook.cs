/*
 * Sets how a pet looks, based on the FSM's AIState. In FindMeRest or Interacte, the pet gets
 * LookType.PlayWithHost with LookBoundaryMode.Keep. In every other state, it gets LookType.Free
 * with LookBoundaryMode.Forward. The target may carry a YardPet or a FriendPet, and YardPet is
 * used when both are present. The action always finishes, even if neither component is found.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class RecoverPetLook : FsmStateAction
	{
		public FsmOwnerDefault target;

		YardPet m_Pet = null;
		FriendPet m_FriendPet = null;

		public override void Reset()
		{
			target = null;
			m_Pet = null;
			m_FriendPet = null;
		}

		public override void OnEnter ()
		{
			if (!GetPet()) 
			{
				DoFinish();
				return;
			}

			Work();
			DoFinish();
		}

		bool GetPet()
		{
			// Whichever component was found is cached; Reset clears both so the next entry looks
			// them up again.
			if (m_Pet != null || m_FriendPet != null) return true;

			GameObject go = Fsm.GetOwnerDefaultTarget(target);
			if (go == null) return false;

			m_Pet = go.GetComponent<YardPet>();
			if (m_Pet != null) return true;
			m_FriendPet = go.GetComponent<FriendPet>();
			if (m_FriendPet != null) return true;
			return false;
		}

		void DoFinish()
		{
			Finish();
		}

		void Work()
		{
			// The AIState variable, which SetPetAIState writes, must exist, because its Value is
			// read here without a check.
			PetEnum.AIState curState = (PetEnum.AIState)Fsm.Variables.GetFsmInt("AIState").Value;
			switch (curState) 
			{
				case PetEnum.AIState.FindMeRest:
				case PetEnum.AIState.Interacte:
					if (m_Pet != null)
					{
						m_Pet.SetLookType = LookType.PlayWithHost;			
						m_Pet.SetLookBoundaryMode = LookBoundaryMode.Keep;
					}
					else if (m_FriendPet != null)
					{
						m_FriendPet.SetLookType = LookType.PlayWithHost;			
						m_FriendPet.SetLookBoundaryMode = LookBoundaryMode.Keep;
					}
					break;
				default:
					if (m_Pet != null)
					{
						m_Pet.SetLookType = LookType.Free;			
						m_Pet.SetLookBoundaryMode = LookBoundaryMode.Forward;
					}
					else if (m_FriendPet != null)
					{
						m_FriendPet.SetLookType = LookType.Free;			
						m_FriendPet.SetLookBoundaryMode = LookBoundaryMode.Forward;
					}
					break;
			}
		}
	}
}
