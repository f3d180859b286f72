/*
 * Mail trigger item whose effect node mirrors the player's has_new_sp flag. The flag is applied in
 * InitData and again on each Home_SpFlagChange event; the handler is added in GameAwake and
 * removed in GameOnDestroy.
 */
namespace melbeVo
{
    public class TriggerItemStaticMail : TriggerItemStaticHome
    {
        #region Action
        protected override void GameAwake()
        {
            base.GameAwake();
            facade.AddEvent(Event_Enum.Home_SpFlagChange.ToString(), EventSpFlagChange);
        }

        protected override void GameOnDestroy()
        {
            base.GameOnDestroy();
            facade.RemoveEvent(Event_Enum.Home_SpFlagChange.ToString(), EventSpFlagChange);
        }

        public override void InitData(IData data)
        {
            base.InitData(data);
            SetFxState(GameProxy.m_PlayerInfo.has_new_sp);
        }
        #endregion

        bool EventSpFlagChange(params object[] args)
        {
            // Below the trigger's openLev the effect state is left unchanged; the handler returns
            // true either way.
            if (GameProxy.m_PlayerInfo.playervo.lev < _data.vo.openLev)
                return true;

            SetFxState(GameProxy.m_PlayerInfo.has_new_sp);
            return true;
        }
    }
}
