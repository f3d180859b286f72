/*
 * Farm request builders: one parameterless query and three single-plot actions (open, harvest,
 * speed up) plus planting, all keyed by land_id. Every payload handler returns without sending
 * when the payload is missing or of another type.
 */
using System;

using UnityEngine;
using proto;

public class C2S_FARM_QUERY_REQ : BaseRqst
{
	  public override void execute()
	{
		 FARM_QUERY_REQ rqst = new FARM_QUERY_REQ();
		connection.Send<FARM_QUERY_REQ>((UInt16)CMD_PLAYER.FARM_QUERY_REQ, rqst);
	}
}
public class C2S_FARM_OPEN_REQ : BaseRqst
{
	 public class FarmOpenReqData : IData
	{
        public UInt32 land_id;
    } 
	  public override void execute(IData data)
	{
		FarmOpenReqData datavo = data as FarmOpenReqData;
		// No request is sent when the payload is absent or of a different type.
		if (datavo == null)
		{
			return ;
		}
		FARM_OPEN_REQ rqst = new FARM_OPEN_REQ();
		rqst.land_id=datavo.land_id;
		connection.Send<FARM_OPEN_REQ>((UInt16)CMD_PLAYER.FARM_OPEN_REQ, rqst);
	}
}
public class C2S_FARM_GROW_REQ : BaseRqst
{
	 public class FarmGrowReqData : IData
	{
        public UInt32 land_id;
        public UInt32 item_id;
    } 
	  public override void execute(IData data)
	{
		FarmGrowReqData datavo = data as FarmGrowReqData;
		if (datavo == null)
		{
			return ;
		}
		FARM_GROW_REQ rqst = new FARM_GROW_REQ();
		// Planting needs both the plot and the item that will be grown there.
		rqst.land_id=datavo.land_id;
		rqst.item_id=datavo.item_id;
		connection.Send<FARM_GROW_REQ>((UInt16)CMD_PLAYER.FARM_GROW_REQ, rqst);
	}
}
public class C2S_FARM_HARVEST_REQ : BaseRqst
{
	 public class FarmHarvestReqData : IData
	{
        public UInt32 land_id;
    } 
	  public override void execute(IData data)
	{
		FarmHarvestReqData datavo = data as FarmHarvestReqData;
		if (datavo == null)
		{
			return ;
		}
		FARM_HARVEST_REQ rqst = new FARM_HARVEST_REQ();
		rqst.land_id=datavo.land_id;
		connection.Send<FARM_HARVEST_REQ>((UInt16)CMD_PLAYER.FARM_HARVEST_REQ, rqst);
	}
}
public class C2S_FARM_SPEED_UP_REQ : BaseRqst
{
	 public class FarmSpeedUpReqData : IData
	{
        public UInt32 land_id;
    } 
	  public override void execute(IData data)
	{
		FarmSpeedUpReqData datavo = data as FarmSpeedUpReqData;
		if (datavo == null)
		{
			return ;
		}
		FARM_SPEED_UP_REQ rqst = new FARM_SPEED_UP_REQ();
		rqst.land_id=datavo.land_id;
		connection.Send<FARM_SPEED_UP_REQ>((UInt16)CMD_PLAYER.FARM_SPEED_UP_REQ, rqst);
	}
}
