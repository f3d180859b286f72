/*
 * Decodes ATLAS_QUERY_RSP and forwards the whole message as HouseCate_CateRsp. When
 * MsgPool.CheckError flags ErrCode, nothing is decoded or sent.
 */
using melbeVo;
using proto;

public class S2C_ATLAS_QUERY_RSP : melbeVo.Net.S2C_Handler
{
    public override void execute(int cmd, ushort ErrCode, byte[] payloads)
    {
        base.execute(cmd, ErrCode, payloads);
        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        ATLAS_QUERY_RSP rsp = getData<ATLAS_QUERY_RSP>();
        facade.DispatchEvent(new GameEvent(Event_Enum.HouseCate_CateRsp.ToString(), rsp));
    }
}
