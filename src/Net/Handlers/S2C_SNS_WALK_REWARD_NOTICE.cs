/*
 * Applies a walk reward notice locally before announcing it: entries with id 1 raise playervo.gold
 * and refresh the currency bar at once, then UIWalkPet_WalkRewardNotice carries the whole notice.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SNS_WALK_REWARD_NOTICE : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SNS_WALK_REWARD_NOTICE notice = getData<SNS_WALK_REWARD_NOTICE>();
            //奖励的金币加给玩家并刷新货币栏 (同组队舞蹈的奖励)
            foreach (Res res in notice.res_list)
            {
                // Only id 1 is applied here; with two such entries of 50 and 30, gold grows by 80
                // and the bar is refreshed twice.
                if (res.id == 1)
                {
                    GameProxy.m_PlayerInfo.playervo.gold += res.amount;
                    UI_Module.UI_Currency.SetScrollerNumberic(GameProxy.m_PlayerInfo.playervo.gold, UI_Module.Enum_CurrencyItemType.GOLD);
                }
            }
            facade.DispatchEvent(new GameEvent(Event_Enum.UIWalkPet_WalkRewardNotice.ToString(), notice));
        }
    }
}
