/*
 * Applies a title unlock in three events: diff_player, then Title_UpdateTitle with the pet's title
 * and the pet, then a Title_QueryRsp shaped like the one S2C_TITLE_QUERY_rspn raises, with
 * pet.title in the id slot.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_TITLE_UNLOCK_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            TITLE_UNLOCK_RSP rsp = getData<TITLE_UNLOCK_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Title_UpdateTitle.ToString(), rsp.pet.title, rsp.pet));
            facade.DispatchEvent(new GameEvent(Event_Enum.Title_QueryRsp.ToString(), rsp.pet.title, rsp.res_list));
        }
    }
}
