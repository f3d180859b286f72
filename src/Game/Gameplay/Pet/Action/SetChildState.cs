/*
 * Copies the configured act IDs, act states, audio ID and back event name into FSM variables
 * prefixed C_, then sends sendEvent if it is set and finishes. Enum fields are stored as plain
 * ints, so whatever reads them must cast back to PetEnum.ActID, ActState or AudioID. Reset
 * restores the ID and audio fields and sendEvent, but leaves enter_stateName, click_stateName and
 * back_eventName as they were.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class SetChildState : FsmStateAction
	{
		public PetEnum.ActState enter_stateName;
		public PetEnum.ActID enter_enterID = PetEnum.ActID.Empty;
		public PetEnum.AudioID enter_finishAudioID = PetEnum.AudioID.None;
		public PetEnum.ActID child_finishID = PetEnum.ActID.Empty;
		public PetEnum.ActID click_enterID = PetEnum.ActID.Empty;
		public PetEnum.ActState click_stateName;
		public FsmString back_eventName;
		public FsmEvent sendEvent;

		public override void Reset()
		{
			enter_enterID = PetEnum.ActID.Empty;
			enter_finishAudioID = PetEnum.AudioID.None;
			child_finishID = PetEnum.ActID.Empty;
			click_enterID = PetEnum.ActID.Empty;
			sendEvent = null;
		}

		public override void OnEnter()
		{
			DoSetting();
			// The event is sent only after every variable is written, so the state it leads to
			// already sees the new values.
			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}
			Finish();
		}

		void DoSetting()
		{
			// Each lookup is checked for null, so only the C_ variables the lookup returns receive
			// values.
			FsmInt get_mesh = Fsm.Variables.GetFsmInt("C_enter_enterID");
            if (get_mesh != null)
            {
				get_mesh.Value = (int)enter_enterID;
            }

			get_mesh = Fsm.Variables.GetFsmInt("C_enter_stateName");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)enter_stateName;
			}

			get_mesh = Fsm.Variables.GetFsmInt("C_enter_finishAudioID");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)enter_finishAudioID;
			}

			get_mesh = Fsm.Variables.GetFsmInt("C_child_finishID");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)child_finishID;
			}

			get_mesh = Fsm.Variables.GetFsmInt("C_click_enterID");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click_enterID;
			}

			get_mesh = Fsm.Variables.GetFsmInt("C_click_stateName");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click_stateName;
			}

			FsmString get_meshName = Fsm.Variables.GetFsmString("C_back_eventName");
			if (get_meshName != null)
			{
				// back_eventName must be assigned whenever C_back_eventName is found, because its
				// Value is read without a check.
				get_meshName.Value = back_eventName.Value;
			}
		}
	}
}
