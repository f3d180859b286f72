/*
 * Runs a pet's home show animation under a timeout. OnEnter goes on only when
 * PetProxy.IsReadyToPlayHomeShow is true and the owner has an Animator. It then subscribes to
 * PlayHomeShow and HomeShowEnd and dispatches FsmReady. PlayHomeShow restarts the timer, sets the
 * animator to Stand2HomeShow and plays the show audio. OnUpdate then waits for HomeShow to become
 * current and requests Move, and when MoveTree is reached it asks for the dialog. HomeShowEnd
 * switches the camera and finishes, as does maxTime running out. OnExit removes the listeners only
 * if they were added.
 */
using UnityEngine;
using melbeVo;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetJudgeHomeShow : FsmStateAction
    {
        public FsmOwnerDefault gameObject;
        public FsmEvent finishEvent;
        public FsmFloat maxTime;

        private float startTime;
        private Animator anim;
        private AnimatorStateInfo animatorStateInfo;
        private bool inWaitFinish;
        private bool startJudgeState;
        /// <summary>
        /// Records whether the Facade listeners were registered, so OnExit removes only what
        /// OnEnter added.
        /// </summary>
        private bool addEvent;

        public override void Reset()
        {
            base.Reset();
            gameObject = null;
            finishEvent = null;
            maxTime = null;
        }

        public override void OnEnter()
        {
            // Reset on every entry so that an early exit below leaves addEvent false.
            addEvent = false;
            startJudgeState = false;
            if (PetProxy.IsReadyToPlayHomeShow)
            {
                startTime = FsmTime.RealtimeSinceStartup;
            }
            else
            {
                ToFinish();
                return;
            }

            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            if(go == null)
            {
                ToFinish();
                return;
            }
            anim = go.GetComponent<Animator>();
            if (anim == null)
            {
                ToFinish();
                return;
            }

            addEvent = true;
            Facade.instance.AddEvent(Event_Enum.GetPet_PlayHomeShow.ToString(), EventPlayHomeShow);
            Facade.instance.AddEvent(Event_Enum.GetPet_HomeShowEnd.ToString(), EventHomeShowEnd);
            // Listeners are registered before FsmReady goes out, so a reply sent synchronously
            // from the Facade still reaches them.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetPet_FsmReady.ToString()));
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            // UpdateTime returns false once maxTime has passed, after it has already finished the
            // state.
            if (UpdateTime())
            {
                WaitHomeShowEnd();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            if (addEvent)
            {
                Facade.instance.RemoveEvent(Event_Enum.GetPet_HomeShowEnd.ToString(), EventHomeShowEnd);
                Facade.instance.RemoveEvent(Event_Enum.GetPet_PlayHomeShow.ToString(), EventPlayHomeShow);
            }
        }

        private void WaitHomeShowEnd()
        {
            // No checks run until PlayHomeShow arrives, and they stop again once MoveTree has been
            // seen.
            if (!startJudgeState)
            {
                return;
            }

            animatorStateInfo = anim.GetCurrentAnimatorStateInfo(PetEnum.ActionLayer);

            // Two phases: first wait for HomeShow to be the current state and request Move, then
            // wait for MoveTree and ask for the dialog.
            if (inWaitFinish)
            {
                if (animatorStateInfo.shortNameHash == Animator.StringToHash(PetEnum.ActState.MoveTree.ToString()))
                {
                    startJudgeState = false;
                    Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GetPet_ShowDialog.ToString()));
                }
            }
            else
            {
                if (animatorStateInfo.shortNameHash == Animator.StringToHash(PetEnum.ActState.HomeShow.ToString()))
                {
                    inWaitFinish = true;
                    anim.SetInteger(PetEnum.ActIDHash, PetEnum.ActID.Move.GetHashCode());
                }
            }
        }

        private bool UpdateTime()
        {
            // The timeout counts from entry, or from the latest PlayHomeShow. With maxTime 10 and
            // PlayHomeShow 4 s after entry, the action times out 14 s after entry.
            if (FsmTime.RealtimeSinceStartup - startTime >= maxTime.Value)
            {
                ToFinish();
                return false;
            }
            return true;
        }

        private void ToFinish()
        {
            if (finishEvent != null)
            {
                Fsm.Event(finishEvent);
            }
            Finish();
        }

        private bool EventHomeShowEnd(params object[] args)
        {
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Home_SwitchCamera.ToString(), FreeCamera.CameraType.PetPlaySelf));
            ToFinish();
            return true;
        }

        private bool EventPlayHomeShow(params object[] args)
        {
            // Restarting the timer gives the animation the full maxTime from the moment it is
            // triggered.
            startTime = FsmTime.RealtimeSinceStartup;
            anim.SetInteger(PetEnum.ActIDHash, PetEnum.ActID.Stand2HomeShow.GetHashCode());

            var petData = Fsm.GetFsmInt("PetData");
            if (petData != null)
            {
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_PlayAudio.ToString(), petData.Value, PetEnum.AudioID.HomeShow, 1f));
            }

            // inWaitFinish is cleared before checking is enabled, so the HomeShow phase always
            // runs first.
            inWaitFinish = false;

            startJudgeState = true;
            return true;
        }
    }
}
