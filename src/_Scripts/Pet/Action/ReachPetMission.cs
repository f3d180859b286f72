/*
 * Reports a training mission by dispatching PetTrain_ReachPetMission with false and the chosen
 * TRAIN_ATTR. It then raises sendEvent if set and finishes on entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class ReachPetMission : FsmStateAction
    {
        public proto.TRAIN_ATTR m_TrainType;
        public FsmBool Open;
        public FsmEvent sendEvent;

        public override void Reset()
        {
            Open = null;
            m_TrainType = proto.TRAIN_ATTR.TRAIL_OTHER;
            sendEvent = null;
        }

        public override void OnEnter()
        {
            // An unset Open counts as open. Only an explicit false suppresses the report, and
            // sendEvent still fires in that case.
            if (Open.IsNone || (!Open.IsNone && Open.Value))
            {
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetTrain_ReachPetMission.ToString(), false, m_TrainType));
            }
            if (sendEvent != null)
            {
                Fsm.Event(sendEvent);
            }
            Finish();
        }
    }
}
