/*
 * Applies a pet rename reply: diff_player goes out first as Game_ProcessDiffPlayer, then
 * YardCloth_RenameRsp carries the pet id and name as two arguments.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_RENAME_PET_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            RENAME_PET_RSP rsp = getData<RENAME_PET_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.YardCloth_RenameRsp.ToString(), rsp.id, rsp.name));
        }
    }
}
