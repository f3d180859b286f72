/// <summary>
/// Sends an empty GET_SP_OUTPUT_REQ message to the server; it takes no input data.
/// </summary>
class C2S_GET_SP_OUTPUT_REQ : BaseRqst
{
    public C2S_GET_SP_OUTPUT_REQ()
    {
    }

    public override void execute()
    {
        proto.GET_SP_OUTPUT_REQ msg = new proto.GET_SP_OUTPUT_REQ();
        connection.Send<proto.GET_SP_OUTPUT_REQ>(proto.CMD_PLAYER._CMD_GET_SP_OUTPUT_REQ, msg);
    }
}
