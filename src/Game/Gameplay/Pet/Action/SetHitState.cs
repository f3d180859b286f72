/*
 * Writes a click-response table into FSM variables prefixed H_, then sends sendEvent if set and
 * finishes. The table holds an act ID and act state for the first, second and third click, scores
 * for the first two, a follow-up ID for each of the first two, a final click_to_id and a back
 * event name. ActID and ActState values are stored as their int values. The two scores are FsmInt
 * and are copied unchanged. The whole table is written in one step, so readers never see a partly
 * updated set within an entry.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class SetHitState : FsmStateAction
	{
		public PetEnum.ActID click1_id = PetEnum.ActID.Empty;
		public PetEnum.ActState click1_state = PetEnum.ActState.Empty;
		/// <summary>
		/// The implicit int conversion makes these FsmInt fields constants of 0 by default, both
		/// here and in Reset.
		/// </summary>
		public FsmInt click1_score = 0;
		public PetEnum.ActID click1_id_2_click1_id = PetEnum.ActID.Empty;
		public PetEnum.ActID click2_id = PetEnum.ActID.Empty;
		public PetEnum.ActState click2_state = PetEnum.ActState.Empty;
		public PetEnum.ActID click2_id_2_click2_id = PetEnum.ActID.Empty;
		public FsmInt click2_score = 0;
		public PetEnum.ActID click3_id = PetEnum.ActID.Empty;
		public PetEnum.ActState click3_state = PetEnum.ActState.Empty;
		public PetEnum.ActID click_to_id = PetEnum.ActID.Empty;
		public FsmString back_eventName;
		public FsmEvent sendEvent;

		public override void Reset()
		{
			click1_id = PetEnum.ActID.Empty;
			click1_state = PetEnum.ActState.Empty;
			click1_score = 0;
			click1_id_2_click1_id = PetEnum.ActID.Empty;
			click2_id = PetEnum.ActID.Empty;
			click2_state = PetEnum.ActState.Empty;
			click2_score = 0;
			click2_id_2_click2_id = PetEnum.ActID.Empty;
			click3_id = PetEnum.ActID.Empty;
			click3_state = PetEnum.ActState.Empty;
			click_to_id = PetEnum.ActID.Empty;

			back_eventName = null;
			sendEvent = null;
		}

		public override void OnEnter()
		{
			DoSetting();
			// Sending comes after DoSetting, so the next state reads the new H_ values.
			if (sendEvent != null)
			{
				Fsm.Event(sendEvent);
			}
			Finish();
		}

		void DoSetting()
		{
			// Each lookup is null-checked, so an FSM only needs to declare the H_ variables it
			// uses; the rest are skipped.
			FsmInt get_mesh = Fsm.Variables.GetFsmInt("H_click1_id");
            if (get_mesh != null)
            {
				get_mesh.Value = (int)click1_id;
            }

			get_mesh = Fsm.Variables.GetFsmInt("H_click1_state");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click1_state;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click1_score");
			if (get_mesh != null)
			{
				// Scores are copied from the FsmInt's current Value, so they can come from another
				// variable.
				get_mesh.Value = click1_score.Value;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click1_id_2_click1_id");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click1_id_2_click1_id;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click2_id");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click2_id;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click2_state");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click2_state;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click2_score");
			if (get_mesh != null)
			{
				get_mesh.Value = click2_score.Value;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click2_id_2_click2_id");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click2_id_2_click2_id;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click3_id");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click3_id;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click3_state");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click3_state;
			}

			get_mesh = Fsm.Variables.GetFsmInt("H_click_to_id");
			if (get_mesh != null)
			{
				get_mesh.Value = (int)click_to_id;
			}

			// Reset sets back_eventName to null, so it must be assigned in the inspector whenever
			// H_back_eventName is found, because its Value is read directly.
			FsmString get_meshName = Fsm.Variables.GetFsmString("H_back_eventName");
			if (get_meshName != null)
			{
				get_meshName.Value = back_eventName.Value;
			}
		}
	}
}
