/*
 * Drives the chat room view. execute receives the chat proxy and initialises the view with its
 * room data. Show routes pushed chat messages into the view, resets the recent-room record and
 * sends the enter request for the room type. Disposal sends the leave request unless the static
 * doSwitchAcc flag is set. Show reads _proxy, which only execute assigns, so execute must run
 * before Show.
 */
using proto;
using UnityEngine;
using melbeVo;
using UnityEngine.UI;

public class UI_ChatMediator : MediatorBasic
{
    public static UI_ChatMediator mdr { get { return (UI_ChatMediator)Facade.instance.GetMediator(UI_ChatCommand.NAME); } }
    private UI_Chat _view;
    private UI_ChatProxy _proxy;

    public UI_ChatMediator(ViewBasic view, string NAME): base(view, NAME)
    {
        _view = view as UI_Chat;
    }

    /// <summary>
    /// When true, OnDispose skips the leave request; OnCreate resets it to false for each new
    /// mediator.
    /// </summary>
    public static bool doSwitchAcc = false;
    protected override void OnCreate()
    {
        doSwitchAcc = false;
    }

    protected override void OnDispose()
    {
        if (doSwitchAcc == false)
        {
            leaveChannelItem();
        }
    }
    public override void Show()
    {
        if (_view != null)
        {
            // From here on, every SNS_CHAT_NOTICE list the proxy receives goes to the view's
            // ReadOutMsg.
            _proxy.analysys = _view.ReadOutMsg;
        }
        _proxy.roomIDList_Record.Clear();
        enterChannelItem();
    }


    //进入房间部分
    public void enterChannelItem(uint rommID = 0)
    {
        var sceneType = ((UI_ChatProxy.UI_ChatRoomData)_proxy.data).type;
        DebugTool.LogRed("进入频道 show :: " + mediatorName + " | " + sceneType);
        Image bgImage = null;
        // For each room type, the image named Bgimg on a sibling panel under the view's parent
        // stops taking raycasts and fades to transparent over 0.3 seconds. DANCE and WALK then
        // send an enter request with the given roomID, 0 by default, while TEAM only logs.
        switch (sceneType)
        {
            case Enum_ChatRoomType.DANCE:
                bgImage = view.transform.parent.GetComponentInChildren<UI_CommonSocial>().
                          transform.FindChild("Bgimg").GetComponent<Image>();
                bgImage.raycastTarget = false;
                bgImage.CrossFadeAlpha(0, 0.3f, true);
                _proxy.toEnter_dance(rommID);
                break;
            case Enum_ChatRoomType.WALK:
                bgImage = view.transform.parent.GetComponentInChildren<UI_WalkPet>().
                          transform.FindChild("Bgimg").GetComponent<Image>();
                bgImage.raycastTarget = false;
                bgImage.CrossFadeAlpha(0, 0.3f, true);
                _proxy.toEnter_walk(rommID);
                break;
            case Enum_ChatRoomType.TEAM:
                bgImage = view.transform.parent.GetComponentInChildren<UI_CommonSocial>().
                          transform.FindChild("Bgimg").GetComponent<Image>();
                bgImage.raycastTarget = false;
                bgImage.CrossFadeAlpha(0, 0.3f, true);
                DebugTool.LogError("Enum_ChatRoomType.TEAM");
                break;
            default:
                break;
        }
    }


    //离开房间 部分( 点击关闭按钮)
    public void leaveChannelItem()
    {
        _proxy.toLeave_ChatRoom();
    }

    public override void execute(IProxy proxy)
    {
        _proxy = proxy as UI_ChatProxy;
        var view = this.view as UI_Chat;
        view.InitData(_proxy.data);
    }
}
