/*
 * Branches on whether the target's FriendPet has ever entered its sick animation. It sends
 * inSickAnim or notInSickAnim, whichever is assigned, and then finishes. A missing target or
 * component counts as not sick.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class FriendHeIsInSickAnim : FsmStateAction
    {
        public FsmOwnerDefault target;

        public FsmEvent inSickAnim;

        public FsmEvent notInSickAnim;

        /// <summary>
        /// Cached after the first successful lookup and cleared only by Reset.
        /// </summary>
        private FriendPet _friendPet;

        public override void Reset()
        {
            inSickAnim = null;
            notInSickAnim = null;
            _friendPet = null;
        }

        public override void OnEnter()
        {
            if (IsInSickAnim())
            {
                if (inSickAnim != null)
                {
                    Fsm.Event(inSickAnim);
                }
            }
            else
            {
                if (notInSickAnim != null)
                {
                    Fsm.Event(notInSickAnim);
                }
            }
            Finish();
        }

        private bool IsInSickAnim()
        {
            // Because of the cache, a different target is not looked up again until Reset runs.
            if (_friendPet == null && target != null)
            {
                var go = Fsm.GetOwnerDefaultTarget(target);
                if (go != null)
                {
                    _friendPet = go.GetComponent<FriendPet>();
                }
            }

            if (_friendPet != null)
            {
                // The flag `_everEnterSickAnim` on the FriendPet decides the branch.
                return _friendPet._everEnterSickAnim;
            }

            return false;
        }

    }
}
