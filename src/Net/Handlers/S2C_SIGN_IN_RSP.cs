/*
 * Completes a sign-in: diff_player is dispatched first, then SignIn_SignInRSP with no arguments,
 * so the player-state event always precedes the sign-in event.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SIGN_IN_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SIGN_IN_RSP rsp = getData<SIGN_IN_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.SignIn_SignInRSP.ToString()));
        }
    }
}
