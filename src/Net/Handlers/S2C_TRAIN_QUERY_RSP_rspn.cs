/*
 * Feeds the train query reply's attr_list into UI_TrainPetProxy.SetActions and then raises
 * PetTrain_TaskRsp; if that proxy is not registered, the reply is decoded and then dropped.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_TRAIN_QUERY_RSP_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            TrainQueryRsp rsp = getData<TrainQueryRsp>();
            UI_TrainPetProxy proxy = facade.GetProxy(UI_TrainPetCommand.NAME) as UI_TrainPetProxy;
            if (proxy == null)
            {
                return;
            }
            proxy.SetActions(rsp.attr_list);
            facade.DispatchEvent(new GameEvent(Event_Enum.PetTrain_TaskRsp.ToString()));
        }
    }
}
