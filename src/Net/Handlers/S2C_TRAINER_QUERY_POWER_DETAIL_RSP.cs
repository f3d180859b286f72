/*
 * Forwards the decoded power detail reply, three int values, as ClickTrainerPowerRsp once
 * CheckError reports no error.
 */
using melbeVo;
using proto;

public class S2C_TRAINER_QUERY_POWER_DETAIL_RSP : melbeVo.Net.S2C_Handler
{
    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);
        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        TRAINER_QUERY_POWER_DETAIL_RSP rsp = getData<TRAINER_QUERY_POWER_DETAIL_RSP>();
        facade.DispatchEvent(new GameEvent(Event_Enum.ClickTrainerPowerRsp.ToString(), rsp));
    }
}
