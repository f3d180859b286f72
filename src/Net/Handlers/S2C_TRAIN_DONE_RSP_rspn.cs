/*
 * Delivers training rewards: when UI_TrainPetProxy is registered, reward_list and diff_player go
 * to its SetAward and PetTrain_AwardRsp is raised; otherwise only diff_player is dispatched as
 * Game_ProcessDiffPlayer.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_TRAIN_DONE_RSP_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            TrainDoneRsp rsp = getData<TrainDoneRsp>();
            UI_TrainPetProxy proxy = facade.GetProxy(UI_TrainPetCommand.NAME) as UI_TrainPetProxy;
            // Without the proxy the rewards have no receiver, but the player state is still
            // updated here.
            if (proxy == null)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
                return;
            }
            //奖励界面播完后自己处理 diff_player
            proxy.SetAward(rsp.reward_list, rsp.diff_player);
            facade.DispatchEvent(new GameEvent(Event_Enum.PetTrain_AwardRsp.ToString()));
        }
    }
}
