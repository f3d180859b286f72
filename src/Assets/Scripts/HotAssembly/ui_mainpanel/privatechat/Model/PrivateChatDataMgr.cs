/*
 * Loads, saves and feeds the private chat store. LoadData records the player id in PlayerPrefs,
 * reads that player's JSON history into datas and prunes it. TrySaveData writes the history back,
 * but does nothing until LoadData has run. DataNotice turns server chat notices into PChat_OneChat
 * records, sorts them by time and passes them to PChat_ChatDatas.AddData. The static
 * SendMsgToFriend puts the chat type digit in front of the text, then, depending on SendMsgType,
 * sends it to the server, echoes it locally through DataNotice, or does both.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using proto;
using melbeVo;

/// <summary>
/// 好友聊天记录管理
/// </summary>
public class PrivateChatDataMgr
{
    public enum SendMsgType
    {
        OnlyFriend,//只发送给好友
        OnlyMyself,//自己聊天框显示
        All,//全发送
    }
    /// <summary>
    /// 与每个好友保留的最大消息数量
    /// </summary>
    public const int PER_PLAYER_MAX_MSG_CNT = 100;
    /// <summary>
    /// 是否加载了数据
    /// </summary>
    private bool _dataLoaded = false;
    /// <summary>
    /// 上次保存数据的时间
    /// </summary>
    private float _lastSaveTime;

    /// <summary>
    /// 聊天相关数据
    /// </summary>
    public PChat_ChatDatas datas = new PChat_ChatDatas();

    /// <summary>
    /// 保存玩家ID
    /// </summary>
    /// <param name="id">Identifier.</param>
    private void SavePlayerID(uint id)
    {
		// The id is kept under one fixed key so that GetDataKey can build the per-player key
		// later.
		PlayerPrefs.SetString ("PrivateChatData_PID", id.ToString());
    }

    /// <summary>
    /// 获取玩家ID
    /// </summary>
    /// <returns>The player I.</returns>
    private string GetPlayerID()
    {
		return PlayerPrefs.GetString ("PrivateChatData_PID", string.Empty);
    }

    /// <summary>
    /// 玩家数据key
    /// </summary>
    /// <returns>The data key.</returns>
    private string GetDataKey()
    {
        // For a stored id of 42 the key is "PrivateChatData_42", so each player on the device gets
        // a separate history.
        return string.Format("PrivateChatData_{0}", GetPlayerID());
    }

    /// <summary>
    /// 在登录完成读取完个人信息后执行，读取玩家相关的聊天记录
    /// </summary>
    /// <param name="id">玩家ID.</param>
    public void LoadData(uint id)
    {
        // Saving the id first makes GetDataKey below, and every later save, point at this player's
        // history.
        SavePlayerID(id);

        // With a null default, a missing key comes back as null, which starts an empty store.
        string dataStr = PlayerPrefs.GetString(GetDataKey(), null);
        if (dataStr == null)
        {
            datas = new PChat_ChatDatas();
        }
        else
        {
            datas = UnityEngine.JsonUtility.FromJson<PChat_ChatDatas>(dataStr);
            if (datas == null)
            {
                datas = new PChat_ChatDatas();
            }
        }
        // Drops read records older than a day and recomputes the unread flag without touching the
        // red point.
        datas.CheckData();

        _dataLoaded = true;
    }


    /// <summary>
    /// 保存聊天记录
    /// </summary>
    /// <param name="checkTime">如果为true，session bg或quit 2分钟内的多次保存，只会执行一次</param>
    public void TrySaveData(bool checkTime = false)
    {
        if (!_dataLoaded)
            return;

        // With checkTime, a save within 120 seconds of the previous one is skipped. For example, a
        // last save at 300 s and a call at 380 s gives 80 < 120, so nothing is written. Because
        // _lastSaveTime starts at 0, a checked save in the first 120 seconds after startup is also
        // skipped.
        if(checkTime && Time.realtimeSinceStartup - _lastSaveTime < 120f)
            return;
        _lastSaveTime = Time.realtimeSinceStartup;

        // JsonUtility writes only the public fields of [Serializable] types, which is why the
        // models keep their state in public fields.
        PlayerPrefs.SetString(GetDataKey(), UnityEngine.JsonUtility.ToJson(datas));
    }

    /// <summary>
    /// 好友聊天数据通知，SNS_CHAT_NOTICE 消息
    /// </summary>
    /// <param name="notice">Notice.</param>
    /// <param name="isMy">是否是自己发送的消息，true代表是自己发的消息，false代表是自己收到的消息</param>
    public void DataNotice(SNS_CHAT_NOTICE notice, bool isMy)
    {
        if (notice == null || notice.list == null || notice.list.Count <= 0)
            return;

        var chats = new List<PChat_OneChat>();

        foreach (ChatData chatData in notice.list)
        {
            // Only peer-to-peer chats are stored; other chat types in the notice are ignored.
            if (chatData.type != CHAT_TYPE.P2P)
                continue;
            // When isMy is true, the message is stored as already read. friend always takes the
            // other party's details from the chat data, while sender is the local player when isMy
            // is true and the other party otherwise.
            var chat = new PChat_OneChat()
            {
                time = chatData.time,
                text = chatData.text,
                isNew = !isMy,
                friend = new PChat_Player()
                {
                    id = chatData.player_id,
                    nickname = chatData.player_name,
                    sex = chatData.player_sex,
                    arena_grade = chatData.arena_grade,
                    headUrl = ConvertDataMgr.CheckHeadUrl(chatData.player_headurl),
                },
                sender = new PChat_Player()
                {
                    id = isMy ? GameProxy.m_PlayerInfo.playervo.id : chatData.player_id,
                    nickname = isMy ? GameProxy.m_PlayerInfo.playervo.nickname : chatData.player_name,
                    sex = isMy ? GameProxy.m_PlayerInfo.PlayerSex : chatData.player_sex,
                    arena_grade = isMy ? GameProxy.m_PlayerInfo.playervo.arena_grade : chatData.arena_grade,
                    headUrl = isMy ? GameProxy.m_PlayerInfo.HeadUrl : ConvertDataMgr.CheckHeadUrl(chatData.player_headurl),
                }
            };
            // Strips the type digit from text and sets chatType and showData.
            chat.AnalysisContent(chatData);
            chats.Add(chat);
        }

        if (chats != null && chats.Count > 0)
        {
            //排序
            if (chats.Count > 1)
            {
                // Ascending time order lets AddData append messages chronologically and drop the
                // oldest one when a friend goes over the cap.
                chats.Sort(PChat_OneChat.Cmp);
            }
            //保存聊天数据
            if (datas != null)
            {
                datas.AddData(chats);
            }
        }
    }

    /// <summary>
    /// 向指定玩家发送消息
    /// </summary>
    /// <param name="friend">friend.</param>
    /// <param name="content">Content.</param>
    /// <param name="sendType"></param>
    /// <param name="chatType">Chat type.</param>
    /// <param name="senderIsMe">Sender is me.</param>
    /// <param name="showData">炫耀数据</param>
    public static void SendMsgToFriend(PChat_Player friend, string content, SendMsgType sendType = SendMsgType.All, PChat_OneChat.ChatType chatType = PChat_OneChat.ChatType.Normal, bool senderIsMe = true, ChatData.ShowData showData = null)
    {
        if (friend == null || string.IsNullOrEmpty(content))
            return;

        //在内容前添加类型
        content = ((int)chatType).ToString() + content;

        // The content now carries the type digit: for the default Normal type, "hi" becomes "0hi",
        // and AnalysisContent strips the digit back off. The head URL sent to the server is the
        // local player's when senderIsMe is true, otherwise the friend's.
        if (sendType == SendMsgType.OnlyFriend || sendType == SendMsgType.All)
        {
            //向好友发送
            new C2S_CHAT_rqst().execute(new UI_ChatProxy.UI_ChatData()
            {
                data = new ChatData()
                {
                    type = CHAT_TYPE.P2P,
                    text = content,
                    player_headurl = senderIsMe ? GameProxy.m_PlayerInfo.HeadUrl : friend.headUrl,
                    show_data = showData
                },
                to = friend.id,
            });
        }
        if (sendType == SendMsgType.OnlyMyself || sendType == SendMsgType.All)
        {
            //自己聊天窗口显示内容
            var notice = new SNS_CHAT_NOTICE();
            // The local echo builds a notice from the friend's details, stamped with the current
            // server time, so it goes through the same DataNotice path as server messages.
            notice.list.Add(new ChatData()
            {
                type = CHAT_TYPE.P2P,
                player_id = friend.id,
                player_name = friend.nickname,
                player_sex = friend.sex,
                player_headurl = friend.headUrl,
                text = content,
                time = GameProxy.ServerTimestamp,
                show_data = showData
            });
            // senderIsMe becomes isMy, so an echo of the player's own message is stored as read.
            GameProxy.pChatMgr.DataNotice(notice, senderIsMe);
        }
    }
    /// <summary>
    /// 向指定玩家发送消息
    /// </summary>
    /// <param name="friend">friend.</param>
    /// <param name="content">Content.</param>
    /// <param name="sendType"></param>
    /// <param name="chatType">Chat type.</param>
    /// <param name="senderIsMe">Sender is me.</param>
    /// <param name="showData">炫耀数据</param>
    public static void SendMsgToFriend(proto.Friend friend, string content, SendMsgType sendType = SendMsgType.All, PChat_OneChat.ChatType chatType = PChat_OneChat.ChatType.Normal, bool senderIsMe = true, proto.ChatData.ShowData showData = null)
    {
        if (friend == null || string.IsNullOrEmpty(content))
            return;

        // Converts the protocol friend into a PChat_Player and passes everything to the overload
        // above, which repeats the null and empty checks.
        SendMsgToFriend(new PChat_Player()
        {
            id = friend.id,
            sex = friend.sex,
            nickname = friend.nickname,
            arena_grade = friend.arena_grade,
            headUrl = friend.headurl,
        }, content, sendType, chatType, senderIsMe, showData);
    }
}
