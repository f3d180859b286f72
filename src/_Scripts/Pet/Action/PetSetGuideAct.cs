/*
 * Writes the integer in value into the owner's Animator ActID parameter on state entry, then
 * finishes. Every path goes through CheckFinish, including an unset value, a missing target or a
 * missing Animator. So finishEvent fires whether or not the parameter was set.
 */
using UnityEngine;

using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Animator")]
    [Tooltip("set pet guider act")]
    public class PetSetGuideAct : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Animator))]
        [Tooltip("The target")]
        public FsmOwnerDefault gameObject;
        public FsmInt value;
        public FsmEvent finishEvent;

        private Animator _animator;

        public override void Reset()
        {
            gameObject = null;
            finishEvent = null;
            value = null;
        }

        public override void OnEnter()
        {
            if (value.IsNone)
            {
                CheckFinish();
                return;
            }

            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if (go == null)
            {
                CheckFinish();
                return;
            }
            _animator = go.GetComponent<Animator>();
            if (_animator == null)
            {
                CheckFinish();
                return;
            }
            SetParameter();
        }

        private void SetParameter()
        {
            _animator.SetInteger(PetEnum.ActIDHash, value.Value);
            CheckFinish();
        }

        /// <summary>
        /// Single exit point: raises finishEvent when it is assigned, then ends the action.
        /// </summary>
        private void CheckFinish()
        {
            if (finishEvent != null)
            {
                Fsm.Event(finishEvent);
            }
            Finish();
        }
    }
}
