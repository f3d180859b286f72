/*
 * Starts a stage fight by sending the stage_id from StageFightData as the message id. The cast
 * result is used directly, so callers must pass a StageFightData.
 */
using UnityEngine;

public class C2S_START_STAGE_FIGHT_QUERY_rqst : BaseRqst
{
    public C2S_START_STAGE_FIGHT_QUERY_rqst()
    {}

    public override void execute(IData data)
    {
        StageFightData p_data = data as StageFightData;
        proto.START_STAGE_FIGHT_REQ rqst = new proto.START_STAGE_FIGHT_REQ();
        rqst.id = p_data.stage_id;
        connection.Send<proto.START_STAGE_FIGHT_REQ>(proto.CMD_PLAYER.CMD_START_STAGE_FIGHT_REQ, rqst);
    }

    public class StageFightData : IData
    {
        public uint stage_id;
    }
}
