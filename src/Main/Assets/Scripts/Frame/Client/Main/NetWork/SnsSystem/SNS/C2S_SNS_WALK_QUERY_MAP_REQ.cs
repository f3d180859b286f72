/*
 * Queries the SNS walk map around a caller-supplied LatLng location, logging the request before it
 * is sent.
 */
using proto;
using melbeVo;

public class C2S_SNS_WALK_QUERY_MAP_REQ : BaseRqst
{
    #region data

    public class SnsWalkQueryMapReqData : IData
    {
        public LatLng location;
    }

    #endregion
    public C2S_SNS_WALK_QUERY_MAP_REQ()
	{

	}

	public override void execute(IData data)
	{
        // A null or mismatched argument returns before any of the logging or the send.
        SnsWalkQueryMapReqData Data = data as SnsWalkQueryMapReqData;
        if (Data == null)
        {
            return;
        }
        // The three log calls record the class type, a fixed message and the full request object,
        // and they run only for a valid payload.
        DebugTool.LogOrange(GetType());
        SNS_WALK_QUERY_MAP_REQ rqst = new SNS_WALK_QUERY_MAP_REQ();
        rqst.location = Data.location;
        DebugTool.LogOrange("查询地图");
        SoltemexDebug.LogMsg(rqst);
        connection.Send(proto.CMD_PLAYER.SEND_SNS_WALK_QUERY_MAP_REQ, rqst);
	}

}
