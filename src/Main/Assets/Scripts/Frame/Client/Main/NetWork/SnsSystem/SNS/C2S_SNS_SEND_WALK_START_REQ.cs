/*
 * Starts an SNS walk by sending a request that carries a mine id and a LatLng location from the
 * caller's payload.
 */
using System;
using proto;

public class C2S_SNS_WALK_START_REQ : BaseRqst
{
    #region data

    public class SnsWalkStartReqData : IData
    {
        public UInt32 mine_id = 0;
        public LatLng location;
    }

    #endregion

    public C2S_SNS_WALK_START_REQ()
	{

	}

	public override void execute(IData data)
	{
        // The cast returns null for a null argument or any other IData type, and the method then
        // exits without sending.
        SnsWalkStartReqData Data = data as SnsWalkStartReqData;

        if (Data == null)
        {
            return;
        }
        SNS_WALK_START_REQ rqst = new SNS_WALK_START_REQ();
        rqst.mine_id = Data.mine_id;
        // The location is assigned by reference or value according to LatLng's own type, with no
        // validation.
        rqst.location = Data.location;
        connection.Send(proto.CMD_PLAYER.SEND_SNS_WALK_START_REQ, rqst);//发送一段信息
	

	}

    


}
