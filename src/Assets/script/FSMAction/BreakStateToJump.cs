/*
 * Steps the owner's Animator, one state at a time, until it reaches the Jump state. OnEnter finds
 * the Animator and records a start time. Each frame, OnUpdate checks the timeout first and then
 * calls JudgeState. JudgeState maps the current state on the action layer to an ActID through the
 * PetAIState tables and writes that ActID. It then waits for the animator to leave that state
 * before it decides again. Reaching Jump sends sendEvent; a missing target or Animator, or an
 * elapsed maxTime, sends timeOutEvent, and both paths finish the action.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class BreakStateToJump : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        public FsmEvent sendEvent;

        public FsmFloat maxTime;

        public FsmEvent timeOutEvent;

		public FsmBool full;

        /// <summary>
        /// Hash of the state last acted on. It starts as the Empty hash and is overwritten by the
        /// first JudgeState pass.
        /// </summary>
        private int cur = Animator.StringToHash(PetEnum.ActState.Empty.ToString());

        private int tar = Animator.StringToHash(PetEnum.ActState.Jump.ToString());
        private int pounce2stand = Animator.StringToHash(PetEnum.ActState.Pounce2Stand.ToString());
        private int stand2pounce = Animator.StringToHash(PetEnum.ActState.Stand2Pounce.ToString());

        /// <summary>
        /// True once an ActID has been written, and kept true while the animator stays in the state
        /// cur names, so each visited state gets at most one write.
        /// </summary>
        private bool inWaitFinish;
        private PetEnum.ActID curState;
        private float startTime;
        private Animator animator = null;
        private AnimatorStateInfo animatorStateInfo;

        public override void Reset()
        {
            inWaitFinish = false;
            curState = PetEnum.ActID.Empty;
        }

        public override void OnEnter()
        {
            GameObject go = this.Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                this.ErrorOrTimeOut();
                return;
            }
            animator = go.GetComponent<Animator>();
            if (animator == null)
            {
                this.ErrorOrTimeOut();
                return;
            }
            inWaitFinish = false;
            // Start of the timeout window, read from the same clock that UpdateTime compares
            // against.
            startTime = FsmTime.RealtimeSinceStartup;
            curState = PetEnum.ActID.Empty;
        }

        public override void OnUpdate()
        {
            // The timeout check comes before the state logic. For example, with maxTime 3 and a
            // start at 10.0, the frame at 13.0 gives 3.0 >= 3 and sends timeOutEvent.
            UpdateTime();
            JudgeState();
        }

        private void UpdateTime()
        {
            if (FsmTime.RealtimeSinceStartup - startTime >= maxTime.Value)
            {
                ErrorOrTimeOut();
            }
        }

        private void JudgeState()
        {
            animatorStateInfo = animator.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);
            // A hash that differs from cur means the transition happened and a new decision can be
            // made. The same hash means the animator is still in the state already handled.
            if (inWaitFinish)
            {
                if (animatorStateInfo.shortNameHash != cur)
                {
                    inWaitFinish = false;
                }
                else
                {
                    return;
                }
            }

            cur = animatorStateInfo.shortNameHash;
            curState = GetCurAnimState(animatorStateInfo);
            // A state found in no table only logs a warning and leaves inWaitFinish false, so the
            // same state is checked again next frame.
            if (curState == PetEnum.ActID.Empty)
            {
                Debug.LogWarning("Empty State");
                return;
            }
            // This test runs only after the mapping, so Jump must have a table entry; otherwise
            // the Empty branch above returns first.
            if (cur == tar)
            {
                FinishState();
                return;
            }
            
            // Each visit to these stand transitions dispatches one camera switch, because
            // inWaitFinish then blocks repeats until the state changes.
            if (cur == pounce2stand)// 跳转到站立动画切换摄像机
            {
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_SwitchCamera.ToString(), FreeCamera.CameraType.PetReachedOwner));
            }
            else if (cur == stand2pounce)
            {
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_SwitchCamera.ToString(), FreeCamera.CameraType.PetBeforeOwner_StandUp));
            }

            // The write of the mapped ActID is what moves the animator on toward Jump.
            animator.SetInteger(PetEnum.ActIDHash, (int)curState);
            inWaitFinish = true;
        }

        private void FinishState()
        {
            if (sendEvent != null)
                Fsm.Event(sendEvent);

            Finish();
        }

        private PetEnum.ActID GetCurAnimState(AnimatorStateInfo stateInfo)
        {
            // The jump table is tried first, then the full or non-full move table chosen by
            // `full`. The first hit wins, and Empty means no table has the hash.
            if (PetAIState.StateDicToJump.ContainsKey(stateInfo.shortNameHash))
                return PetAIState.StateDicToJump[stateInfo.shortNameHash];
			if (full.Value) {
				if (PetAIState.StateDicToMoveFull.ContainsKey (stateInfo.shortNameHash))
					return PetAIState.StateDicToMoveFull[stateInfo.shortNameHash];
			} else {
				if (PetAIState.StateDicToMoveNonFull.ContainsKey (stateInfo.shortNameHash))
					return PetAIState.StateDicToMoveNonFull[stateInfo.shortNameHash];
			}

            return PetEnum.ActID.Empty;
        }

        /// <summary>
        /// Shared exit for a missing target or Animator and for timeout, so callers see a single
        /// event for every failure.
        /// </summary>
        void ErrorOrTimeOut()
        {
            if (timeOutEvent != null)
                Fsm.Event(timeOutEvent);
            Finish();
        }

    }

}
