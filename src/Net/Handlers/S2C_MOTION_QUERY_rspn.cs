/*
 * Stores the decoded motion list reply in the static rsp. It then dispatches a MotionQueryData,
 * which copies the list reference out of that static field.
 */
using System.Collections.Generic;
using proto;

namespace melbeVo.Net
{
    public class S2C_MOTION_QUERY_rspn : S2C_Handler
    {
        public static QueryMotionListRsp rsp = null;

        public class MotionQueryData
        {
            public List<Motion> motionList;

            public MotionQueryData()
            {
                // This constructor reads the static rsp, so it must run only after execute has
                // assigned it. Before that, rsp is null.
                motionList = rsp.motion_list;
            }
        }

        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<QueryMotionListRsp>();
            facade.DispatchEvent(new GameEvent(Event_Enum.Motion_Query_Rsp.ToString(), new MotionQueryData()));
        }
    }
}
