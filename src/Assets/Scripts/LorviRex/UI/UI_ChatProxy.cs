/*
 * Holds the chat client state and talks to the server for it. The send, enter and leave methods
 * build request objects and execute them. Replies arrive as facade events, whose handlers OnCreate
 * registers and OnDispose removes. The enter-room reply stores the room list sorted by id, picks
 * out the current room, keeps the last two distinct rooms in roomIDList_Record and announces the
 * entry through the facade. Pushed chat lists go to the analysys callback, which the mediator
 * points at the view.
 */
using proto;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using melbeVo;

public class UI_ChatProxy : ProxyBasic
{
    //公共数据
    public class UI_ChatRoomData : IData
    {
        public Enum_ChatRoomType type;
    }
    //输入聊天框数据
    public class UI_ChatData : IData
    {
        public ChatData data;
        public uint? to;
    }

    public static UI_ChatProxy proxy { get { return (UI_ChatProxy)Facade.instance.GetProxy(UI_ChatCommand.NAME); } }

    public UI_ChatProxy(string NAME) : base(NAME)
    {
    }

    public override IData data{get{return base.data;}set{base.data = value;}}
    public RoomData myroomData;
    public List<RoomData> roomList;
    /// <summary>
    /// Holds at most two rooms, oldest first; addInRecord maintains it and the mediator's Show
    /// clears it.
    /// </summary>
    public List<RoomData> roomIDList_Record = new List<RoomData>();

    /// <summary>
    /// Receives each pushed chat list. It stays null until a mediator's Show sets it, and pushes
    /// that arrive while it is null are dropped.
    /// </summary>
    public CallFn<List<ChatData>> analysys;

    //向服务器发送数据
    public void toSend_Chat(CHAT_TYPE ctype, string textcontent, uint teamid = 0, string map_id = "0")
    {
        var req = new C2S_CHAT_rqst();
        var chatData = new ChatData();
        chatData.type = ctype;
        chatData.text = textcontent;
        // show_data is attached only for a non-zero team id, and only then is map_id parsed.
        // uint.Parse throws on text that is not an unsigned number; the default "0" parses to 0.
        if(teamid != 0)
        {
            chatData.show_data = new ChatData.ShowData { team_id = teamid , map_id = uint.Parse(map_id) };
        }
        req.execute(new UI_ChatData { data = chatData });
        DebugTool.LogWhite(string.Format("聊天发送 chatContent:{0}", textcontent));
    }

    //分两类  舞蹈
    public void toEnter_dance(uint roomID = 0)
    {
        var sendMsg = new C2S_CHAT_ENTER_rqst();
        sendMsg.execute(new C2S_CHAT_ENTER_rqst.SNS_Enter_Room_VO { id = roomID, type = SNS_ROOM_TYPE.DANCE });
    }
    //宠物遛弯  传入参数  room_id  room_type
    public void toEnter_walk(uint roomID = 0)
    {
        var sendMsg = new C2S_CHAT_ENTER_rqst();
        sendMsg.execute(new C2S_CHAT_ENTER_rqst.SNS_Enter_Room_VO { id = roomID, type = SNS_ROOM_TYPE.WALK });
    }
    //switch本服或跨服
    public void switchToEnter(uint room_id, SNS_ROOM_TYPE roomType)
    {
        // Unlike toEnter_dance and toEnter_walk, the caller chooses the room type here.
        var sendMsg = new C2S_CHAT_ENTER_rqst();
        sendMsg.execute(new C2S_CHAT_ENTER_rqst.SNS_Enter_Room_VO { id = room_id, type = roomType });
    }
    //离开房间
    public void toLeave_ChatRoom()
    {
        var sendMsg = new C2S_CHAT_LEAVE_rqst();
        sendMsg.execute();
    }
    public void addInRecord(RoomData room)
    {
        // Adds a room only if no entry has the same id, then drops the oldest when the list
        // exceeds two. Example: [A, B] plus C becomes [A, B, C] and then [B, C], while [A, B] plus
        // B stays [A, B].
        var existed = false;
        for (int i = 0; i < roomIDList_Record.Count; i++)
        {
            if (roomIDList_Record[i].id == room.id)
            {
                existed = true;
                break;
            }
        }
        if (existed == false)
        {
            roomIDList_Record.Add(room);
        }
        if (roomIDList_Record.Count > 2)
        {
            roomIDList_Record.RemoveAt(0);
        }
    }

    /// <summary>
    /// 聊天的返回
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    //聊天的返回    进入房间  返回
    private bool EnterRoom_callbackHandler(object[] args)
    {
        var msg = (SNS_ENTER_ROOM_RSP)args[0];
        // roomList refers to the same list object as msg.room_list, so the sort below also
        // reorders the list the loop walks.
        roomList = msg.room_list;
        //由于返回过来的数据 房间id不是1 2 3的序列  所以在这里将所以主播按照房间id从低到高排序
        roomList.Sort((a, b)=>{ return  (a.id < b.id ? -1 : 1);  });

        for (int i = 0; i < msg.room_list.Count; i++)
        {
            var room = msg.room_list[i];
            // The room whose id equals the reply's id becomes the current room.
            if (msg.id == room.id)
            {
                myroomData = room; 
                DebugTool.LogWhite(string.Format("当前在 room , id : {0} , room count : {1}", room.id , msg.room_list.Count));
                break;
            }
        }
        addInRecord(myroomData);//将房间信息加入缓存
        facade.DispatchEvent(new GameEvent(Event_Enum.Chat_Room_Entered.ToString(), new object[] { myroomData }));
        // The rank update is dispatched only when the reply carries a non-empty ranking.
        if(msg.ranking != null && msg.ranking.Count > 0)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.TrainerRank_UpdateRankData.ToString(), new object[] { msg.ranking }));
        }
        DebugTool.LogCyan(string.Format("enter room , id : {0} , room count : {1}", myroomData.id, msg.room_list.Count));
        return true;
    }
    /// <summary>
    /// 离开房间的返回
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    private bool LeaveRoom_callbackHandler(object[] args)
    {
        DebugTool.LogWhite("LeaveRoom_callbackHandler");
        return true;
    }
    /// <summary>
    /// 聊天信息的推送
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    private bool Notice_callbackHandler(object[] args)
    {
        var msg = (SNS_CHAT_NOTICE)args[0];
        var datas = msg.list;
        // Both the callback and the list must be non-null; otherwise the push is ignored.
        if (analysys != null && datas != null)
        {
            analysys(datas);
        }
        return true;
    }
    /// <summary>
    /// 这里获取访问通过C#注册的聊天事件
    /// </summary>
    public override void OnCreate()
    {
        DebugTool.LogRed(" OnCreate :: UI_ChatProxy");
        facade.AddEvent(Event_Enum.UI_Chat_EnterRoom_back.ToString(), EnterRoom_callbackHandler);
        facade.AddEvent(Event_Enum.UI_Chat_LeaveRoom_back.ToString(), LeaveRoom_callbackHandler);
        facade.AddEvent(Event_Enum.UI_Chat_Notice_back.ToString(), Notice_callbackHandler);
    }
    /// <summary>
    /// 访问聊天事件的销毁
    /// </summary>
    public override void OnDispose()
    {
        // Removes the same three handler references that OnCreate added, so the proxy stops
        // reacting to chat replies after disposal.
        facade.RemoveEvent(Event_Enum.UI_Chat_EnterRoom_back.ToString(), EnterRoom_callbackHandler);
        facade.RemoveEvent(Event_Enum.UI_Chat_LeaveRoom_back.ToString(), LeaveRoom_callbackHandler);
        facade.RemoveEvent(Event_Enum.UI_Chat_Notice_back.ToString(), Notice_callbackHandler);
    }
}
