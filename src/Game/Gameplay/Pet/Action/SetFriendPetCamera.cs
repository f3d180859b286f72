/*
 * On entry, switches a friend's pet camera to cameraType, but only when the pet's layer matches
 * VisitFriendProxy.CurPetLayer. Whether or not the camera changes, sendEvent is sent if set and
 * the action finishes.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class SetFriendPetCamera : FsmStateAction
	{
		public FsmOwnerDefault pet;
		public FsmOwnerDefault target;
		public FreeCamera.CameraType cameraType;
		public FsmEvent sendEvent;

		FreeCameraFriend m_PetCamera;
		FriendPet m_PetScript;


		public override void Reset()
		{
			sendEvent = null;
			cameraType = FreeCamera.CameraType.PetPlaySelf;
			target = null;

			pet = null;
			m_PetCamera = null;
			m_PetScript = null;
		}

		public override void OnEnter ()
		{
			if (!JudgePetAndFindCamera()) 
			{
				DoFinish();
				return;
			}

			Work();
			DoFinish();
		}

		void DoFinish()
		{
			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}
			Finish();
		}

		bool JudgePetAndFindCamera()
		{
			// The FriendPet and FreeCameraFriend components are cached after lookup, but the layer
			// comparison is not cached and runs on every entry.
			if (m_PetScript == null)
			{
				GameObject go = Fsm.GetOwnerDefaultTarget(pet);
				if (go == null) return false;

				m_PetScript = go.GetComponent<FriendPet>();
				if (m_PetScript == null) return false;
			}

			//判断
			if (m_PetScript._createData.petLayer != VisitFriendProxy.CurPetLayer) return false;

			if (m_PetCamera == null)
			{
				//寻找相机
				GameObject go = Fsm.GetOwnerDefaultTarget(target);
				if (go == null) return false;

				m_PetCamera = go.GetComponent<FreeCameraFriend>();
				if (m_PetCamera == null) return false;
			}
		
			return true;
		}

		void Work()
		{
			if (m_PetCamera != null)
			{
				// The camera type is assigned through a property, not a method call.
				m_PetCamera.SetCameraType = cameraType;
			}
		}
	}
}
