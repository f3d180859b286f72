/*
 * Builds a create-team request from a TeamMapData, which is declared at top level so other code
 * can also use it.
 */
using proto;
using melbeVo;

public class TeamMapData : IData
{
    public uint mapID;
    public uint teamID;
    public Enum_InviteType type;
}

public class C2S_SNS_SHOW_CREATE_TEAM_REQ : BaseRqst
{
    public C2S_SNS_SHOW_CREATE_TEAM_REQ() { }

	public override void execute(IData data)
	{
        // Precondition: data must be a TeamMapData, because tmpdata is dereferenced without a null
        // check.
        TeamMapData tmpdata = data as TeamMapData;
        SNS_SHOW_CREATE_TEAM_REQ rqst = new SNS_SHOW_CREATE_TEAM_REQ();
        rqst.map_id = tmpdata.mapID;
        // private is true only for Enum_InviteType.JustInvite; every other invite type sends
        // private as false.
        rqst.@private = tmpdata.type == Enum_InviteType.JustInvite ? true : false;
        connection.Send(proto.CMD_PLAYER.SEND_SNS_SHOW_CREATE_TEAM_REQ, rqst);
	}
}
