/*
 * Reports a passed stage by copying stage_id, rank and score from StagePassData into a
 * PASS_STAGE_REQ and sending it. execute returns without sending when data is null or of another
 * type.
 */
using UnityEngine;
using proto;

public class C2S_STAGE_PASS_rqst : BaseRqst
{
    
    public C2S_STAGE_PASS_rqst()
    {
    }

    public override void execute(IData data)
    {
        StagePassData p_data = data as StagePassData;
        if (p_data == null)
            return;
        proto.PASS_STAGE_REQ rqst = new proto.PASS_STAGE_REQ();
        rqst.id = p_data.stage_id;
        rqst.rank = p_data.rank;
        rqst.score = p_data.score;
        connection.Send<proto.PASS_STAGE_REQ>(proto.CMD_PLAYER.CMD_PASS_STAGE_REQ, rqst);

    }

    public class StagePassData : IData
    {
        /// <summary>
        /// Defaults to 0, so a pass reported without setting score sends 0.
        /// </summary>
        public int score = 0;
        public uint stage_id;
        public proto.STAGE_RANK rank;
    }
}
