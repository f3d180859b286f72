/*
 * Sends a kick-out-from-team request whose id is the playerID carried by KickOutData. The cast
 * result is used directly, so callers must pass a KickOutData.
 */
using UnityEngine;

public class C2S_SNS_SHOW_KICKOUT_TEAM_REQ : BaseRqst
{
    public C2S_SNS_SHOW_KICKOUT_TEAM_REQ()
    {
    }

    public override void execute(IData data)
    {
        KickOutData _data = data as KickOutData;
        proto.SNS_SHOW_KICKOUT_TEAM_REQ rqst = new proto.SNS_SHOW_KICKOUT_TEAM_REQ();
        rqst.id = _data.playerID;
        connection.Send<proto.SNS_SHOW_KICKOUT_TEAM_REQ>(proto.CMD_PLAYER.CMD_SNS_SHOW_KICKOUT_TEAM_REQ, rqst);
    }

    public class KickOutData : IData
    {
        public uint playerID;
    }

}
