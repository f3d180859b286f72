/*
 * Waits until the bool variable equals checkValue, or until maxTime seconds of real time have
 * passed. Either way it sends finishEvent and finishes. A match on entry finishes without waiting
 * for an update.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Logic)]
    public class WaitBool : FsmStateAction
    {
        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmBool m_Target;

        public bool checkValue;
        public FsmEvent finishEvent;

        /// <summary>
        /// Defaults to ten seconds; Reset does not restore this value.
        /// </summary>
        public FsmFloat maxTime = 10f;
        private float _startTime;

        public override void Reset()
        {
            checkValue = false;
            m_Target = null;
            finishEvent = null;
        }

        public override void OnEnter()
        {
            _startTime = FsmTime.RealtimeSinceStartup;

            UpdateWork();
        }

        public override void OnUpdate()
        {
            UpdateWork();
            UpdateTime();
        }

        void UpdateWork()
        {
            if (m_Target.Value == checkValue)
            {
                if (finishEvent != null)
                {
                    Fsm.Event(finishEvent);
                }

                Finish();
            }
        }

        void UpdateTime()
        {
            if (FsmTime.RealtimeSinceStartup - _startTime >= maxTime.Value)
            {
                // Timeout and success send the same finishEvent, so the next state cannot tell
                // them apart.
                ErrorOrTimeOut();
            }
        }

        void ErrorOrTimeOut()
        {
            if (finishEvent != null)
            {
                Fsm.Event(finishEvent);
            }

            Finish();
        }
    }
}
