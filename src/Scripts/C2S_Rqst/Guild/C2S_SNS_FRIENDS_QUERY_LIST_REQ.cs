/*
 * Requests the friends list and forwards two flags from SnsFriendsQueryListReqData. Nothing is
 * sent if the argument is null or of another IData type.
 */
using UnityEngine;

public class C2S_SNS_FRIENDS_QUERY_LIST_REQ : BaseRqst
{
    
    public C2S_SNS_FRIENDS_QUERY_LIST_REQ()
    {
    }

    public override void execute(IData data)
    {
        SnsFriendsQueryListReqData p_data = data as SnsFriendsQueryListReqData;
        if (p_data == null)
            return;
        proto.SNS_FRIENDS_QUERY_LIST_REQ rqst = new proto.SNS_FRIENDS_QUERY_LIST_REQ(); ;
        rqst.with_recommended = p_data.with_recommended;
        rqst.online_only = p_data.online_only;
        connection.Send<proto.SNS_FRIENDS_QUERY_LIST_REQ>(proto.CMD_PLAYER.CMD_SNS_FRIENDS_QUERY_LIST_REQ, rqst);
    }

    public class SnsFriendsQueryListReqData : IData
    {
        /// <summary>
        /// Both flags default to false, so a freshly created data object sends with_recommended and
        /// online_only as false.
        /// </summary>
        public bool with_recommended = false;
        public bool online_only = false;
    }

}
