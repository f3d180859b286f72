/*
 * Writes a fixed green log line, then sends a MARK_NEW_NORMAL_STAGE_PASSED_REQ. No IData is taken
 * and nothing on the message is set.
 */
using UnityEngine;
using Logger = DebugTool;

public class C2S_MARK_NEW_NORMAL_STAGE_PASSED_REQ : BaseRqst
{
    public C2S_MARK_NEW_NORMAL_STAGE_PASSED_REQ()
    {
    }

    public override void execute()
    {
        Logger.LogGreen("清除新获得碎片的协议");
        proto.MARK_NEW_NORMAL_STAGE_PASSED_REQ rqst = new proto.MARK_NEW_NORMAL_STAGE_PASSED_REQ();
        connection.Send<proto.MARK_NEW_NORMAL_STAGE_PASSED_REQ>(proto.CMD_PLAYER.CMD_MARK_NEW_NORMAL_STAGE_PASSED_REQ, rqst);
    }

}
