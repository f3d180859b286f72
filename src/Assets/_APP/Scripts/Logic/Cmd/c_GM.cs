/// <summary>
/// Sends a GM command string to the server by copying GmCommandReqData.cmd into the message field
/// s. A null or wrongly typed argument sends nothing.
/// </summary>
class C2S_GM_COMMAND_REQ : BaseRqst
{
    public class GmCommandReqData:IData
    {
        public string cmd;
    }
    public override void execute(IData data)
    {
        GmCommandReqData realData = data as GmCommandReqData;
        if (realData == null)
            return;
        proto.GM_COMMAND_REQ msg = new proto.GM_COMMAND_REQ();
        msg.s = realData.cmd;
        connection.Send<proto.GM_COMMAND_REQ>(proto.CMD_PLAYER._CMD_GM_REQ, msg);
    }
}
