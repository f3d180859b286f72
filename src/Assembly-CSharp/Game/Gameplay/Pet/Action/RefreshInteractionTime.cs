/*
 * Stamps the FSM float variables ModuleEnterTime and ModuleEnterTime1 with the real time since
 * startup. On entry, an integer flag chooses which of them to stamp. While the left mouse button
 * is held, both are stamped again, at most once per interval. After entry the flag is set back to
 * None (3), so it acts once; a later entry refreshes nothing unless something, such as
 * SetInteractionTimeRefresh, sets the flag again.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom")]
	public class RefreshInteractionTime :  FsmStateAction
	{
		public enum RefreshType
		{
			Total = 0,
			Local = 1,
			Both = 2,
			None = 3
		}
		public FsmInt UseFlag;
		public FsmFloat RefreshInterval;

		private float m_LastRefreshTime;
		private float m_RefreshInterval;

		public override void Reset ()
		{
			UseFlag = null;
			RefreshInterval = null;
		}

		public override void OnEnter ()
		{
			// A missing interval defaults to one second.
			if (RefreshInterval.IsNone)
			{
				m_RefreshInterval = 1f;
			}
			else
			{
				m_RefreshInterval = RefreshInterval.Value;
			}

			if (UseFlag.IsNone)
			{
				// With no flag variable, entry refreshes both times (2 is Both).
				RefreshTime(2);
			}
			else
			{
				RefreshTime(UseFlag.Value);
				UseFlag.Value = 3;
			}
		}

		public override void OnUpdate()
		{
			if (!Input.GetMouseButton (0)) return;

			float theTime = FsmTime.RealtimeSinceStartup;
			// For example, with an interval of 1 and the last refresh at 10.4, a hold at 11.0 is
			// ignored and a hold at 11.4 refreshes both times.
			if(theTime - m_LastRefreshTime < m_RefreshInterval) return;
			RefreshTime(2);
		}

		private void RefreshTime(int flag)
		{
			switch (flag)
			{
				case (int)RefreshType.Total:
					Fsm.GetFsmFloat("ModuleEnterTime").Value = FsmTime.RealtimeSinceStartup;
					break;
				case (int)RefreshType.Local:
					Fsm.GetFsmFloat("ModuleEnterTime1").Value = FsmTime.RealtimeSinceStartup;
					break;
				case (int)RefreshType.Both:
					Fsm.GetFsmFloat("ModuleEnterTime1").Value = FsmTime.RealtimeSinceStartup;
					Fsm.GetFsmFloat("ModuleEnterTime").Value = FsmTime.RealtimeSinceStartup;
					break;
			}
			// This is recorded for every flag, None included, so an entry that stamps nothing
			// still holds off the next mouse refresh for a full interval.
			m_LastRefreshTime = FsmTime.RealtimeSinceStartup;
		}
	}
}
