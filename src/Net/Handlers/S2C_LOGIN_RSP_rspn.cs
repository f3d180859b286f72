/*
 * On login success, marks the login state and fills the player record from the reply. It then
 * starts the heartbeat and announces the login with the player data.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_LOGIN_RSP_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            LOGIN_RSP rsp = getData<LOGIN_RSP>();
            LoginInfo.LoginState = true;
            PlayerAttr me = GameProxy.m_PlayerInfo;
            me.playervo = rsp.player;
            me.signInID = rsp.sign_in_id;
            me.SetRedDot(rsp.red_dot);
            me.SetSpFlag(rsp.new_sp);
            me.RefreshThemeList(rsp.theme_list);

            //开启心跳
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_StartHeartBeat.ToString()));
            // One heartbeat event is raised immediately. TimerMgr.HeartBeatStart then re-raises
            // the same event through this callback, with 10 as its interval argument.
            TimerMgr.HeartBeatStart(10, () => { facade.DispatchEvent(new GameEvent(Event_Enum.Game_StartHeartBeat.ToString())); });

            // This event is raised last, so its listeners see the player record already filled in.
            facade.DispatchEvent(new GameEvent(Enum_S2C.S2C_LOGIN.ToString(), rsp.player));
        }
    }
}
