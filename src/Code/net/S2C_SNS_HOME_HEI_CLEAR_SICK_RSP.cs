/*
 * Handles the clear-sick response. On success it forwards the player diff for processing, marks
 * the home pet as no longer sick through the static HomeScene.IsPetSick, then raises Pet_LeaveSick
 * with no arguments. Errors only log and leave the flag unchanged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_HOME_HEI_CLEAR_SICK_RSP : S2C_Handler
    {
        public override void execute(int buffer, ushort ErrCode, byte[] payloads)
        {
            base.execute(buffer, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                DebugTool.LogOrange("error");
            }
            else
            {
                SNS_HOME_HEI_CLEAR_SICK_RSP sns_home_hei_clear_sick_rsp = base.getData<SNS_HOME_HEI_CLEAR_SICK_RSP>();
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), new object[] { sns_home_hei_clear_sick_rsp.diff_player }));
                // The flag is set before Pet_LeaveSick fires, so listeners that read it already
                // see false.
                melbeVo.HomeScene.IsPetSick = false;
                melbeVo.Facade.instance.DispatchEvent(new GameEvent(Event_Enum.Pet_LeaveSick.ToString(), null));
            }
        }
    }
}
