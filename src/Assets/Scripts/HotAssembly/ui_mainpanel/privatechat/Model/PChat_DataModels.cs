/*
 * Serializable models for private chat history, kept per friend and stored as JSON by
 * PrivateChatDataMgr. PChat_ChatDatas owns a list of PChat_OneFriendChat, and each of these holds
 * that friend's PChat_OneChat messages in the order they were added. Its own haveNew is recomputed
 * as true when any friend has unread messages. AddData appends incoming messages and dispatches
 * chat events, and CheckData drops day-old records unless they are unread. MarkRead clears the
 * unread flags, and CheckNew(true) pushes the unread state to the home chat button's red point.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using proto;
using melbeVo;

/// <summary>
/// 所有玩家聊天数据
/// </summary>
[Serializable]
public class PChat_ChatDatas
{
    /// <summary>
    /// 是否有聊天消息
    /// </summary>
    public bool haveNew = false;
    /// <summary>
    /// 所有好友聊天数据
    /// </summary>
    public List<PChat_OneFriendChat> _data = new List<PChat_OneFriendChat>();

    /// <summary>
    /// 检查数据
    /// </summary>
    public void CheckData()
    {
        //刷新is new标记
        CheckNew();

        // CheckNew has already run even when there is no data, so haveNew resets to false in that
        // case. The removal below drops a friend only when its last message is older than the
        // deadline and it has nothing unread. A friend with an empty chats list has no lastChat
        // and is kept.
        if (_data == null || _data.Count <= 0)
            return;

        //取服务器24小时前的时间戳
		long deadLine = GameProxy.ServerTimestamp - 3600*24;

        //清除24小时前的聊天记录
        _data.RemoveAll(x => x.lastChat!=null && !x.haveNew && x.lastChat.time < deadLine);

        if (_data == null || _data.Count <= 0)
            return;

        //检查每个好友的聊天数据
        foreach (PChat_OneFriendChat data in _data)
        {
            // The friends that remain then lose their own old messages, except those still marked
            // new.
            data.CheckData();
        }
    }

    /// <summary>
    /// 增加数据
    /// </summary>
    /// <param name="data">Data.</param>
    public void AddData(List<PChat_OneChat> data)
    {
        if (data == null || data.Count <= 0)
            return;

        // This value is overwritten by CheckNew(true) at the end, which recomputes the flag from
        // all friends.
        haveNew = true;

        //处理聊天数据
        foreach (PChat_OneChat chat in data)
        {
            // Friends are matched by chat.friend.id, the other party, so messages sent to and
            // received from one player share one PChat_OneFriendChat. A later chat in the same
            // batch finds a friend entry created earlier in that batch.
            PChat_OneFriendChat friendChat = _data.Find(x => x.friendId == chat.friend.id);
            if (friendChat == null)
            {
                //之前与该好友没有聊天数据，创建新的
                friendChat = new PChat_OneFriendChat();
                friendChat.friendId = chat.friend.id;
                // A conversation opened by the local player starts without the unread flag.
                friendChat.haveNew = chat.sender.id == GameProxy.m_PlayerInfo.playervo.id ? false : true;
                friendChat.chats.Add(chat);
                _data.Add(friendChat);
                //发送与好友首聊天的消息事件
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PrivateChat_NewChatNotice.ToString(), new object[] { chat, true }));
            }
            else
            {
                if (chat.sender.id != GameProxy.m_PlayerInfo.playervo.id)
                    friendChat.haveNew = true;
                friendChat.chats.Add(chat);
                // DataNotice sorts the messages by time before they arrive here, so index 0 is the
                // oldest. Adding a friend's 101st message removes the first one, which keeps 100.
                if (friendChat.chats.Count > PrivateChatDataMgr.PER_PLAYER_MAX_MSG_CNT)
                {
                    //消息数量超过限制，去掉最早的一条
                    friendChat.chats.RemoveAt(0);
                }
                //发送新聊天消息事件
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PrivateChat_NewChatNotice.ToString(), new object[] { chat, false }));
            }
        }

        // Recomputes haveNew from every friend and updates the home red point.
        CheckNew(true);
    }

    /// <summary>
    /// 检查未读取标记
    /// </summary>
    /// <param name="setRedPoint"></param>
    public void CheckNew(bool setRedPoint = false)
    {
        // haveNew ends up true as soon as one friend has unread messages.
        haveNew = false;

        foreach (PChat_OneFriendChat data in _data)
        {
            if (data.haveNew)
            {
                haveNew = true;
                break;
            }
        }

        if (setRedPoint)
            SetRedPoint();
    }

    /// <summary>
    /// 保存聊天数据后，修改首页聊天按钮的红点状态
    /// </summary>
    public void SetRedPoint()
    {
        //首页聊天按钮的红点
        ClientRedPoint.RedPointData homeData = new ClientRedPoint.RedPointData();
        // When nothing is unread, the RedPointData is sent with its default type.
        if (haveNew)
            homeData.type = ClientRedPoint.RedPointType.Red;
        Facade.instance.DispatchEvent(new GameEvent(UI_HomeNode.NodeEventType.ChangeTipState.ToString(), new object[] { "PrivateChat", homeData }));
    }

    /// <summary>
    /// 将好友聊天框的new标记改为false
    /// </summary>
    /// <param name="friendId"></param>
    public void MarkRead(uint friendId)
    {
        if (_data == null || _data.Count <= 0)
            return;
        PChat_OneFriendChat chat = _data.Find(x => x.friendId == friendId);
        if (chat == null)
            return;
        // The red point refresh and the refresh event fire only when MarkRead actually cleared a
        // flag.
        if (chat.MarkRead())
        {
            CheckNew(true);
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.PrivateChat_RefreshNewFlag.ToString()));
        }
    }

    /// <summary>
    /// 按最新聊天时间排序
    /// </summary>
    public void Sort()
    {
        if (_data == null || _data.Count <= 1)
            return;

        //排排序
        _data.Sort(Cmp);
    }
    private static int Cmp(PChat_OneFriendChat a, PChat_OneFriendChat b)
    {
        // Negating CompareTo puts friends with unread messages first, and among the rest the newer
        // last message comes first. When either side has no lastChat, the pair counts as equal.
        if (a.haveNew != b.haveNew)
            return -a.haveNew.CompareTo(b.haveNew);
        if (a.lastChat != null && b.lastChat != null)
            return -a.lastChat.time.CompareTo(b.lastChat.time);
        return 0;
    }
}

/// <summary>
/// 与一个好友的聊天数据
/// </summary>
[Serializable]
public class PChat_OneFriendChat
{
    /// <summary>
    /// 好友ID
    /// </summary>
    public uint friendId;
    /// <summary>
    /// 是否有新未读取的信息
    /// </summary>
    public bool haveNew = false;
    /// <summary>
    /// 与该好友的聊天数据
    /// </summary>
    public List<PChat_OneChat> chats = new List<PChat_OneChat>();

    public PChat_OneChat lastChat
    {
        get
        {
            // lastChat is the last message appended, which is the newest as long as messages are
            // added in time order.
            if (chats == null || chats.Count <= 0)
                return null;
            return chats[chats.Count - 1];
        }
    }

    /// <summary>
    /// 检查聊天记录是否合规
    /// </summary>
    public void CheckData()
    {
        // The removal below also keeps unread messages, however old they are.
        if (chats == null || chats.Count <= 0)
            return;

        //取服务器24小时前的时间戳
		long deadLine =GameProxy.ServerTimestamp -  3600*24;

        //清除24小时前的聊天记录
        chats.RemoveAll(x => x.time < deadLine && !x.isNew);
    }

    /// <summary>
    /// 设置已读取
    /// </summary>
    public bool MarkRead()
    {
        // result reports whether any flag went from true to false, either the friend's haveNew or
        // any message's isNew.
        bool result = false;

        if (haveNew)
        {
            haveNew = false;
            result = true;
        }

        if (chats == null || chats.Count <= 0)
            return result;
        foreach (PChat_OneChat chat in chats)
        {
            if (chat.isNew)
            {
                chat.isNew = false;
                result = true;
            }
        }
        return result;
    }
}

/// <summary>
/// 玩家信息
/// </summary>
[Serializable]
public class PChat_Player
{
    public uint id;//唯一ID
    public string nickname = string.Empty;//昵称
    public SEX sex = SEX.Man;//性别
    public string headUrl = string.Empty;//头像
    public int arena_grade = 1;//竞技场段位
}

/// <summary>
/// 单条聊天数据
/// </summary>
[Serializable]
public class PChat_OneChat
{
    /// <summary>
    /// The integer value of the enum is the digit that SendMsgToFriend puts in front of text and
    /// that AnalysisContent reads back.
    /// </summary>
    public enum ChatType
    {
        Normal,//普通消息
        Challenge,//向对方发起挑战
        ChallengeWait,//己方发起向对方挑战，还未接收
        GroupTeam,
    }
    /// <summary>
    /// 聊天时间
    /// </summary>
    public long time;
    /// <summary>
    /// 是否有新未读取的信息
    /// </summary>
    public bool isNew = false;
    /// <summary>
    /// 聊天对象
    /// </summary>
    public PChat_Player friend = new PChat_Player();
    /// <summary>
    /// 发送人
    /// </summary>
    public PChat_Player sender = new PChat_Player();
    /// <summary>
    /// 聊天内容
    /// </summary>
    public string text = string.Empty;
    public ChatType chatType = ChatType.Normal;
    public ShowData showData;

    /// <summary>
    /// 解包text内容
    /// </summary>
    /// <param name="chatData"></param>
    public void AnalysisContent(ChatData chatData)
    {
        // show_data is copied into a new ShowData only when it is present; otherwise showData
        // keeps its previous value.
        if (chatData.show_data != null)
        {
            showData = new ShowData()
            {
                map_id = chatData.show_data.map_id,
                team_id = chatData.show_data.team_id,
            };

        }
        if (string.IsNullOrEmpty(text))
        {
            chatType = ChatType.Normal;
            return;
        }
        //第一个字符为0~9，代表聊天类型
        if (text[0] >= 48 && text[0] <= 57)
        {
            // Characters 48 to 57 are '0' to '9'. For the text "1abc", chatType becomes Challenge
            // and text becomes "abc". Text that starts with a letter stays whole and is treated as
            // Normal.
            chatType = (ChatType)(text[0] - 48);
            text = text.Substring(1);
        }
        else
        {
            chatType = ChatType.Normal;
        }
    }

    public static int Cmp(PChat_OneChat a, PChat_OneChat b)
    {
        // Orders messages by ascending time; DataNotice uses it before calling AddData.
        return a.time < b.time ? -1 : 1;
    }

    [Serializable]
    public class ShowData
    {
        public uint map_id;
        public uint team_id;

    }

}
