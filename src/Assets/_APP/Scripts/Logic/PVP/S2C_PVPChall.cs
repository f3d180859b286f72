/*
 * Handlers for challenge-mode PVP replies: query, start, finish and reward fetch. Each runs the
 * base handler and returns on an error code. Otherwise it decodes into its static rsp field, which
 * keeps the last successful reply, and raises events for listeners.
 */
namespace melbeVo.Net
{
    class S2C_CHALLENGE_QUERY_RSP : S2C_Handler
    {
        public static proto.CHALLENGE_QUERY_RSP rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<proto.CHALLENGE_QUERY_RSP>();
            // The decoded query reply itself is the event payload.
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_GetQueryRsp.ToString(),rsp));
        }
    }

    class S2C_CHALLENGE_START_RSP : S2C_Handler
    {
        public static proto.CHALLENGE_START_RSP rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<proto.CHALLENGE_START_RSP>();
            SoltemexDebug.LogMsg(rsp);
            // Start raises its event with a null payload; the decoded reply is reachable only
            // through the static rsp.
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_ToStartRsp.ToString(),null));
        }
    }

    class S2C_CHALLENGE_FINISH_RSP : S2C_Handler
    {
        public static proto.CHALLENGE_FINISH_RSP rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<proto.CHALLENGE_FINISH_RSP>();
            SoltemexDebug.LogMsg(rsp);
            // The diff_player event is raised before the finish event that carries res_list.
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_ToFinishRsp.ToString(), rsp.res_list));
        }
    }

    class S2C_CHALLENGE_FETCH_REWARD_RSP : S2C_Handler
    {
        public static proto.CHALLENGE_FETCH_REWARD_RSP rsp = null;
        public override void execute(int cmd, ushort ErrCode, byte[] payloads)
        {
            base.execute(cmd, ErrCode, payloads);
            if (MsgPool.CheckError(ErrCode))
            {
                return;
            }
            rsp = getData<proto.CHALLENGE_FETCH_REWARD_RSP>();
            SoltemexDebug.LogMsg(rsp);
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
            // Rewards use the same order, with layer_to_fetch passed as an extra event argument
            // beside res_list.
            facade.DispatchEvent(new GameEvent(Event_Enum.ChallengePVP_ToGetRewardRsp.ToString(), rsp.res_list, rsp.layer_to_fetch));
        }
    }
}
