/*
 * Requests a stage reward selected by a proto.STAGE_TYPE taken from StageRewardData. The cast
 * result is used directly, so the argument must be a StageRewardData.
 */
using UnityEngine;

public class C2S_FETCH_STAGE_REWARD_REQ : BaseRqst
{
    
    public C2S_FETCH_STAGE_REWARD_REQ()
    {}

    public override void execute(IData data)
    {
        StageRewardData p_data = data as StageRewardData;
        proto.FETCH_STAGE_REWARD_REQ rqst = new proto.FETCH_STAGE_REWARD_REQ();
        rqst.type = p_data.type;
        connection.Send<proto.FETCH_STAGE_REWARD_REQ>(proto.CMD_PLAYER.CMD_FETCH_STAGE_REWARD_REQ, rqst);
    }

    public class StageRewardData : IData
    {
        /// <summary>
        /// Keeps the enum's default value if the caller does not set it.
        /// </summary>
        public proto.STAGE_TYPE type;
    }


}
