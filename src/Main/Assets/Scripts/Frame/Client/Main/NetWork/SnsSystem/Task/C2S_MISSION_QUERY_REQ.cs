//请求特定类别下的任务（可以请求全部，但不推荐）
using System;
using proto;
using melbeVo;

namespace melbeVo
{
    /// <summary>
    /// Requests the task list for one category and records that category in GameProxy.curTaskType
    /// before sending.
    /// </summary>
    public class C2S_MISSION_QUERY_REQ : BaseRqst
    {
        #region data

        public class TaskQueryData : IData
        {
            public Enum_taskType taskType;
            /// <summary>
            /// majorSeries is sent as the request's major_series field.
            /// </summary>
            public UInt32 majorSeries;//主线任务ID
        }

        #endregion

        public C2S_MISSION_QUERY_REQ()
        {

        }

        public override void execute(IData data)
        {
            // There is no null check here: data must be a TaskQueryData, because it is
            // dereferenced on the next line.
            TaskQueryData Data = data as TaskQueryData;
            // The category is written to static shared state before the send, and
            // C2S_MISSION_FETCH_REWARDS_REQ writes the same field, so it holds whichever of the
            // two ran last.
            GameProxy.curTaskType = Data.taskType;
            MISSION_QUERY_REQ rqst = new MISSION_QUERY_REQ();
            rqst.major_series = Data.majorSeries;
            // Only Enum_taskType.Daily maps to MISSION_TYPE.DAILY; for example, any non-daily task
            // type is sent as MISSION_TYPE.SPECIAL.
            rqst.type = Data.taskType == Enum_taskType.Daily ? MISSION_TYPE.DAILY : MISSION_TYPE.SPECIAL;
            connection.Send(proto.CMD_PLAYER.SEND_MISSION_QUERY_REQ, rqst);
        }

    }
    //主线任务活跃
    public class C2S_MISSION_FETCH_ACTIVENESS_REQ : BaseRqst
    {
        #region data

        /// <summary>
        /// Payload naming the activeness entry to claim by id; the id defaults to 0.
        /// </summary>
        public class ActiveData : IData
        {
            public UInt32 id = 0;
        }
        #endregion
        public C2S_MISSION_FETCH_ACTIVENESS_REQ()
        {

        }

        public override void execute(IData data)
        {

            // data must be an ActiveData, because it is used without a null check.
            ActiveData Data = data as ActiveData;
            MISSION_FETCH_ACTIVENESS_REQ rqst = new MISSION_FETCH_ACTIVENESS_REQ();
            rqst.id = Data.id;
            // The command constant has no _REQ suffix, unlike most senders here, so search for
            // SEND_MISSION_FETCH_ACTIVENESS to find the handler.
            connection.Send(proto.CMD_PLAYER.SEND_MISSION_FETCH_ACTIVENESS, rqst);

        }

    }
    //请求领取任务奖励
    public class C2S_MISSION_FETCH_REWARDS_REQ : BaseRqst
    {
        #region data

        /// <summary>
        /// taskType stays on the client: it updates GameProxy.curTaskType but is not copied into
        /// the request, which carries only the id.
        /// </summary>
        public class TaskReqData : IData
        {
            public UInt32 id = 0;
            public Enum_taskType taskType;
        }

        #endregion

        public C2S_MISSION_FETCH_REWARDS_REQ()
        {

        }

        public override void execute(IData data)
        {
            TaskReqData Data = data as TaskReqData;
            // Precondition: data must be a TaskReqData, because Data.taskType is read with no null
            // check.
            GameProxy.curTaskType = Data.taskType;
            MISSION_FETCH_REWARDS_REQ rqst = new MISSION_FETCH_REWARDS_REQ();
            rqst.id = Data.id;
            connection.Send(proto.CMD_PLAYER.SEND_MISSION_FETCH_REWARDS, rqst);

        }



    }
    //委托任务查询任务
    public class C2S_ORDER_MISSION_QUERY_REQ : BaseRqst
    {
        public C2S_ORDER_MISSION_QUERY_REQ()
        {

        }

        /// <summary>
        /// Takes no payload and sends an empty order-mission query.
        /// </summary>
        public override void execute()
        {
            ORDER_MISSION_QUERY_REQ rqst = new ORDER_MISSION_QUERY_REQ();
            connection.Send(proto.CMD_PLAYER.SEND_ORDER_MISSION_QUERY_REQ, rqst);
        }
    }
    //委托任务提交物品
    public class C2S_ORDER_MISSION_COMMIT_REQ : BaseRqst
    {
        #region data
        /// <summary>
        /// Shared payload: the give-up and clear-cooldown requests below cast to this same nested
        /// type, so changing it affects all three classes.
        /// </summary>
        public class OrderMissionReqData : IData
        {
            public Int32 idx = 0;
        }
        #endregion
        public C2S_ORDER_MISSION_COMMIT_REQ()
        {

        }

        public override void execute(IData data)
        {
            // A null or mismatched argument returns without sending.
            OrderMissionReqData Data = data as OrderMissionReqData;
            if (Data == null)
            {
                return;
            }

            ORDER_MISSION_COMMIT_REQ rqst = new ORDER_MISSION_COMMIT_REQ();
            rqst.idx = Data.idx;
            connection.Send(proto.CMD_PLAYER.SEND_ORDER_MISSION_COMMIT_REQ, rqst);

        }
    }
    //委托任务放弃任务
    public class C2S_ORDER_MISSION_GIVE_UP_REQ : BaseRqst
    {
        public C2S_ORDER_MISSION_GIVE_UP_REQ()
        {

        }

        public override void execute(IData data)
        {
            // This reuses the commit payload type, so any other IData, even one with an idx field,
            // is silently ignored.
            C2S_ORDER_MISSION_COMMIT_REQ.OrderMissionReqData Data = data as C2S_ORDER_MISSION_COMMIT_REQ.OrderMissionReqData;
            if (Data == null)
            {
                return;
            }
            ORDER_MISSION_GIVE_UP_REQ rqst = new ORDER_MISSION_GIVE_UP_REQ();
            rqst.idx = Data.idx;
            connection.Send(proto.CMD_PLAYER.SEND_ORDER_MISSION_GIVE_UP_REQ, rqst);

        }
    }
    //委托任务清除冷却时间
    public class C2S_ORDER_MISSION_CLEAR_CD_REQ : BaseRqst
    {
        public C2S_ORDER_MISSION_CLEAR_CD_REQ()
        {

        }

        public override void execute(IData data)
        {
            // Uses the same payload as commit and give-up; only idx is sent.
            C2S_ORDER_MISSION_COMMIT_REQ.OrderMissionReqData Data = data as C2S_ORDER_MISSION_COMMIT_REQ.OrderMissionReqData;
            if (Data == null)
            {
                return;
            }
            ORDER_MISSION_CLEAR_CD_REQ rqst = new ORDER_MISSION_CLEAR_CD_REQ();
            rqst.idx = Data.idx;
            connection.Send(proto.CMD_PLAYER.SEND_ORDER_MISSION_CLEAR_CD_REQ, rqst);

        }
    }
    //委托任务标记任务已查看
    public class C2S_ORDER_MISSION_MARK_VIEWED_REQ : BaseRqst
    {
        #region data
        /// <summary>
        /// The index travels with an optional player_headurl and player_name, and either one may be
        /// left null.
        /// </summary>
        public class OrderMissionMarkViewedReqData : IData
        {
            public Int32 idx = 0;
            public string player_headurl;
            public string player_name;
        }
        #endregion
        public C2S_ORDER_MISSION_MARK_VIEWED_REQ()
        {

        }

        public override void execute(IData data)
        {
            OrderMissionMarkViewedReqData Data = data as OrderMissionMarkViewedReqData;
            if (Data == null)
            {
                return;
            }

            ORDER_MISSION_MARK_VIEWED_REQ rqst = new ORDER_MISSION_MARK_VIEWED_REQ();
            rqst.idx = Data.idx;
            // Null or empty strings are skipped, so those request fields keep the values the new
            // request object starts with.
            if (!string.IsNullOrEmpty(Data.player_headurl))
            {
                rqst.player_headurl = Data.player_headurl;
            }
            if (!string.IsNullOrEmpty(Data.player_name))
            {
                rqst.player_name = Data.player_name;
            }
            connection.Send(proto.CMD_PLAYER.SEND_ORDER_MISSION_MARK_VIEWED_REQ, rqst);
        }
    }

    //委托任务查询委托任务中物品
    public class C2S_ORDER_MISSION_QUERY_ITEM_REQ : BaseRqst
    {
        public C2S_ORDER_MISSION_QUERY_ITEM_REQ()
        {

        }

        /// <summary>
        /// Sends an empty query for the items held in order missions.
        /// </summary>
        public override void execute()
        {
            ORDER_MISSION_QUERY_ITEM_REQ rqst = new ORDER_MISSION_QUERY_ITEM_REQ();
            connection.Send(proto.CMD_PLAYER.SEND_ORDER_MISSION_QUERY_ITEM_REQ, rqst);
        }
    }
}
