/*
 * Splits a training-feed use reply into three events in order: diff_player, then
 * Potion_UpdateTrainPetData with the pet, then Potion_UsePotionRsp with the item.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_USE_TRAIN_FEED_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            USE_TRAIN_FEED_RSP rsp = getData<USE_TRAIN_FEED_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Potion_UpdateTrainPetData.ToString(), rsp.pet));
            facade.DispatchEvent(new GameEvent(Event_Enum.Potion_UsePotionRsp.ToString(), rsp.item));
        }
    }
}
