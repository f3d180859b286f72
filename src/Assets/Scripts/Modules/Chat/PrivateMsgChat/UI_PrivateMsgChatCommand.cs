/*
 * Creates the private chat proxy when the command is created. When executed with the view as the
 * first element of the event's object array, it enables that view and runs a new mediator over the
 * proxy.
 */
using UnityEngine;
using melbeVo;

class UI_PrivateMsgChatCommand : CommandBasic
{
    UI_PrivateMsgChat _view;
    public static new string NAME
    {
        get
        {
            return CMD_Enum.UI_PrivateMsgChat.ToString();
        }
    }
    public override void OnCreate()
    {
        proxy = new UI_PrivateMsgChatProxy(NAME);
    }
    protected override void OnExecute(IEvent evt)
    {
        if ((evt.GetValue() as object[]).Length > 0)
        {
            _view = (evt.GetValue() as object[])[0] as UI_PrivateMsgChat;
            _view.enabled = true;
            mediator = new UI_PrivateMsgChatMediator(_view, NAME);
            mediator.execute(proxy);
        }
    }
    protected override void OnDispose()
    {
        return;
    }
}
