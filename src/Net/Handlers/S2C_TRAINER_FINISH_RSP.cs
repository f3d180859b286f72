/*
 * Ends a trainer run: diff_player is dispatched as Game_ProcessDiffPlayer, then Trainer_FinishRsp
 * is raised with a null argument, since the reply holds nothing else.
 */
using melbeVo;
using proto;

public class S2C_TRAINER_FINISH_RSP : melbeVo.Net.S2C_Handler
{
    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);
        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        TRAINER_FINISH_RSP rsp = getData<TRAINER_FINISH_RSP>();
        facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
        facade.DispatchEvent(new GameEvent(Event_Enum.Trainer_FinishRsp.ToString(), null));
    }
}
