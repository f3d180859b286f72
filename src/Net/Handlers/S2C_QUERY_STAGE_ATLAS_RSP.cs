/*
 * Passes the whole decoded stage atlas reply, stage_id and awarded_chapters, to listeners of
 * StageAtlas_GetAtlasQueryRsp once the error code check passes.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_QUERY_STAGE_ATLAS_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            QUERY_STAGE_ATLAS_RSP rsp = getData<QUERY_STAGE_ATLAS_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.StageAtlas_GetAtlasQueryRsp.ToString(), rsp));
        }
    }
}
