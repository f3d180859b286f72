/*
 * Request builders for the arena and challenge modes. Each class creates a protobuf request,
 * copies any fields from the IData payload passed to execute(IData), and sends it through the
 * inherited connection with its CMD_PLAYER code cast to UInt16. Classes that override the
 * parameterless execute send an empty request. Some payload handlers return early when the `as`
 * cast yields null, and others use the result directly.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using proto;

public class C2S_ARENA_QUERY_INFO_rqst : BaseRqst
{
	public override void execute()
	{
		ARENA_QUERY_INFO_REQ rqst = new ARENA_QUERY_INFO_REQ();
		connection.Send<ARENA_QUERY_INFO_REQ>((UInt16)CMD_PLAYER.ARENA_QUERY_INFO_REQ, rqst);
	}
}

public class C2S_ARENA_FETCH_CUP_CHEST_rqst : BaseRqst
{
    public override void execute()
    {
        ARENA_FETCH_CUP_CHEST_REQ rqst = new ARENA_FETCH_CUP_CHEST_REQ();
        connection.Send<ARENA_FETCH_CUP_CHEST_REQ>((UInt16)CMD_PLAYER.ARENA_FETCH_CUP_CHEST_REQ, rqst);
    }
}


public class C2S_ARENA_MATCH_rqst : BaseRqst
{
    public override void execute()
    {
        ARENA_ENTER_MATCHING_REQ rqst = new ARENA_ENTER_MATCHING_REQ();
        connection.Send<ARENA_ENTER_MATCHING_REQ>((UInt16)CMD_PLAYER.ARENA_ENTER_MATCHING_REQ, rqst);
    }
}

public class C2S_ARENA_LEAVE_MATCH_rqst : BaseRqst
{
    public override void execute()
    {
        ARENA_LEAVE_MATCHING_REQ rqst = new ARENA_LEAVE_MATCHING_REQ();
        connection.Send<ARENA_LEAVE_MATCHING_REQ>((UInt16)CMD_PLAYER.ARENA_LEAVE_MATCHING_REQ, rqst);
    }
}

public class C2S_ARENA_ROBOT_STAGE_START_REQ : BaseRqst
{
    public override void execute()
    {
        ARENA_ROBOT_STAGE_START_REQ rqst = new ARENA_ROBOT_STAGE_START_REQ();
        connection.Send<ARENA_ROBOT_STAGE_START_REQ>((UInt16)CMD_PLAYER.ARENA_ROBOT_STAGE_START_REQ, rqst);
    }
}

public class C2S_ARENA_ROBOT_STAGE_PASS_REQ : BaseRqst
{
    public class ArenaRobotPassData : IData
    {
        /// <summary>
        /// Copied into the request's pass field; cupNum goes to cups and oppoMedal goes to
        /// oppo_score.
        /// </summary>
        public bool isWin;        //result
        public int cupNum = 0;        //score
        public int oppoMedal = 0;
    }
    public override void execute (IData data)
    {
        // No null check follows, so a null payload or a payload of another type throws when its
        // fields are read.
        ArenaRobotPassData arenaRobotPassData = data as ArenaRobotPassData;
        ARENA_ROBOT_STAGE_PASS_REQ rqst = new ARENA_ROBOT_STAGE_PASS_REQ();
        rqst.pass = arenaRobotPassData.isWin;
        rqst.cups = arenaRobotPassData.cupNum;
        rqst.oppo_score = arenaRobotPassData.oppoMedal;
        connection.Send<ARENA_ROBOT_STAGE_PASS_REQ>((UInt16)CMD_PLAYER.ARENA_ROBOT_STAGE_PASS_REQ, rqst);
    }
}

public class C2S_ARENA_BATTLE_SYNC_NOTICE_rqst : BaseRqst
{
    public override void execute()
    {
        ARENA_BATTLE_SYNC_NOTICE rqst = new ARENA_BATTLE_SYNC_NOTICE();
        connection.Send<ARENA_BATTLE_SYNC_NOTICE>((UInt16)CMD_PLAYER.ARENA_BATTLE_SYNC_NOTICE, rqst);
    }
}

public class C2S_ARENA_SET_MOTION_rqst: BaseRqst
{
    //动作同步请求
    public class SetMotionReqData : IData
    {
        /// <summary>
        /// Every element is appended to the request's motion_list in list order.
        /// </summary>
        public List<ArenaMotion> motionList;
    }
    public override void execute (IData data)
    {
        SetMotionReqData motionData = data as SetMotionReqData;
        // A missing payload or one of the wrong type means no request is sent.
        if (motionData == null) {
            return;
        }
        ARENA_BATTLE_SET_MOTION_REQ rqst = new ARENA_BATTLE_SET_MOTION_REQ();
        rqst.motion_list.AddRange(motionData.motionList);
        connection.Send<ARENA_BATTLE_SET_MOTION_REQ>((UInt16)CMD_PLAYER.ARENA_BATTLE_SET_MOTION_REQ, rqst);
    }
}

public class C2S_ARENA_SET_SCORE_rqst: BaseRqst
{
    //表演开始之前上传分数的请求
    public class ArenaSetScoreRepData : IData
    {
        public FightScore arena_score;
    }
    public override void execute (IData data)
    {
        DebugTool.LogWarning("表演开始之前上传上一轮的分数，客户端给服务端发送上传分数的请求：C2S_ARENA_SET_SCORE_rqst");
        ArenaSetScoreRepData arenaSetScoreRepData = data as ArenaSetScoreRepData;
        // Returns without sending when the payload is missing or is another type, although the
        // warning above has already been logged.
        if (arenaSetScoreRepData == null) {
            return;
        }
        ARENA_BATTLE_SET_SCORE_REQ rqst = new ARENA_BATTLE_SET_SCORE_REQ();
        // The FightScore object is attached to the request as it is, not rebuilt field by field.
        rqst.score = arenaSetScoreRepData.arena_score;
        connection.Send<ARENA_BATTLE_SET_SCORE_REQ>((UInt16)CMD_PLAYER.ARENA_BATTLE_SET_SCORE_REQ , rqst);
    }
}

public class C2S_CHALLENGE_QUERY_REQ : BaseRqst
{
    public override void execute()
    {
        CHALLENGE_QUERY_REQ rqst = new CHALLENGE_QUERY_REQ();
        connection.Send<CHALLENGE_QUERY_REQ>((UInt16)CMD_PLAYER.CHALLENGE_QUERY_REQ, rqst);
    }
}
public class C2S_CHALLENGE_START_REQ : BaseRqst
{
    public override void execute()
    {
        CHALLENGE_START_REQ rqst = new CHALLENGE_START_REQ();
        connection.Send<CHALLENGE_START_REQ>((UInt16)CMD_PLAYER.CHALLENGE_START_REQ, rqst);
    }
}

public class C2S_CHALLENGE_FINISH_REQ : BaseRqst
{
    // CHALLENGE_FINISH_REQ
    public class ChallengeFinishData : IData
    {
        public bool isWin;        //result
        public int score = 0;        //score
    }
    public override void execute(IData data)
    {
        ChallengeFinishData reqData = data as ChallengeFinishData;
        CHALLENGE_FINISH_REQ rqst = new CHALLENGE_FINISH_REQ();
        // A null or wrong-typed payload throws here because the cast result is not checked.
        rqst.score = reqData.score;
        rqst.win_flag = reqData.isWin;
        connection.Send<CHALLENGE_FINISH_REQ>((UInt16)CMD_PLAYER.CHALLENGE_FINISH_REQ, rqst);
    }
}

public class C2S_CHALLENGE_FETCH_REWARD_REQ : BaseRqst
{

    public class ChallengeGetRewardData : IData
    {
        public int layerID;
    }
    public override void execute(IData data)
    {
        ChallengeGetRewardData FETCH_REQ = data as ChallengeGetRewardData;
        CHALLENGE_FETCH_REWARD_REQ rqst = new CHALLENGE_FETCH_REWARD_REQ();

        // The client's layerID becomes the request's layer field.
        rqst.layer = FETCH_REQ.layerID;
        connection.Send<CHALLENGE_FETCH_REWARD_REQ>((UInt16)CMD_PLAYER.CHALLENGE_FETCH_REWARD_REQ, rqst);
    }
}
