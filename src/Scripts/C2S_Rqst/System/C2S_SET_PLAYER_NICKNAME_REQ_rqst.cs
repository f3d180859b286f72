/*
 * Sends a nickname change by copying nick_name from SetPlayerNicknameReqData into the message's
 * nickname field. execute returns without sending when the argument is null or of another IData
 * type.
 */
using UnityEngine;
using proto;



public class C2S_SET_PLAYER_NICKNAME_REQ_rqst : BaseRqst
{
    
    public C2S_SET_PLAYER_NICKNAME_REQ_rqst()
    {}

    public override void execute(IData data)
    {

        SetPlayerNicknameReqData p_data = data as SetPlayerNicknameReqData;
        if (p_data == null)
            return;
        proto.SET_PLAYER_NICKNAME_REQ rqst = new proto.SET_PLAYER_NICKNAME_REQ();
        rqst.nickname = p_data.nick_name;
        connection.Send<proto.SET_PLAYER_NICKNAME_REQ>(proto.CMD_PLAYER.CMD_SET_PLAYER_NICKNAME_REQ, rqst);
    }

    public class SetPlayerNicknameReqData : IData
    {
        public string nick_name;
    }

}
