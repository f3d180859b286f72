/*
 * Sets the scene theme by sending the id carried in SceneThemeSetReqData. execute returns early,
 * sending nothing, when data is null or of a different type.
 */
using UnityEngine;
using proto;


public class C2S_SCENE_THEME_SET_REQ : BaseRqst
{
    public C2S_SCENE_THEME_SET_REQ()
    {}

    public override void execute(IData data)
    {
        SceneThemeSetReqData p_data = data as SceneThemeSetReqData;
        if (p_data == null)
            return;
        proto.SCENE_THEME_SET_REQ rqst = new proto.SCENE_THEME_SET_REQ();
        rqst.id = p_data.id;
        connection.Send<proto.SCENE_THEME_SET_REQ>(proto.CMD_PLAYER.CMD_SCENE_THEME_SET_REQ, rqst);
    }

    public class SceneThemeSetReqData : IData
    {
        public uint id;
    }

}
