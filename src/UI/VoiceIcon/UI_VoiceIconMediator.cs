/*
 * Only keeps the view typed as UI_VoiceIcon; its lifecycle hooks and execute do nothing.
 */
using proto;
using UnityEngine;
using melbeVo;
using UnityEngine.UI;

class UI_VoiceIconMediator : MediatorBasic
{
    private UI_VoiceIcon _view;

    public UI_VoiceIconMediator(ViewBasic view,string NAME): base(view, NAME)
    {
        _view = view as UI_VoiceIcon;
    }

    protected override void OnCreate()
    {
    }

    protected override void OnDispose()
    {
    }
    public override void execute(IProxy proxy)
    {
    }
}
