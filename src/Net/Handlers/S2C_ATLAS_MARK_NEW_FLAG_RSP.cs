/*
 * Handles the atlas mark reply. Unless MsgPool.CheckError flags ErrCode, it decodes
 * ATLAS_MARK_VIEWED_RSP and dispatches the whole message as HouseCate_MarkRsp.
 */
using melbeVo;
using proto;

public class S2C_ATLAS_MARK_NEW_FLAG_RSP : melbeVo.Net.S2C_Handler
{
    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);
        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        ATLAS_MARK_VIEWED_RSP rsp = getData<ATLAS_MARK_VIEWED_RSP>();
        facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_MarkRsp.ToString(), rsp));
    }
}
