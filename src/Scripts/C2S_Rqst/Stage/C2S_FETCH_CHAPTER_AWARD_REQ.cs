/*
 * Requests a chapter award for the id in StageAtlasRewardData and logs that id through DebugTool
 * before sending. The cast result is used directly, so callers must pass that type.
 */
using UnityEngine;
using Logger = DebugTool;

public class C2S_FETCH_CHAPTER_AWARD_REQ : BaseRqst
{
    public C2S_FETCH_CHAPTER_AWARD_REQ()
    {}

    public override void execute(IData data)
    {
        StageAtlasRewardData p_data = data as StageAtlasRewardData;
        proto.FETCH_CHAPTER_AWARD_REQ rqst = new proto.FETCH_CHAPTER_AWARD_REQ();
        rqst.id = p_data.id;
        // The log runs after the assignment, so the logged value is exactly the id that is sent.
        Logger.LogGreen("rqst.id : " + rqst.id);
        connection.Send<proto.FETCH_CHAPTER_AWARD_REQ>(proto.CMD_PLAYER.CMD_FETCH_CHAPTER_AWARD_REQ, rqst);
    }

    public class StageAtlasRewardData : IData
    {
        public uint id;
    }

}
