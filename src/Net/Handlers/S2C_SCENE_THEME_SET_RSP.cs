/*
 * Handles the theme-set reply by dispatching diff_player and then HomeTheme_UseThemeRsp with no
 * arguments, so any changed data reaches listeners only through the first event.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SCENE_THEME_SET_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SCENE_THEME_SET_RSP rsp = getData<SCENE_THEME_SET_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.HomeTheme_UseThemeRsp.ToString()));
        }
    }
}
