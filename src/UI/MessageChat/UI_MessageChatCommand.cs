/*
 * Connects the message-board view to its proxy: the event value's first element is the MessageChat
 * view, which is enabled and given a new mediator on each execute. An empty value array does
 * nothing.
 */
using melbeVo;
using UnityEngine;
internal class UI_MessageChatCommand : CommandBasic
{
    public static string NAME { get { return CMD_Enum.UI_MessageChat.ToString(); } }

    MessageChat _view;
    protected override void OnExecute(IEvent evt)
    {
        if (((object[])evt.GetValue()).Length > 0)
        {
            _view = (MessageChat)((object[])evt.GetValue())[0];
            _view.enabled = true;
            mediator = new UI_MessageChatMediator(_view, NAME);
            mediator.execute(proxy);
        }
    }

    public override void OnCreate()
    {
        proxy = new UI_MessageChatProxy(NAME);
    }

    protected override void OnDispose()
    {

    }
}
