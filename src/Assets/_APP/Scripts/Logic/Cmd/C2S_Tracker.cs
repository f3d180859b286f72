/*
 * Sends a client log record to the server: an entry id plus an optional list of long arguments
 * copied from ClientLogReqData.
 */
using System.Collections.Generic;

class C2S_CLIENT_LOG_REQ : BaseRqst
{
    public class ClientLogReqData:IData
    {
        public uint id;//入口点id
        public List<long> args;
    }

    public override void execute(IData data)
    {
        ClientLogReqData realData = data as ClientLogReqData;
        if (realData == null)
            return;
        proto.CLIENT_LOG_REQ msg = new proto.CLIENT_LOG_REQ();
        msg.id = realData.id;
        // The list is cleared first so the message holds only these args; a null list is sent as
        // an empty one.
        msg.args.Clear();
        if (realData.args != null)
        {
            msg.args.AddRange(realData.args);
        }
        connection.Send<proto.CLIENT_LOG_REQ>(proto.CMD_PLAYER._CMD_CLIENT_LOG_REQ, msg);
    }
}
