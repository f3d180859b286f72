/*
 * On entry, sets the enabled flag of the SphereCollider on the owner-default target to
 * enabeldCollider, then finishes in the same frame.
 */
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.UnityObject)]
    [Tooltip("Enables/Disables a Behaviour on a GameObject. Optionally reset the Behaviour on exit - useful if you only want the Behaviour to be active while this state is active.")]
    public class ColliderEnable : FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(SphereCollider))]
        public FsmOwnerDefault gameObject;

        [RequiredField]
        public FsmBool enabeldCollider;

        public override void Reset()
        {
            gameObject = null;
            // Enabling is the default; the bool converts implicitly into an FsmBool.
            enabeldCollider = true;
        }

        public override void OnEnter()
        {
            DoEnabledCollider();

            Finish();
        }

        void DoEnabledCollider()
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            // A missing target or a target without a SphereCollider leaves everything unchanged,
            // and OnEnter still finishes.
            if (go == null)
            {
                return;
            }
            if (go.GetComponent<SphereCollider>() == null)
            {
                return;
            }
            go.GetComponent<SphereCollider>().enabled = enabeldCollider.Value;
        }
    }
}
