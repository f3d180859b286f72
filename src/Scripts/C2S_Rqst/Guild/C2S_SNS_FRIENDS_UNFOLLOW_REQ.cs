/*
 * Sends an unfollow request for the id in SnsFriendsUnfollowReqData, mirroring the follow request.
 * execute returns early on null or on a different IData type.
 */
using UnityEngine;

public class C2S_SNS_FRIENDS_UNFOLLOW_REQ : BaseRqst
{
    
    public C2S_SNS_FRIENDS_UNFOLLOW_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsFriendsUnfollowReqData p_data = data as SnsFriendsUnfollowReqData;
        if (p_data == null)
            return;
        proto.SNS_FRIENDS_UNFOLLOW_REQ rqst = new proto.SNS_FRIENDS_UNFOLLOW_REQ();
        // There is no range check here, so any uint, including 0, is copied unchanged.
        rqst.id = p_data.id;
        connection.Send<proto.SNS_FRIENDS_UNFOLLOW_REQ>(proto.CMD_PLAYER.CMD_SNS_FRIENDS_UNFOLLOW_REQ, rqst);
    }

    public class SnsFriendsUnfollowReqData : IData
    {
        public uint id;
    }
}
