/// <summary>
/// Sends an empty sign-in request to the server; no input data is needed.
/// </summary>
class C2S_SIGN_IN_REQ : BaseRqst
{
    public C2S_SIGN_IN_REQ()
    {
    }

    public override void execute()
    {
        proto.SIGN_IN_REQ msg = new proto.SIGN_IN_REQ();
        connection.Send<proto.SIGN_IN_REQ>(proto.CMD_PLAYER._CMD_SIGN_IN_REQ, msg);
    }
}
