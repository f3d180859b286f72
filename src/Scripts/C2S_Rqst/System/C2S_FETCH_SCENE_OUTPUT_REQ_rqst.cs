/*
 * Sends a scene output fetch built from id, sub_id and parts in FetchSceneOutputReqData. A null or
 * mismatched argument stops execute before anything is sent.
 */
using UnityEngine;
using proto;

public class C2S_FETCH_SCENE_OUTPUT_REQ_rqst : BaseRqst
{
    
    public C2S_FETCH_SCENE_OUTPUT_REQ_rqst()
    {}

    public override void execute(IData data)
    {
        FetchSceneOutputReqData p_data = data as FetchSceneOutputReqData;
        if (p_data == null)
            return;
        proto.FETCH_SCENE_OUTPUT_REQ rqst = new proto.FETCH_SCENE_OUTPUT_REQ();
        rqst.id = p_data.id;
        rqst.sub_id = p_data.sub_id;
        rqst.parts = p_data.parts;
        connection.Send<proto.FETCH_SCENE_OUTPUT_REQ>(proto.CMD_PLAYER.CMD_FETCH_SCENE_OUTPUT_REQ, rqst);
    }

    public class FetchSceneOutputReqData : IData
    {
        public uint id;
        public uint sub_id;
        /// <summary>
        /// Defaults to 1, so callers that set only id and sub_id send parts = 1.
        /// </summary>
        public int parts = 1;
    }

}
