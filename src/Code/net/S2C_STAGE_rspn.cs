/*
 * Decodes the stage query response into the static rsp field and broadcasts it on Stage_Query_Rsp.
 * Errors leave rsp holding its last value.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_STAGE_rspn : S2C_Handler
    {
        /// <summary>
        /// Shared across all instances. It is null until the first successful reply, then
        /// overwritten by each later one.
        /// </summary>
        public static QUERY_STAGE_RSP rsp = null;

        public override void execute(int buffer, ushort ErrCode, byte[] payloads)
        {
            base.execute(buffer, ErrCode, payloads);
            if (!MsgPool.CheckError(ErrCode))
            {
                rsp = base.getData<QUERY_STAGE_RSP>();
                JerryDebug.LogMsg((S2C_STAGE_rspn.rsp as QUERY_STAGE_RSP));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Stage_Query_Rsp.ToString(), new object[] { S2C_STAGE_rspn.rsp }));
            }
        }
    }
}
