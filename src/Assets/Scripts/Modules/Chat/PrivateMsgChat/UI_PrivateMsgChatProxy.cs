/*
 * Delivers a friend's cached chat messages to the callback set in analysys. toFetchMsg finds the
 * chat entry for the friend held in the detail proxy's initData and dispatches
 * PrivateChatDetail_GetNewChats with its chats. EventQueryRsp, subscribed in OnCreate and removed
 * in OnDispose, receives that event and forwards the list once both the callback and the list are
 * present.
 */
using UnityEngine;
using proto;
using System.Collections.Generic;
using melbeVo;

class UI_PrivateMsgChatProxy : ProxyBasic
{
    /// <summary>
    /// 显示聊天@ UI_PrivateMsgChat.ReadOutMsg
    /// </summary>
    public CallFn<System.Collections.Generic.List<PChat_OneChat>> analysys;
    public UI_PrivateMsgChatProxy(string NAME)
        : base(NAME)
    {
    }

    public override void OnCreate()
    {
        facade.AddEvent(Event_Enum.PrivateChatDetail_GetNewChats.ToString(), EventQueryRsp);
    }
    public override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.PrivateChatDetail_GetNewChats.ToString(), EventQueryRsp);
        return;
    }

    /// <summary>
    /// Reads the list from the first argument, so args must hold at least one element; always
    /// returns true.
    /// </summary>
    private bool EventQueryRsp(object[] args)
    {
        System.Collections.Generic.List<PChat_OneChat> chatSimpleData = args[0] as
        System.Collections.Generic.List<PChat_OneChat>;
        if (analysys != null && chatSimpleData != null)
        {
            analysys(chatSimpleData);
        }
        return true;
    }
    public void toFetchMsg()
    {
        // If no entry matches the friend, nothing is dispatched and the view stays empty.
        var _item = GameProxy.pChatMgr.datas._data.Find(x => x.friendId == TUIPrivateChatDetailProxy.initData.friend.id);
        if(_item!=null)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.PrivateChatDetail_GetNewChats.ToString(), new object[] { _item.chats }));
        }
    }
    public static UI_PrivateMsgChatProxy proxy
    {
        get
        {
            return (UI_PrivateMsgChatProxy)Facade.instance.GetProxy(UI_PrivateMsgChatCommand.NAME);
        }
    }

    UI_PrivateChatDetailProxy _uiPrivateChatDetailProxy;
    protected UI_PrivateChatDetailProxy TUIPrivateChatDetailProxy
    {
        get
        {
            if (_uiPrivateChatDetailProxy == null)
                _uiPrivateChatDetailProxy =
                    (UI_PrivateChatDetailProxy)
                        facade.GetProxy(UI_PrivateChatDetailCommand.NAME);
            return _uiPrivateChatDetailProxy;
        }
    }
}
