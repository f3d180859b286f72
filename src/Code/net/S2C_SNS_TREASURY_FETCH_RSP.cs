/*
 * Handles the treasury fetch response. On success it reports the fetched amount, refreshes the
 * treasury view with the returned treasury, and forwards the player diff for processing, in that
 * order. An error code is only logged and no event fires.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_TREASURY_FETCH_RSP : S2C_Handler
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
                SNS_TREASURY_FETCH_RSP sns_treasury_fetch_rsp = base.getData<SNS_TREASURY_FETCH_RSP>();
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIWork_FetchRsp.ToString(), new object[] { sns_treasury_fetch_rsp.amount }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.UIWork_WorkRefreshRsp.ToString(), new object[] { sns_treasury_fetch_rsp.treasury }));
                this.facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), new object[] { sns_treasury_fetch_rsp.diff_player }));
            }
        }
    }
}
