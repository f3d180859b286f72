/*
 * On a successful gold purchase, dispatches three events in order: the player diff, the bought
 * list, and then the gold amount together with the id as two arguments.
 */
using proto;

namespace melbeVo.Net
{
    public class S2C_BUY_GOLD_RSP : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            BUY_GOLD_RSP rsp = getData<BUY_GOLD_RSP>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Recharge_BuyGoldQueryRsp.ToString(), rsp.bought_list));
            facade.DispatchEvent(new GameEvent(Event_Enum.Recharge_BuyGoldRsp.ToString(), rsp.gold, rsp.id));
        }
    }
}
