/*
 * Fight-preparation request builders: one sends an empty fight-scheme query, and the other
 * declares no members of its own.
 */
using System;

using UnityEngine;
using proto;


public class C2S_FIGHT_READY_QUERY_rqst : BaseRqst
{
	public override void execute()
	{
		QUERY_FIGHT_SCHEME_REQ rqst = new QUERY_FIGHT_SCHEME_REQ();
		connection.Send<QUERY_FIGHT_SCHEME_REQ>((UInt16)CMD_PLAYER.QUERY_FIGHT_SCHEME_REQ, rqst);
	}
}

public class C2S_FIGHT_READY_SET_rqst : BaseRqst
{
}
