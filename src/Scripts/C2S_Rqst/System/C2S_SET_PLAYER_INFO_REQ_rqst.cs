/*
 * Copies birthday, headurl, sex and signature from SetPlayerInfoReqData into one
 * SET_PLAYER_INFO_REQ and sends it. All four are copied on every call, and none is skipped when
 * unset, unlike the friend filter request. A null or mismatched argument sends nothing.
 */
using UnityEngine;
using proto;

public class C2S_SET_PLAYER_INFO_REQ_rqst : BaseRqst
{
    
    public C2S_SET_PLAYER_INFO_REQ_rqst()
    {}

    public override void execute(IData data)
    {
        SetPlayerInfoReqData p_data = data as SetPlayerInfoReqData;
        if (p_data == null)
            return;
        proto.SET_PLAYER_INFO_REQ rqst = new proto.SET_PLAYER_INFO_REQ();
        rqst.birthday = p_data.birthday;
        rqst.headurl = p_data.headurl;
        rqst.sex = p_data.sex;
        rqst.signature = p_data.signature;
        connection.Send<proto.SET_PLAYER_INFO_REQ>(proto.CMD_PLAYER.CMD_SET_PLAYER_INFO_REQ, rqst);
    }

    public class SetPlayerInfoReqData : IData
    {
        public proto.Date birthday = null;
        public string headurl;
        public SEX sex;
        public string signature;
    }

}
