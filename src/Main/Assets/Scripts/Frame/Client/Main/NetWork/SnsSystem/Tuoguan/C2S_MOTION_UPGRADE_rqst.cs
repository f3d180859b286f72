/*
 * Sends motion upgrade and motion mark-viewed requests, both keyed by a motion id carried in the
 * nested MotionUpgradeReqData.
 */
using System;
using proto;
using melbeVo;

public class C2S_MOTION_UPGRADE_rqst : BaseRqst
{
    #region data
    public class MotionUpgradeReqData : IData
    {
        public UInt32 motion_id = 0;

    }
    #endregion
    public C2S_MOTION_UPGRADE_rqst()
    {

    }

    public override void execute(IData data)
    {
        MotionUpgradeReqData Data = data as MotionUpgradeReqData;
        if (Data == null)
        {
            return;
        }
        UpgradeMotionReq rqst = new UpgradeMotionReq();
        // motion_id maps onto the request's id field, and the default of 0 is sent if the caller
        // never sets it.
        rqst.id = Data.motion_id;
        connection.Send(proto.CMD_PLAYER.SEND_MOTION_UPGRADE, rqst);
        
       
    }
}
public class C2S_MOTION_MARK_VIEWED_rqst : BaseRqst
{
    public C2S_MOTION_MARK_VIEWED_rqst()
    {

    }

    public override void execute(IData data)
    {
        // This reuses the upgrade payload type, so callers marking a motion viewed must build a
        // C2S_MOTION_UPGRADE_rqst.MotionUpgradeReqData; any other type returns without sending.
        C2S_MOTION_UPGRADE_rqst.MotionUpgradeReqData Data = data as C2S_MOTION_UPGRADE_rqst.MotionUpgradeReqData;
        if (Data == null)
        {
            return;
        }
        MOTION_MARK_VIEWED_REQ rqst = new MOTION_MARK_VIEWED_REQ();
        rqst.id = Data.motion_id;
        connection.Send(proto.CMD_PLAYER.SEND_MOTION_MARK_VIEWED, rqst);
    }
}
