/*
 * Opens the chat room view for the room type carried by the triggering event. It stores that type
 * in the command's proxy, then loads the room prefab on first use or reuses the existing view.
 * Each time it wraps the view in a new mediator and hands that mediator the proxy.
 */
using UnityEngine;
using UnityEngine.UI;
using proto;
using melbeVo;

public class UI_ChatCommand : CommandBasic
{
    public static string NAME { get { return CMD_Enum.UI_Chat.ToString(); } }


    protected override void OnExecute(IEvent evt)
    {
        DebugTool.LogPurple("----------------------进入聊天室!");
        if (evt.GetValue() == null)
        {
            DebugTool.LogError("进入聊天室出错!");
            return;
        }
        // The event value must be an object array whose first element is an Enum_ChatRoomType. The
        // mediator later reads this type back from proxy.data.
        roomType = (Enum_ChatRoomType)((object[])evt.GetValue())[0];
        Debug.Log(string.Format("进入聊天室{0}!", roomType));
        proxy.data = new UI_ChatProxy.UI_ChatRoomData { type = roomType };
        if (view == null)
        {
            DebugTool.LogYellow("初次进入");
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_ChatRoom", (back) =>
            {
                var container = GameConfig.CANVAS.gameObject;
                view = UGUItools.createCompByPrefab<UI_Chat>(back, container);
                var mdr = new UI_ChatMediator(view, NAME);
                mediator = mdr;
                mdr.execute(proxy);
            });
        }
        else
        {
            DebugTool.LogYellow("二次进入");
            var mdr = new UI_ChatMediator(view, NAME);
            mediator = mdr;
            mdr.execute(proxy);
        }
    }
    public override void OnCreate() { proxy = new UI_ChatProxy(NAME);  }

    protected override void OnDispose()
    {
        view = null;
        DebugTool.LogRed(string.Format("destroy command: {0}, view: {1} ,mdr: {2} , proxy: {3}", NAME, view, mediator, proxy));
    }

    /// <summary>
    /// Static, so every instance of this command shares a loaded view and reuses it on later
    /// executions.
    /// </summary>
    private static UI_Chat view;
    private Enum_ChatRoomType roomType;
}
