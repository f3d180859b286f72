/*
 * Connects the private chat view to its proxy. execute binds the proxy's analysys callback to the
 * view's ReadOutMsg, and only then asks the proxy to fetch, so the fetched batch reaches the view.
 */
using UnityEngine;
using melbeVo;

class UI_PrivateMsgChatMediator : MediatorBasic
{
    private UI_PrivateMsgChat _view;
    private UI_PrivateMsgChatProxy _proxy;
    public UI_PrivateMsgChatMediator(UI_PrivateMsgChat view, string NAME)
        : base(view, NAME)
    {
        _view = view;
    }
    protected override void OnCreate()
    {
        return;
    }
    protected override void OnDispose()
    {
        return;
    }
    public override void execute(IProxy proxy)
    {
        _proxy = proxy as UI_PrivateMsgChatProxy;
        if (_view != null)
        {
            _proxy.analysys = _view.ReadOutMsg;
            _proxy.toFetchMsg();
        }
    }
}
