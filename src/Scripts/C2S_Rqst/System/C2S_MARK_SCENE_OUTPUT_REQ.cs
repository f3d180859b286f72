/*
 * Marks a scene output by sending the id from MarkSceneOutputReqData. When data is null or of
 * another IData type, execute returns without building the message.
 */
using UnityEngine;
using proto;

public class C2S_MARK_SCENE_OUTPUT_REQ : BaseRqst
{

    public C2S_MARK_SCENE_OUTPUT_REQ()
    {}

    public override void execute(IData data)
    {
        MarkSceneOutputReqData p_data = data as MarkSceneOutputReqData;
        if (p_data == null)
            return;
        proto.MARK_SCENE_OUTPUT_REQ rqst = new proto.MARK_SCENE_OUTPUT_REQ();
        rqst.id = p_data.id;

        connection.Send<proto.MARK_SCENE_OUTPUT_REQ>(proto.CMD_PLAYER.CMD_MARK_SCENE_OUTPUT_REQ, rqst);
    }

    public class MarkSceneOutputReqData : IData
    {
        public uint id;
    }

}
