/*
 * Sends an easy-pass request for one stage by copying stage_id from StageEasyPassData into the
 * message id. The cast result is used directly, so callers must pass a StageEasyPassData.
 */
using UnityEngine;

public class C2S_EASY_PASS_STAGE_REQ_rqst : BaseRqst
{
    public C2S_EASY_PASS_STAGE_REQ_rqst()
    {}

    public override void execute(IData data)
    {
        StageEasyPassData p_data = data as StageEasyPassData;
        proto.EASY_PASS_STAGE_REQ rqst = new proto.EASY_PASS_STAGE_REQ();
        rqst.id = p_data.stage_id;
        connection.Send<proto.EASY_PASS_STAGE_REQ>(proto.CMD_PLAYER.CMD_EASY_PASS_STAGE_REQ, rqst);
    }

    public class StageEasyPassData : IData
    {
        public uint stage_id;
    }

}
