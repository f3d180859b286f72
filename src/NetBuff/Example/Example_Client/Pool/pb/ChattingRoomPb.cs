/*
 * Builders for chat room requests (enter, leave, send message), each sending one protobuf request
 * and logging a short line afterwards.
 */
using System;

using UnityEngine;
using proto;

public class C2S_CHAT_ENTER_rqst : BaseRqst
{
	  public class SNS_Enter_Room_VO : IData
	{
        public uint id;
        /// <summary>
        /// Without an explicit type, entering targets the world room.
        /// </summary>
        public  SNS_ROOM_TYPE type = SNS_ROOM_TYPE.R_WORLD;
    } 
	  public override void execute(IData data)
	{
		// A direct cast, so a payload of another type throws InvalidCastException instead of being
		// skipped.
		SNS_Enter_Room_VO datavo = (SNS_Enter_Room_VO)data ;
		 SNS_ENTER_ROOM_REQ rqst = new SNS_ENTER_ROOM_REQ();
		 rqst.id=datavo.id;
		 rqst.type=datavo.type;
		connection.Send<SNS_ENTER_ROOM_REQ>((UInt16)CMD_PLAYER.SNS_ENTER_ROOM_REQ, rqst);
		DebugTool.LogYellow( "进入聊天室") ;
	}
}
public class C2S_CHAT_LEAVE_rqst : BaseRqst
{
	  public override void execute()
	{
		 SNS_LEAVE_ROOM_REQ rqst = new SNS_LEAVE_ROOM_REQ();
		connection.Send<SNS_LEAVE_ROOM_REQ>((UInt16)CMD_PLAYER.SNS_LEAVE_ROOM_REQ, rqst);
		DebugTool.LogYellow( "离开聊天室") ;
	}
}
public class C2S_CHAT_rqst : BaseRqst
{
	  public override void execute(IData data)
	{
		UI_ChatProxy.UI_ChatData datavo = (UI_ChatProxy.UI_ChatData)data ;
		 SNS_CHAT_REQ rqst = new SNS_CHAT_REQ();
		 rqst.data=datavo.data;
         // The recipient is nullable and is written only when it has a value; otherwise the
         // request's to field keeps its default.
         if (datavo.to != null)
         {
             rqst.to=datavo.to.Value;
         }
		connection.Send<SNS_CHAT_REQ>((UInt16)CMD_PLAYER.SNS_CHAT_REQ, rqst);
		DebugTool.LogYellow( "聊天请求") ;
	}
}
