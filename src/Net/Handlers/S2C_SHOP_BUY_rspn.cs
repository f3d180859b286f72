/*
 * Applies a shop purchase reply in a fixed order: theme_list goes straight into
 * GameProxy.m_PlayerInfo, then diff_player and the whole reply are dispatched.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_SHOP_BUY_rspn : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            SHOP_BUY_RSP rsp = getData<SHOP_BUY_RSP>();
            GameProxy.m_PlayerInfo.RefreshThemeList(rsp.theme_list);
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Shop_Buy_rsp.ToString(), rsp));
            // Pet_Buy_rsp is raised only when at least one pet came back; pet_list can be counted
            // without a null check because SHOP_BUY_RSP initializes it.
            if (rsp.pet_list.Count > 0)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Pet_Buy_rsp.ToString(), rsp.pet_ticket, rsp.pet_list));
            }
        }
    }
}
