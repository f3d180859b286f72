/*
 * Builders for atlas requests: a parameterless menu query and three payload-driven requests
 * (query, upgrade, mark viewed) that copy an id or type into the protobuf message and send it with
 * its command code.
 */
using System;

using UnityEngine;
using proto;

public class C2S_ATLAS_QUERY_MENU_REQ : BaseRqst
{
	// ATLAS_QUERY_MENU_REQ
	public override void execute()
	{
		ATLAS_QUERY_MENU_REQ rqst = new ATLAS_QUERY_MENU_REQ();
		connection.Send<ATLAS_QUERY_MENU_REQ>((UInt16)CMD_PLAYER.ATLAS_QUERY_MENU_REQ , rqst);
	}
}

public class C2S_ATLAS_QUERY_REQ : BaseRqst
{
    // ATLAS_QUERY_REQ
    public class AtlasQueryData : IData
    {
        public ATLAS_TYPE _type;
        public UInt32 selfType;
    }
    public override void execute (IData data)
    {
        AtlasQueryData reqData = data as AtlasQueryData;
        ATLAS_QUERY_REQ rqst = new ATLAS_QUERY_REQ();
        // _type fills the request type and selfType fills the tab field.
        rqst.type = reqData._type;
        rqst.tab = reqData.selfType;
        connection.Send<ATLAS_QUERY_REQ>((UInt16)CMD_PLAYER.ATLAS_QUERY_REQ , rqst);
    }
}
public class C2S_ATLAS_UPDATE_REQ : BaseRqst
{
    // ATLAS_UPDATE_REQ
    public class AtlasUpdateData : IData
    {
        public UInt32 id;
    }
    public override void execute(IData data)
    {
        AtlasUpdateData reqData = data as AtlasUpdateData;
        // The payload id is sent as an upgrade request under the ATLAS_UPGRADE_REQ command.
        ATLAS_UPGRADE_REQ rqst = new ATLAS_UPGRADE_REQ();
        rqst.id = reqData.id;
        connection.Send<ATLAS_UPGRADE_REQ>((UInt16)CMD_PLAYER.ATLAS_UPGRADE_REQ, rqst);
    }
}

public class C2S_ATLAS_MARK_NEW_FLAG_REQ : BaseRqst
{
    // ATLAS_MARK_VIEWED_REQ
    public class AtlasMarkData : IData
    {
        public UInt32 realID;
    }
    public override void execute(IData data)
    {
        AtlasMarkData markData = data as AtlasMarkData;
        ATLAS_MARK_VIEWED_REQ rqst = new ATLAS_MARK_VIEWED_REQ();
        rqst.id = markData.realID;
        // Logs the id being marked before sending.
        DebugTool.LogGreen("mark标记 :     rqst.id : " + rqst.id);
        connection.Send<ATLAS_MARK_VIEWED_REQ>((UInt16)CMD_PLAYER.ATLAS_MARK_VIEWED_REQ, rqst);

    }
}
