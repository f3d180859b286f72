/*
 * Turns server result codes into client reactions and holds the message type map that
 * ConnectionProxy hands to the socket layer. CheckError returns false only for ERR_OK and true for
 * every other code. For each known error it either shows a localized message, offers a recharge
 * screen or stays silent, and unknown codes are logged. The three Goto helpers each open a
 * recharge screen of a fixed type.
 */
using System;
using melbeVo.Net;
using System.Collections.Generic;
using ProtoBuf;
using proto;

namespace melbeVo
{
    public class MsgPool
    {

        #region  PB
        

        /// <summary>
        /// Null until assigned elsewhere; doCreateConnection passes this same reference to
        /// UnitySocket.MSG_haldlerPool when it connects.
        /// </summary>
        public static Dictionary<ushort, Type> MSG_handlerPool = null;

        #endregion

        /// <summary>
        /// 错误提示信息，跳转等功能
        /// </summary>
        public static bool CheckError(ushort errorCode)
        {
            // Reset for every code, ERR_OK included, before the switch runs.
            UI_LuckyTurnTable.locked_Close = false;

            switch (errorCode)
            {
                case (ushort)RET_PLAYER.ERR_UNKOWN:     //65535
                    DebugTool.LogError("错误! errCode:" + errorCode + " " + ((RET_PLAYER)errorCode));
                    return true;


                // Confirming opens the recharge screen with its default type; there is no cancel
                // callback.
                case (ushort)RET_PLAYER.ERR_GOLD_LESS:  //57345
                    MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("125", string.Empty), () =>
                    {
                        UI_RechargeMediator.ShowRecharge();
                    }, null);
                    return true;


                case (ushort)RET_PLAYER.ERR_DIAMOND_LESS:  //57346
                    MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("351", string.Empty), () =>
                    {
                        UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Diamond);
                    }, null);
                    return true;


                // The Activity recharge screen opens at once, alongside the message, without
                // waiting for the player to press a button.
                case (ushort)RET_PLAYER.ERR_RECHARGE_LESS: //57347
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("910", string.Empty), null);

                    UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Activity);
                    return true;


                case (ushort)RET_PLAYER.ERR_ENERGY_LESS: //57348
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("911", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_COIN_LESS: //57349
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("912", string.Empty), null);
                    return true;


                // A medal shortage reuses text 351 and the Diamond recharge flow, the same as
                // ERR_DIAMOND_LESS.
                case (ushort)RET_PLAYER.ERR_MEDAL_LESS:  //57350
                    MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("351", string.Empty), () =>
                    {
                        UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Diamond);
                    }, null);
                    return true;

                // These codes count as errors but show nothing, leaving any reaction to the
                // caller.
                case (ushort)RET_PLAYER.ERR_MEDAL_LESS_ARENA:  //57351
                case (ushort)RET_PLAYER.ERR_CHALLENGE_MEDAL_LESS: //57361
                case (ushort)proto.RET_PLAYER.ERR_ARENA_CUP_LESS:      //57889 
                    return true;

                case (ushort)RET_PLAYER.ERR_HEART_LESS:
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("14", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_EQUIP_LEVEL_REQ: //57354
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("915", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_EQUIP_RESOLVE_LV2: //57355
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("916", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_EQUIP_RESOLVE_LV3: //57356
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1063", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_EQUIP_COUNT_LIMIT: //57357
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("918", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_MATERIAL_INVALID: //57358
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("919", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_PLAYER_LEVEL_REQ: //57601
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("920", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_VIP_LEVEL_REQ: //57602
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("921", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_EQUIP_ENCH_LV4: //57857
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("205", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_EQUIP_ENCH_SCORE3: //57859
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2012", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_EQUIP_NOT_FOUND:  //57905
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("2011", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_EQUIP_ENCH_SCORE2: //57858
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("226", string.Empty), null);
                    return true;


                case (ushort)RET_PLAYER.ERR_NPC_FAVOR_LEVEL_NOT_BIG:  //57359
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("923", string.Empty), null);
                    return true;

                // Shows a fixed Chinese string rather than a text looked up by id.
                case (ushort)RET_PLAYER.ERR_LEVEL_LESS: //60929
                    MessageBox.SendSimpleMsg("等级不足", null);
                    return true;

                // Counted as an error with no message shown.
                case (ushort)RET_PLAYER.ERR_EMBATTLE_POWER_LACK: //60930
                    return true;

                // The only branch that returns false; it logs text 924.
                case (ushort)RET_PLAYER.ERR_OK: //0
                    DebugTool.LogYellow(ConvertDataMgr.GetTextByID("924", string.Empty));
                    return false;

                default:
                    // Text 925 is used as a format string with the code as {0}; unknown codes
                    // still return true.
                    DebugTool.LogError(string.Format(ConvertDataMgr.GetTextByID("925", string.Empty), errorCode));
                    return true;
            }
        }





        /// <summary>
        /// 万能解锁页面的跳转回调
        /// 跳转金币充值界面
        /// </summary>
        static void GotoGoldBuyShop()
        {
            // Opens the recharge screen on its Gold tab.
            UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Gold);

        }

        /// <summary>
        /// 万能解锁页面的跳转回调
        /// 跳转钻石充值界面
        /// </summary>
        static void GotoDiamondBuyShop()
        {
            UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Diamond);

        }

        /// <summary>
        /// 万能解锁页面的跳转回调
        /// 跳转支付充值界面
        /// </summary>
        static void GotoOnLineShop()
        {
            // Opens the Diamond tab, the same as GotoDiamondBuyShop.
            UI_RechargeMediator.ShowRecharge(UI_RechargeProxy.RechargeType.Diamond);
        }
    }
}
