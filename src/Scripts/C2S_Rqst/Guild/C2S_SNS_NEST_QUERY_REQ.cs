/*
 * Sends a nest query for the player_id in SnsNestQueryReqData. It returns without sending when the
 * argument is null or of another IData type.
 */
using UnityEngine;

public class C2S_SNS_NEST_QUERY_REQ : BaseRqst
{
    public C2S_SNS_NEST_QUERY_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsNestQueryReqData p_data = data as SnsNestQueryReqData;
        if (p_data == null)
            return;
        proto.SNS_NEST_QUERY_REQ rqst = new proto.SNS_NEST_QUERY_REQ();
        rqst.player_id = p_data.player_id;
        connection.Send<proto.SNS_NEST_QUERY_REQ>(proto.CMD_PLAYER.CMD_SNS_NEST_QUERY_REQ, rqst);
    }

    public class SnsNestQueryReqData : IData
    {
        public uint player_id;
    }
}
