/*
 * Battle pause panel. It finds its two buttons under bg and routes both clicks to one handler.
 * That handler either dispatches PauseBattle with false to resume, or restores the time scale,
 * hides the panel and dispatches BackFromBattle with a return target chosen from the current
 * battle type.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 战斗暂停: 继续, 或离开战斗回到进入它的地方
    /// </summary>
    public class UI_LeaveBattle : ViewBasic
    {
        private GameObject m_continueBtn;
        private GameObject m_leaveBtn;

        protected override void GameAwake()
        {
            m_continueBtn = transform.FindChild("bg/continueBtn").gameObject;
            m_leaveBtn = transform.FindChild("bg/leaveBtn").gameObject;
            UIHelper.OnClick(handleClick, m_continueBtn, m_leaveBtn);
        }

        private void handleClick(GameObject go)
        {
            if (go == m_continueBtn)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.PauseBattle.ToString(), false));
            }
            else if (go == m_leaveBtn)
            {
                // Restored to 1 before leaving, so time runs at normal speed wherever the game
                // returns.
                Time.timeScale = 1;
                UIHelper.SetActive(false, gameObject);
                facade.DispatchEvent(new GameEvent(Event_Enum.BackFromBattle.ToString(), backState(), false));
            }
        }

        /// <summary>
        /// Checks in order: PVP challenge returns to ChallengePVP, combo to Trainer, double PVP or
        /// any PvpType other than None to Match, else Stage. A combo battle with PvpType set still
        /// returns Trainer because combo is checked first. A missing GameProxy counts as type None.
        /// </summary>
        private Enum_BackToState backState()
        {
            GameProxy _game = (GameProxy)facade.GetProxy(GameCommand.NAME);
            Enum_BattleType _type = _game == null ? Enum_BattleType.None : _game.curBattleType;
            if (_type == Enum_BattleType.PVPChallenge)
            {
                return Enum_BackToState.ChallengePVP;
            }
            if (_type == Enum_BattleType.Combo)
            {
                return Enum_BackToState.Trainer;
            }
            if (_type == Enum_BattleType.DoublePVP || GameProxy.PvpType != Enum_PvpType.None)
            {
                return Enum_BackToState.Match;
            }
            return Enum_BackToState.Stage;
        }
    }
}
