/*
 * Builders for feed and pet requests: query by feed attribute, use an item and touch the pet. The
 * combine builder checks its payload but sends nothing.
 */
using System;

using UnityEngine;
using proto;

public class C2S_FEED_QUERY_REQ : BaseRqst
{
	public class FeedQueryReqData : IData
	{
		public FEED_ATTR type;
	}
	public override void execute(IData data)
	{
		// The query is filtered by the FEED_ATTR type carried in the payload.
		FeedQueryReqData datavo = data as FeedQueryReqData;
		if (datavo == null)
		{
			return;
		}
		FEED_QUERY_REQ rqst = new FEED_QUERY_REQ();
		rqst.type = datavo.type;
		connection.Send<FEED_QUERY_REQ>((UInt16)CMD_PLAYER.FEED_QUERY_REQ, rqst);
	}
}

public class C2S_FEED_COMBINE_REQ_rqst : BaseRqst
{
    public class FeedCombineReqData : IData
    {
        public UInt32 id;
    }
    public override void execute(IData data)
    {
        // Only the payload's type is checked; nothing is sent to the server on either path.
        FeedCombineReqData datavo = data as FeedCombineReqData;
        if (datavo == null)
        {
            return;
        }
    }
}
public class C2S_FEED_USE_REQ : BaseRqst
{
	public class FeedUseReqData : IData
	{
		public UInt32 item_id;
	}
	public override void execute(IData data)
	{
		FeedUseReqData datavo = data as FeedUseReqData;
		if (datavo == null)
		{
			return;
		}
		FEED_USE_REQ rqst = new FEED_USE_REQ();
		rqst.item_id = datavo.item_id;
		connection.Send<FEED_USE_REQ>((UInt16)CMD_PLAYER.FEED_USE_REQ, rqst);
	}
}
public class C2S_TOUCH_PET_REQ : BaseRqst
{
	public class TouchPetReqData : IData
	{
		/// <summary>
		/// Copied directly into the request's pet_exp field.
		/// </summary>
		public int pet_exp;
	}
	public override void execute(IData data)
	{
		TouchPetReqData datavo = data as TouchPetReqData;
		if (datavo == null)
		{
			return;
		}
		TOUCH_PET_REQ rqst = new TOUCH_PET_REQ();
		rqst.pet_exp = datavo.pet_exp;
		connection.Send<TOUCH_PET_REQ>((UInt16)CMD_PLAYER.TOUCH_PET_REQ, rqst);
	}
}
