/*
 * Connects a MessageChat view to UI_MessageChatProxy. execute sets the view's ReadOutMsg as the
 * proxy's callback and then requests the board of UI_EmailProxy.msgChatPlayerID. The callback is
 * set before the fetch so the reply has a receiver; with no view, no request is sent.
 */
using proto;
using melbeVo;
using UnityEngine;
internal class UI_MessageChatMediator : MediatorBasic
{
    MessageChat _view;
    UI_MessageChatProxy _proxy;

    public UI_MessageChatMediator(MessageChat view, string nAME)
        : base(view, nAME)
    {
        _view = view;
    }

    protected override void OnCreate()
    {
    }

    protected override void OnDispose()
    {

    }

    public override void execute(IProxy proxy)
    {
        _proxy = proxy as UI_MessageChatProxy;
        if (_view != null)
        {
            _proxy.analysys = _view.ReadOutMsg;
            _proxy.toFetch_Msg(UI_EmailProxy.msgChatPlayerID);//拉取留言板消息
        }
    }
}
