/*
 * Sets the pet sickness state from the server's query, then signals that home data is ready.
 * Home_HomeDataReady fires on both paths, so waiting listeners proceed even on error, with the pet
 * treated as not sick.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_HOME_HEI_QUERY_SICK_RSP : S2C_Handler
    {
        public override void execute(int buffer, ushort ErrCode, byte[] payloads)
        {
            base.execute(buffer, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                // SickTime is left as it was on this error path; only the flag is cleared.
                melbeVo.HomeScene.IsPetSick = false;
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Home_HomeDataReady.ToString(), null));
                DebugTool.LogOrange("error");
            }
            else
            {
                SNS_HOME_HEI_QUERY_SICK_RSP sns_home_hei_query_sick_rsp = base.getData<SNS_HOME_HEI_QUERY_SICK_RSP>();
                melbeVo.HomeScene.SickTime = sns_home_hei_query_sick_rsp.cd_time;
                // A cd_time of 0 means not sick. Any nonzero value, for example 120, sets
                // IsPetSick to true and is kept in SickTime.
                melbeVo.HomeScene.IsPetSick = sns_home_hei_query_sick_rsp.cd_time != 0L;
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Home_HomeDataReady.ToString(), null));
            }
        }
    }
}
