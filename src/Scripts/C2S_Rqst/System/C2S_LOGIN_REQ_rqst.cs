/*
 * Sends the login request, taking the token from ConnectionProxy._tokeninfo, the location from
 * LoginReqData and dn from GameConfig.MACHINE_CODE. A null or mismatched argument makes execute
 * return before any of these are read.
 */
using melbeVo.Net;
using proto;

public class C2S_LOGIN_REQ_rqst : BaseRqst
{
    
    public C2S_LOGIN_REQ_rqst()
    { }

    public override void execute(IData data)
    {
        LoginReqData p_data = data as LoginReqData;
        if (p_data == null)
            return;
        proto.LOGIN_REQ rqst = new proto.LOGIN_REQ();
        // The token must already be stored in ConnectionProxy._tokeninfo before execute runs.
        rqst.token = ConnectionProxy._tokeninfo.token;
        rqst.location = p_data.location;
        rqst.dn = GameConfig.MACHINE_CODE;
        DebugTool.LogPink(" 发起登陆---------->> C2S_LOGIN_REQ_rqst");
        connection.Send<proto.LOGIN_REQ>(proto.CMD_PLAYER.CMD_LOGIN_REQ, rqst);
    }

    public class LoginReqData : IData
    {
        public proto.LatLng location = null;
    }

}
