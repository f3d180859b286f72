/*
 * Dispatches PetTrain_ReachPetMission with true and a SpecialTrain value, where ReachPetMission
 * sends false with a TRAIN_ATTR. It then raises sendEvent if set and finishes on entry.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Custom")]
    public class ReachPetMissionSpecial : FsmStateAction
    {
        public PetEnum.SpecialTrain m_TrainType;
        public FsmEvent sendEvent;

        public override void Reset()
        {
            m_TrainType = PetEnum.SpecialTrain.None;
        }

        public override void OnEnter()
        {
            melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PetTrain_ReachPetMission.ToString(), true, m_TrainType));
            if (sendEvent != null)
            {
                Fsm.Event(sendEvent);
            }
            Finish();
        }
    }
}
