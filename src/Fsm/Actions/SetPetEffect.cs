/*
 * Applies targetProperty once on entry. When playInterval is at least 0.5 seconds, it keeps
 * reapplying the property every interval while the state is active. Unset or shorter intervals
 * finish after the first set.
 */
using HutongGames.PlayMaker;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class SetPetEffect : FsmStateAction
	{
		public FsmProperty targetProperty;
		public FsmFloat playInterval;

		private float m_PassedTime;

		public override void Reset()
		{
			targetProperty = new FsmProperty() { setProperty = true };
			playInterval = null;
		}

		public override void OnEnter()
		{
			DoSendEvent();

			if (playInterval.IsNone || playInterval.Value < 0.5f)
				Finish();
			
			m_PassedTime = 0f;
		}

		void DoSendEvent()
		{
			targetProperty.SetValue();
		}

		public override void OnUpdate()
		{

			m_PassedTime += Time.deltaTime;
			
			if (m_PassedTime < playInterval.Value)
				return;

			// Subtracting instead of zeroing keeps the overshoot: with a 1.0 interval and 1.03
			// accumulated, the next wait starts at 0.03.
			m_PassedTime -= playInterval.Value;

			DoSendEvent();
		}
	}
}
