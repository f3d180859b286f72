/*
 * Sends a follow request carrying the id from SnsFriendsFollowReqData. execute returns without
 * sending when data is null or not that type.
 */
using UnityEngine;

public class C2S_SNS_FRIENDS_FOLLOW_REQ : BaseRqst
{
    
    public C2S_SNS_FRIENDS_FOLLOW_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsFriendsFollowReqData p_data = data as SnsFriendsFollowReqData;
        if (p_data == null)
            return;
        proto.SNS_FRIENDS_FOLLOW_REQ rqst = new proto.SNS_FRIENDS_FOLLOW_REQ();
        // The id is copied even when it is zero, unlike the filter request.
        rqst.id = p_data.id;
        connection.Send<proto.SNS_FRIENDS_FOLLOW_REQ>(proto.CMD_PLAYER.CMD_SNS_FRIENDS_FOLLOW_REQ, rqst);
    }

    public class SnsFriendsFollowReqData : IData
    {
        public uint id;
    }
}
