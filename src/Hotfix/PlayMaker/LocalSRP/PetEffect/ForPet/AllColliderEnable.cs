/*
 * PlayMaker action that sets enabled on every Collider of the target GameObject to
 * enabledCollider, then finishes in the same frame it is entered.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("enabled control for all collider")]
    [ActionCategory(ActionCategory.GameObject)]
    public class AllColliderEnable:FsmStateAction
    {
        [RequiredField]
        [CheckForComponent(typeof(Collider))]
        [Tooltip("目标")]
        public FsmOwnerDefault target;
        [Tooltip("enabled")]
        [RequiredField]
        public FsmBool enabledCollider;
        public override void Reset()
        {
            target = null;
            enabledCollider = true;
        }

        public override void OnEnter()
        {
            Work();
            Finish();
        }

        private void Work()
        {
            // GetComponents covers only the object itself, not its children. A missing target
            // changes nothing, and the action still finishes.
            var go = Fsm.GetOwnerDefaultTarget(target);
            if (go == null) { return; }

            var colliders = go.GetComponents<Collider>();
            foreach (var collider in colliders)
            {
                collider.enabled = enabledCollider.Value;
            }
        }
    }
}
