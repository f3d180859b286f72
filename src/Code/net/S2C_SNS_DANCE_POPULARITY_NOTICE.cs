/*
 * Handles the server's dance popularity notice. On success it decodes a
 * SNS_DANCE_POPULARITY_NOTICE from the payload, logs it, and broadcasts its popularity, cap and
 * resource list through the facade. On an error code it only logs.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_DANCE_POPULARITY_NOTICE : S2C_Handler
    {
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                DebugTool.LogOrange("error");
            }
            else
            {
                SNS_DANCE_POPULARITY_NOTICE sns_dance_popularity_notice = base.getData<SNS_DANCE_POPULARITY_NOTICE>();
                JerryDebug.LogMsg(sns_dance_popularity_notice);
                // Listeners receive the arguments by position: index 0 is popularity, 1 is
                // popularity_max and 2 is res_list.
                facade.DispatchEvent(new GameEvent(Event_Enum.TrainDance_PopularityNoticeRSP.ToString(), new object[] { sns_dance_popularity_notice.popularity, sns_dance_popularity_notice.popularity_max, sns_dance_popularity_notice.res_list }));
            }
        }
    }
}
