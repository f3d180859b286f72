/*
 * Detects a double left click that hits the given physics layers. Init builds the layer mask and
 * clears state. Each OnUpdate call then looks for a left-button press that raycasts into that mask
 * and, when isExceptUI is set, is not over the listed canvases. Two such presses close enough
 * together set finished, which stays true until Init runs again.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Serializable]
    public class DoubleClickCheck
    {
        public FsmInt storeDown;
        public FsmFloat rayDistance = 100;
		[Tooltip("是否忽略UI")]
		public FsmBool isExceptUI = true;

		float m_LastHitTime;
		bool finished;
        int layerInfo;
        Ray ray;

        public void Init(FsmInt[] layers)
        {
            layerInfo = 0;
            for (int j = 0, jmax = layers.Length; j < jmax; j++)
            {
                // Each layer index is masked to 0–31 and turned into its bit; for example, layers
                // 8 and 9 give 256 + 512 = 768.
                layerInfo += 1 << (layers[j].Value & 31);
            }
			finished = false;
			m_LastHitTime = 0f;
        }

		public bool OnUpdate()
        {
			if (!finished) {
				DoMousePickEvent();
			}
			return finished;
		}

		private bool CheckUIPass()
		{
			if (isExceptUI.Value) {
				return !melbeVo.UIHelper.RayOverUI(new string[] {
					Enum_Canvas.Canvas.ToString(),
					Enum_Canvas.RootCanvas.ToString(),
					Enum_Canvas.CanvasFront.ToString(),
					Enum_Canvas.MessageBoxCanvas_2d.ToString(),
					Enum_Canvas.UI_GameGuiderCanvas.ToString()
				});
			} else {
				return true;
			}
		}

		private void DoMousePickEvent()
		{
			if (Input.GetMouseButtonDown (0) && RaycastTarget() && CheckUIPass ()) {
				// The window is 15 times the last frame's deltaTime, so at 60 fps (about 0.0167 s)
				// two presses must fall within roughly 0.25 s. Because m_LastHitTime starts at 0,
				// the first press after Init only records a time.
				if (Time.realtimeSinceStartup - m_LastHitTime < Time.deltaTime * 15f) {
					finished = true;
				}
				// Every qualifying press updates the time, so a third press is measured against
				// the second.
				m_LastHitTime = Time.realtimeSinceStartup;
			}
		}

		bool RaycastTarget()
		{
			// The ray runs from the main camera through the click position reported by UIHelper.
			ray = Camera.main.ScreenPointToRay(melbeVo.UIHelper.GetClickPos());
			if (Physics.Raycast(ray, 100f, layerInfo))
			{
				return true;
			}

			return false;
		}
    }
}
