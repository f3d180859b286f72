/// <summary>
/// Sends a spot query-and-mark request whose id comes from DialogMark data, under the
/// _CMD_SPOT_QUERY_REQ code. The argument must be a DialogMark, because the result of the as-cast
/// is read without a null check.
/// </summary>
class C2S_SPOT_QUERY_AND_MARK_REQ : BaseRqst
{
    public class DialogMark : IData
    {
        public uint id;
    }
    public override void execute(IData data)
    {
        proto.SPOT_QUERY_AND_MARK_REQ msg = new proto.SPOT_QUERY_AND_MARK_REQ();
        DialogMark markData = data as DialogMark;
        msg.id = markData.id;
        connection.Send<proto.SPOT_QUERY_AND_MARK_REQ>(proto.CMD_PLAYER._CMD_SPOT_QUERY_REQ, msg);
    }
}
