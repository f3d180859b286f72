/*
 * Handles the reply to placing a talent: after the error check it dispatches diff_player first,
 * then sends talent_list and pet together as Talent_UseOneTalentItemRsp.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_PLACE_TALENT_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            // Must run before getData, because getData decodes the payload this call stores.
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            PLACE_TALENT_RSP rsp = getData<PLACE_TALENT_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Talent_UseOneTalentItemRsp.ToString(), rsp.talent_list, rsp.pet));
        }
    }
}
