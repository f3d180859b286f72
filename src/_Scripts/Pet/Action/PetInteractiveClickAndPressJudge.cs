/*
 * Tells a quick tap on the pet's head or body apart from other input and turns it into an FSM
 * event. Each frame UpdateInput checks the left mouse button and raycasts the pet layer on press
 * or release. CheckDownClick stores the part and time of a press, and CheckUpClick fires clickHead
 * or clickBody only when the release lands on the same part within the tap window. The action
 * never calls Finish, so it keeps polling until the state exits.
 */
using UnityEngine;

using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetInteractiveClickAndPressJudge : FsmStateAction
    {
        public FsmEvent clickHead;
        public FsmEvent clickBody;

        /// <summary>
        /// Mask with only the pet layer's bit set, so the raycast ignores colliders on other
        /// layers.
        /// </summary>
        private int m_LayerMask = 1 << LayerMask.NameToLayer(PetEnum.PetLayer);

        private Ray ray;
        private RaycastHit hitInfo;

        private float m_DownClickTime;
        /// <summary>
        /// Tap window measured in frames; it is multiplied by the current frame's deltaTime.
        /// </summary>
        private float m_ClickJudgeCount = 10;
        private PetEnum.BodyPart m_DownClickPart;
        private PetEnum.BodyPart m_UpClickPart;

        private bool m_up;
        private bool m_down;
        private PetEnum.BodyPart m_click_part;

        #region Public

        public override void Reset()
        {
            clickHead = null;
            clickBody = null;
        }

        public override void OnEnter()
        {
        }

        private void UpdateInput()
        {
            // Flags are cleared every frame, so each press or release is handled on one frame
            // only; if both happen in one frame, only the press counts.
            m_down = m_up = false;
            if (Input.GetMouseButtonDown(0))
                m_down = true;
            else if (Input.GetMouseButtonUp(0))
                m_up = true;
            if (m_down || m_up)
            {
                m_click_part = RaycastClickTarget();
            }
        }

		public override void OnUpdate()
		{
		    UpdateInput();
            if (m_down)
                CheckDownClick();
            if (m_up)
                CheckUpClick();
		}

		public override void OnExit()
		{
		}

		#endregion

		#region Privated

		private void CheckDownClick()
        {
            m_DownClickPart = m_click_part;
            m_DownClickTime = Time.realtimeSinceStartup;
        }

        private void CheckUpClick()
        {
            m_UpClickPart = m_click_part;

            // Pressing on the head and releasing on the body, or the other way round, cancels the
            // tap.
            if (m_UpClickPart != m_DownClickPart)
            {
                return;
            }

            // At 0.016 s per frame the window is 10 × 0.016 = 0.16 s, so a press held for 0.2 s is
            // not a click.
            if (Time.realtimeSinceStartup - m_DownClickTime > m_ClickJudgeCount * Time.deltaTime)
            {
                return;
            }

            switch (m_UpClickPart)
            {
              case PetEnum.BodyPart.Head:
                if (clickHead != null)
                {
                    Fsm.Event(clickHead);
                }
                break;
              case PetEnum.BodyPart.Body:
                if (clickBody != null)
                {
                    Fsm.Event(clickBody);
                }
                break;
            }
        }

        private PetEnum.BodyPart RaycastClickTarget()
        {
            var result = PetEnum.BodyPart.None;

            // Casts up to 100 units; a hit whose tag is neither PetHead nor PetBody stays None.
            ray = Camera.main.ScreenPointToRay(UIHelper.GetClickPos());
            if (Physics.Raycast(ray, out hitInfo, 100, m_LayerMask))
            {
                switch (hitInfo.collider.tag)
                {
                  case "PetHead":
                    result = PetEnum.BodyPart.Head;
                    break;
                  case "PetBody":
                    result = PetEnum.BodyPart.Body;
                    break;
                }
            }

            return result;
        }

        #endregion
    }
}
