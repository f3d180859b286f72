/*
 * Sends a join-team request, copying mapID and teamID from the TeamMapData argument into map_id
 * and team_id.
 */
using UnityEngine;

public class C2S_SNS_SHOW_JOIN_TEAM_REQ : BaseRqst
{
    
    public C2S_SNS_SHOW_JOIN_TEAM_REQ()
    {
    }

    public override void execute(IData data)
    {
        TeamMapData _data = data as TeamMapData;
        proto.SNS_SHOW_JOIN_TEAM_REQ rqst = new proto.SNS_SHOW_JOIN_TEAM_REQ();
        rqst.map_id = _data.mapID;
        rqst.team_id = _data.teamID;
        connection.Send<proto.SNS_SHOW_JOIN_TEAM_REQ>(proto.CMD_PLAYER.CMD_SNS_SHOW_JOIN_TEAM_REQ, rqst);
    }

}
