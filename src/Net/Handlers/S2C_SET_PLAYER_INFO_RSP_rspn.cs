/*
 * On a successful player-info reply, sends diff_player through Game_ProcessDiffPlayer and then
 * raises PlayerInfo_ModifyOK with no data; an error code stops both.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SET_PLAYER_INFO_RSP_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SET_PLAYER_INFO_RSP rsp = getData<SET_PLAYER_INFO_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.PlayerInfo_ModifyOK.ToString()));
        }
    }
}
