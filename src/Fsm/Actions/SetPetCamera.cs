/*
 * Switches the view mode of a FreeCamera on the target object and registers that object's Unity
 * Camera as GameConfig.camera3D. OnEnter finds and caches the FreeCamera, applies cameraType, then
 * sends sendEvent and finishes in the same frame. A missing object or component skips the change
 * but still sends the event.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class SetPetCamera : FsmStateAction
	{
		public FsmOwnerDefault target;

		public FreeCamera.CameraType cameraType;

		public FsmEvent sendEvent;

		/// <summary>
		/// Kept across state entries until Reset clears it, so a changed target is not looked up
		/// again.
		/// </summary>
		private FreeCamera m_PetCamera;

		public override void Reset()
		{
			sendEvent = null;
			cameraType = FreeCamera.CameraType.PetPlaySelf;
			target = null;
			m_PetCamera = null;
		}

		public override void OnEnter()
		{
			if (!FindCamera())
			{
				DoFinish();
				return;
			}

			Work();
			DoFinish();
		}

		bool FindCamera()
		{
			if (m_PetCamera != null)
				return true;

			GameObject go = Fsm.GetOwnerDefaultTarget(target);
			if (go == null)
			{
				return false;
			}
			
			m_PetCamera = go.GetComponent<FreeCamera>();
			if (m_PetCamera == null)
				return false;
			
			GameConfig.camera3D = m_PetCamera.GetComponent<UnityEngine.Camera>();
			return true;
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

			if (m_PetCamera != null)
			{
				m_PetCamera.SetCameraType = cameraType;
			}
			

		}
	}
}
