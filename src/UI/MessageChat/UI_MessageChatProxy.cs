/*
 * Network side of the message board: it sends leave and query requests and passes the query reply
 * to the analysys callback. It listens for the fetch-back event from OnCreate until OnDispose. A
 * reply whose first argument is not a HomeMessage list, or one that arrives with no callback set,
 * is dropped.
 */
using System.Collections.Generic;
using melbeVo;
using proto;
using UnityEngine;
internal class UI_MessageChatProxy : ProxyBasic
{
    public UI_MessageChatProxy(string NAME)
        : base(NAME)
    {
        
    }

    public override void OnCreate()
    {
        facade.AddEvent(Event_Enum.UI_MessageChat_GET_back.ToString(), MessageChat_FetchBack);
    }

    public override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.UI_MessageChat_GET_back.ToString(), MessageChat_FetchBack);
    }

    bool MessageChat_FetchBack(params object[] args)
    {
        List<HomeMessage> msgs = args[0] as List<HomeMessage>;
        if (analysys != null && msgs != null)
        {
            analysys(msgs);
        }

        // The handler returns true whether or not the reply was used.
        return true;
    }

    public void toSend_Msg(uint playerid, string content)
    {
        C2S_SNS_HOME_MESSAGE_LEAVE_REQ req = new C2S_SNS_HOME_MESSAGE_LEAVE_REQ();
        req.execute(new C2S_SNS_HOME_MESSAGE_LEAVE_REQ.SnsHomeMessageLeaveReqData()
        {
            player_id = playerid,
            text = content
        });
    }

    public void toFetch_Msg(uint playerid)
    {
        DebugTool.LogRed(" 一次性取回留言记录");
        C2S_SNS_HOME_MESSAGE_QUERY_REQ req = new C2S_SNS_HOME_MESSAGE_QUERY_REQ();
        req.execute(new C2S_SNS_HOME_MESSAGE_QUERY_REQ.SnsHomeMessageQueryReqData()
        {
            player_id = playerid
        });
    }

    /// <summary>
    /// Finds the instance registered under the command's name, the name the command creates it
    /// with.
    /// </summary>
    public static UI_MessageChatProxy proxy
    {
        get
        {
            return (UI_MessageChatProxy)Facade.instance.GetProxy(UI_MessageChatCommand.NAME);
        }
    }

    /// <summary>
    /// Set by the mediator to the view's ReadOutMsg and null until then.
    /// </summary>
    public CallFn<List<HomeMessage>> analysys;
}
