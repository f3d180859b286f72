/*
 * Passes the whole decoded trainer ranking reply to TrainerRank_QueueRsp; an error code stops the
 * handler before the payload is decoded.
 */
using melbeVo;
using proto;

public class S2C_TRAINER_QUERY_RANKING_RSP : melbeVo.Net.S2C_Handler
{
    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);
        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        TRAINER_QUERY_RANKING_RSP rsp = getData<TRAINER_QUERY_RANKING_RSP>();
        facade.DispatchEvent(new GameEvent(Event_Enum.TrainerRank_QueueRsp.ToString(), rsp));
    }
}
