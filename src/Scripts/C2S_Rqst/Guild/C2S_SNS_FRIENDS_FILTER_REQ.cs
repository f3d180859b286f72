/*
 * Builds a friend-filter request from SnsFriendsFilterReqData and sends it. execute returns
 * silently when the argument is null or of another IData type. Each criterion is copied only when
 * it is set, so unset criteria leave the message's own defaults.
 */
using UnityEngine;

public class C2S_SNS_FRIENDS_FILTER_REQ : BaseRqst
{
    
    public C2S_SNS_FRIENDS_FILTER_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsFriendsFilterReqData p_data = data as SnsFriendsFilterReqData;
        if (p_data == null)
            return;
        proto.SNS_FRIENDS_FILTER_REQ rqst = new proto.SNS_FRIENDS_FILTER_REQ();
        // Zero means "no id criterion": with id 0, rqst.id is never assigned.
        if (p_data.id != 0)
        {
            rqst.id = p_data.id;
        }

        if (!string.IsNullOrEmpty(p_data.name))
        {
            rqst.name = p_data.name;
        }

        // isLocation gates the location, so a location set without the flag is not sent.
        if (p_data.isLocation)
        {
            rqst.location = p_data.location;
        }
        connection.Send<proto.SNS_FRIENDS_FILTER_REQ>(proto.CMD_PLAYER.CMD_SNS_FRIENDS_FILTER_REQ, rqst);

    }

    public class SnsFriendsFilterReqData : IData
    {
        public uint id = 0;
        public string name;
        public proto.LatLng location = null;
        public bool isLocation = false;
    }
}
