/*
 * After a level-up, sends the FSM on to the behaviour that matches its AIState int variable. The
 * value is cast to PetEnum.AIState and the event paired with it is raised. Any value without its
 * own case routes to toIdle. A null event means no transition, but the action still finishes on
 * entry in every case.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class PetLevUpEndJudge : FsmStateAction
    {
        public FsmEvent toIdle;
        public FsmEvent toFoodOrWater;
        public FsmEvent toMood;
        public FsmEvent toClean;
        public FsmEvent toTrainPet;
        public FsmEvent toSceneTriggerMake;

        public override void Reset()
        {
            toIdle = null;
            toFoodOrWater = null;
            toMood = null;
            toClean = null;
            toTrainPet = null;
            toSceneTriggerMake = null;
        }

        public override void OnEnter()
        {
            // Precondition: the FSM defines an int variable named AIState. Its raw value is read
            // directly as an AIState.
            var aiState = (PetEnum.AIState)Fsm.Variables.GetFsmInt("AIState").Value;

            switch (aiState)
            {
              case PetEnum.AIState.FoodOrWater:
                if (toFoodOrWater != null)
                {
                    Fsm.Event(toFoodOrWater);
                }
                break;
              case PetEnum.AIState.Mood:
                if (toMood != null)
                {
                    Fsm.Event(toMood);
                }
                break;
              case PetEnum.AIState.Clean:
                if (toClean != null)
                {
                    Fsm.Event(toClean);
                }
                break;
              // The Interacte state routes to the toTrainPet event.
              case PetEnum.AIState.Interacte:
                if (toTrainPet != null)
                {
                    Fsm.Event(toTrainPet);
                }
                break;
              case PetEnum.AIState.SceneTriggerMake:
                if (toSceneTriggerMake != null)
                {
                    Fsm.Event(toSceneTriggerMake);
                }
                break;
              // Any AIState without a case above, including an int outside the enum, ends up here.
              default:
                if (toIdle != null)
                {
                    Fsm.Event(toIdle);
                }
                break;
            }

            Finish();
        }
    }
}
