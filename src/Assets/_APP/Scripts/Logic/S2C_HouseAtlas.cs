/*
 * Handles the atlas menu query reply. On success it keeps the decoded response in the static rsp,
 * logs it and raises HouseAtlas_QueryRsp with the response as payload.
 */
using melbeVo;

class S2C_ATLAS_QUERY_MENU_RSP : melbeVo.Net.S2C_Handler
{
    public static proto.ATLAS_QUERY_MENU_RSP rsp = null;
    public S2C_ATLAS_QUERY_MENU_RSP()
    {
    }

    /// <summary>
    /// The first parameter is named buffer but fills the cmd slot of the base signature, and it is
    /// passed straight to base.execute.
    /// </summary>
    public override void execute(int buffer, ushort ErrCode, byte[] payloads)
    {
        base.execute(buffer, ErrCode, payloads);

        if (MsgPool.CheckError(ErrCode))
        {
            return;
        }
        rsp = getData<proto.ATLAS_QUERY_MENU_RSP>();

        SoltemexDebug.LogMsg(rsp);
        facade.DispatchEvent(new GameEvent(Event_Enum.HouseAtlas_QueryRsp.ToString(), rsp));
    }
}
