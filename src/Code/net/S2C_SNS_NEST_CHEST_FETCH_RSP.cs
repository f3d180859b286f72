/*
 * Handles the chest fetch response. It sends the output to the evaluate star UI. Then, if room
 * registration data is present, it copies the new evaluate count and grade into it, refreshes the
 * room evaluation, and removes any 3D chest. Errors are only logged.
 */
using proto;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace melbeVo.Net
{
    public class S2C_SNS_NEST_CHEST_FETCH_RSP : S2C_Handler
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
                SNS_NEST_CHEST_FETCH_RSP sns_nest_chest_fetch_rsp = base.getData<SNS_NEST_CHEST_FETCH_RSP>();
                this.facade.DispatchEvent(new GameEvent(Event_Enum.EvaluateStar_ChestFetchRsp.ToString(), new object[] { sns_nest_chest_fetch_rsp.output }));
                // With no registerData only the output event fires, and the count, grade and chest
                // stay untouched.
                if (RoomProxy.registerData != null)
                {
                    RoomProxy.registerData.evaluate_count = sns_nest_chest_fetch_rsp.evaluate_count;
                    RoomProxy.registerData.evaluate_grade = sns_nest_chest_fetch_rsp.evaluate_grade;
                    this.facade.DispatchEvent(new GameEvent(Event_Enum.UIRoom_RefreshEvaluate.ToString(), null));
                    // A chest_furn of 0 means no chest. A nonzero id is sent for deletion, then
                    // reset to 0 so a later fetch does not delete it again.
                    if (RoomProxy.registerData.chest_furn != 0L)
                    {
                        this.facade.DispatchEvent(new GameEvent(Event_Enum.Room_Delete3DChest.ToString(), new object[] { RoomProxy.registerData.chest_furn }));
                        RoomProxy.registerData.chest_furn = 0L;
                    }
                }
            }
        }
    }
}
