/*
 * On a successful stage reward fetch, dispatches the player diff and then res_list as
 * PassStageReward_fetchRsp. An error code stops the handler before decoding.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_FETCH_STAGE_REWARD_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            FETCH_STAGE_REWARD_RSP rsp = getData<FETCH_STAGE_REWARD_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.PassStageReward_fetchRsp.ToString(), rsp.res_list));
        }
    }
}
