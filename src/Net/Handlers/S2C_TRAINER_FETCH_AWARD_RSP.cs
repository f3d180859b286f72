/*
 * Sends the decoded trainer award reply whole as TrainerRank_BoxRewardRsp; no separate
 * Game_ProcessDiffPlayer is raised for its diff_player.
 */
using melbeVo;
using proto;

public class S2C_TRAINER_FETCH_AWARD_RSP : melbeVo.Net.S2C_Handler
{
    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);
        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        TRAINER_FETCH_AWARD_RSP rsp = getData<TRAINER_FETCH_AWARD_RSP>();
        facade.DispatchEvent(new GameEvent(Event_Enum.TrainerRank_BoxRewardRsp.ToString(), rsp));
    }
}
