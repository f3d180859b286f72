/*
 * Sends a score update whose FightScore comes from FightScoreData. The message is created before
 * the cast, and the cast result is used directly, so callers must pass a FightScoreData.
 */
using UnityEngine;
using proto;

public class C2S_SNS_SHOW_SET_SCORE_REQ : BaseRqst
{
    public C2S_SNS_SHOW_SET_SCORE_REQ()
    {
    }

    public override void execute(IData data)
    {
        proto.SNS_SHOW_SET_SCORE_REQ rqst = new proto.SNS_SHOW_SET_SCORE_REQ();
        FightScoreData _data = data as FightScoreData;
        rqst.score = _data.score;
        connection.Send<proto.SNS_SHOW_SET_SCORE_REQ>(proto.CMD_PLAYER.CMD_SNS_SHOW_SET_SCORE_REQ, rqst);
    }

    public class FightScoreData : IData
    {
        /// <summary>
        /// Starts as a new FightScore, so score is non-null unless a caller replaces it.
        /// </summary>
        public proto.FightScore score = new FightScore();
    }
}
