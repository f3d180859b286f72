/*
 * On entry, shrinks the target to 0.01 of unit scale on every axis, so it stays active but is
 * nearly invisible, then finishes. A missing target just finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class HidePetByScale : FsmStateAction
    {
        public FsmOwnerDefault target;

        public override void Reset()
        {
            target = null;
        }

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(target);
            if (go == null)
            {
                Finish();
                return;
            }

            // The scale is set absolutely, not multiplied, and this action does not restore it.
            go.transform.localScale = Vector3.one * 0.01f;

            Finish();
        }
    }
}
