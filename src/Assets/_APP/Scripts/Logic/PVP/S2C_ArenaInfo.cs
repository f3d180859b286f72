/*
 * Handles arena PVP replies and notices from the server. Each handler calls base.execute and
 * checks the error code. On success it decodes its response into a static rsp field, then raises
 * GameEvents for listeners. Because these fields are static and only assigned on success, the last
 * good response stays readable from elsewhere and survives later failed replies. Some handlers
 * reshape data first: the info handler wraps it in ArenaInfoRspData, and the battle-sync handler
 * routes by phase. Two handlers only store their response.
 */
namespace melbeVo.Net
{
    /// <summary>
    /// 查询PVP基础信息
    /// </summary>
    public class S2C_ARENA_INFO_rspn : S2C_Handler
    {
        /// <summary>
        /// ArenaInfoRspData's constructor reads this field, so it must hold a decoded response
        /// before that constructor runs, or construction throws on null.
        /// </summary>
        public static proto.ARENA_QUERY_INFO_RSP rsp = null;
        /// <summary>
        /// Flattened copy of the arena info reply, passed to UI listeners. It takes no arguments
        /// and copies everything from the static rsp at construction, so it reflects the response
        /// stored most recently.
        /// </summary>
        public class ArenaInfoRspData : IData
        {
            public int count;
            public int maxCount;
            public float recoverTime;
            public int cupNum;
            public int totalCupNum;
            public int grade;
            public int score;
            public float boxRecoverTime;
            public int rank;
            public int winNum;
            public int failNum;
            public float winRate;
            public int total_win_num;
            public float total_win_rate;
            public int rankTime;
            public ArenaInfoRspData()
            {
                // Several names differ from the proto fields: recoverTime is count_recover_time,
                // cupNum is cup, totalCupNum is max_cup, boxRecoverTime is chest_recover_time,
                // rank is my_rank, and winNum/failNum are win_count/lose_count.
                count = rsp.count;
                recoverTime = rsp.count_recover_time;
                cupNum = rsp.cup;
                totalCupNum = rsp.max_cup;
                grade = rsp.grade;
                score = rsp.score;
                boxRecoverTime = rsp.chest_recover_time;
                maxCount = rsp.max_count;
                rank = rsp.my_rank;
                winNum = rsp.win_count;
                failNum = rsp.lose_count;
                // Dividing by the float 100f keeps the fraction, so a win_rate of 75 becomes 0.75;
                // total_win_rate is scaled the same way.
                winRate = rsp.win_rate / 100f;
                total_win_num = rsp.total_win_count;
                total_win_rate = rsp.total_win_rate / 100f;
                // rankTime is not read from the reply; it is always set to 27.
                rankTime = 27;
            }
        }

        public S2C_ARENA_INFO_rspn()
        {
        }

        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);

            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            // The static rsp is assigned before ArenaInfoRspData is constructed below, since that
            // constructor reads this field.
            rsp = getData<proto.ARENA_QUERY_INFO_RSP>();
           SoltemexDebug.LogMsg(rsp);

            ArenaInfoRspData data = new ArenaInfoRspData();
            // 获得是否第一次进入Pvp
            GameProxy.IsNeedGuidePVP = rsp.first_time;
            // The guide flag is set before the event is raised, so listeners already see the
            // updated GameProxy.IsNeedGuidePVP.
            facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Query_Info_rsp.ToString(), data));
        }
    }

    /// <summary>
    /// 领取评价奖励（金杯宝箱）
    /// </summary>
    class S2C_ARENA_FETCH_CUP_CHEST_rspn : S2C_Handler
    {
        #region 回包
        public static proto.ARENA_FETCH_CUP_CHEST_RSP rsp = null;
        #endregion

        public S2C_ARENA_FETCH_CUP_CHEST_rspn()
        {

        }

        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);

            // The error code is logged before it is checked, so failed fetches also appear in the
            // log.
            DebugTool.LogGreen("获得金杯宝箱内容回包:error:" + ErrCode);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }

            rsp = getData<proto.ARENA_FETCH_CUP_CHEST_RSP>();
            SoltemexDebug.LogMsg(rsp);

            // Two events go out: the chest's res_list first, then diff_player for the player-state
            // update.
            facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Fetch_Cup_Chest_rsp.ToString(), rsp.res_list));
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(),rsp.diff_player));
        }
    }
    //由战斗服通知匹配结果
    class S2C_ARENA_MATCH_rspn : S2C_Handler
    {
        public static proto.ARENA_ENTER_MATCHING_RSP rsp = null;
        public S2C_ARENA_MATCH_rspn()
        {

        }

        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
           // The match-start event fires whether or not the reply failed, carrying the error flag
           // as its payload.
           bool isError = MsgPool.CheckError(ErrCode);
            facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Match_Start_rsp.ToString(),isError));
            // Decoding happens after the event, so listeners that read S2C_ARENA_MATCH_rspn.rsp
            // during dispatch still see the previous response.
            if(!isError)
            {
                rsp = getData<proto.ARENA_ENTER_MATCHING_RSP>();
                SoltemexDebug.LogMsg(rsp);
            }
        }
    }

    //离开匹配通知
    class S2C_ARENA_LEAVE_MATCH_rspn : S2C_Handler
    {
        public static proto.ARENA_LEAVE_MATCHING_RSP rsp = null;
        public S2C_ARENA_LEAVE_MATCH_rspn()
        {

        }

        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);

            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }

            rsp = getData<proto.ARENA_LEAVE_MATCHING_RSP>();
            SoltemexDebug.LogMsg(rsp);

            // The leave event has a null payload; listeners can read the static rsp, which is set
            // before dispatch.
            facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Leave_Match_rsp.ToString(),null));
        }

    }

    class S2C_ARENA_ROBOT_STAGE_START_RSP : S2C_Handler
    {
        public static proto.ARENA_ROBOT_STAGE_START_RSP rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            // The same Arena_GuideStart_rsp event is raised on both paths. On error it carries
            // only the true flag; on success it carries false plus the decoded motion_list.
            bool bError = MsgPool.CheckError(ErrCode);
            if (bError)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.Arena_GuideStart_rsp.ToString(), bError));
                return;
            }

            rsp = getData<proto.ARENA_ROBOT_STAGE_START_RSP>();
            SoltemexDebug.LogMsg(rsp);

            facade.DispatchEvent(new GameEvent(Event_Enum.Arena_GuideStart_rsp.ToString(), bError, rsp.motion_list));
        }
    }

    /// <summary>
    /// 匹配阶段超时，失败，通知客户端
    /// </summary>
    class S2C_ARENA_MATCHING_FAIL_NOTICE : S2C_Handler
    {
        public static proto.ARENA_MATCHING_FAIL_NOTICE rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);

            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }

            // The notice's with_robot value is passed on as the Arena_Robot_Start_rsp payload.
            rsp = getData<proto.ARENA_MATCHING_FAIL_NOTICE>();
            SoltemexDebug.LogMsg(rsp);
            // ui里通知UI  改成机器人匹配了
            facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Robot_Start_rsp.ToString(), rsp.with_robot));

        }
    }

    class S2C_ARENA_ROBOT_STAGE_PASS_RSP : S2C_Handler
    {
        public static proto.ARENA_ROBOT_STAGE_PASS_RSP rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);

            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp= getData<proto.ARENA_ROBOT_STAGE_PASS_RSP>();
           SoltemexDebug.LogMsg(rsp);

            // Here diff_player is dispatched before the finish event, the reverse of the cup-chest
            // handler's order. The finish event carries res_list, grade and score.
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Robot_Finish_rsp.ToString(), rsp.res_list, rsp.grade, rsp.score));
        }
    }
    /// <summary>
    /// 战斗服通知的消息
    /// </summary>
    class S2C_ARENA_BATTLE_SYNC_NOTICE_rspn:S2C_Handler
    {
        public static proto.ARENA_BATTLE_SYNC_NOTICE rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp= getData<proto.ARENA_BATTLE_SYNC_NOTICE>();
            // Each phase raises its own event with the matching sub-message, except that START
            // passes only start.oppo. A phase matching none of the four raises no event.
            if (rsp.phase == proto.ARENA_BATTLE_SYNC_NOTICE.PHASE.START)
            {
                DebugTool.LogWarning("通知战斗开始");
                facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Start_rsp.ToString(), rsp.start.oppo));
            }
            else if(rsp.phase==proto.ARENA_BATTLE_SYNC_NOTICE.PHASE.PREPARE)
            {
                DebugTool.LogWarning("通知开始放卡");
                facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Prepare_rsp.ToString(), rsp.prepare));
            }
            else if(rsp.phase==proto.ARENA_BATTLE_SYNC_NOTICE.PHASE.PERFORM)
            {
                DebugTool.LogWarning("通知开始播放动作");
                facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Perform_rsp.ToString(), rsp.perform));
            }
            else if(rsp.phase==proto.ARENA_BATTLE_SYNC_NOTICE.PHASE.FINISH)
            {
                DebugTool.LogWarning("通知开始结算");
                facade.DispatchEvent(new GameEvent(Event_Enum.Arena_Finish_rsp.ToString(), rsp.finish));
            }
            // Logging runs after dispatch and for every phase, including phases that raised no
            // event.
            SoltemexDebug.LogMsg(rsp);
        }
    }
    /// <summary>
    /// Stores the score reply in the static rsp and logs it. No event is raised, so other code must
    /// read rsp directly.
    /// </summary>
    class S2C_ARENA_SET_SCORE_rspn : S2C_Handler
    {
        public static proto.ARENA_BATTLE_SET_SCORE_RSP rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<proto.ARENA_BATTLE_SET_SCORE_RSP>();
            SoltemexDebug.LogMsg(rsp);
        }
    }

    /// <summary>
    /// Stores the motion reply in the static rsp without logging it or raising an event.
    /// </summary>
    class S2C_ARENA_SET_MOTION_rspn:S2C_Handler
    {
        public static proto.ARENA_BATTLE_SET_MOTION_RSP rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if(MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<proto.ARENA_BATTLE_SET_MOTION_RSP>();
        }
    }
}
