/*
 * Forwards the decoded pet query reply, with its pet_ticket, pets and equipment, as one
 * PetInfo_QueryPetsRsp event, unless the error check fails.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_QUERY_PETS_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            QUERY_PETS_RSP rsp = getData<QUERY_PETS_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.PetInfo_QueryPetsRsp.ToString(), rsp));
        }
    }
}
