/*
 * Message and tip display helpers. The static Send methods record a message type (0 simple, 1
 * alert, 2 confirm) and callbacks in static fields, then execute the SystemModle command with the
 * content as its only argument. Alert instead uses this instance's immediate-mode GUI window,
 * which OnGUI draws while toShowMsg is set. ShowTips loads the tip prefab once, then instantiates
 * a UI_AlphaTips on each call. CheckNetWorkState decides from network reachability whether and how
 * a callback runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using melbeVo;
using AssetBundles;

public class MessageBox : ViewBasic
{
    /// <summary>
    /// These are static, so each Send call replaces the callbacks stored by the previous one.
    /// </summary>
    public static Action s_OKCallback = null;
    public static Action s_CancelCallback = null;
    public static int msgType = 0;

    public static CallFn CleanMessageBox = null;
    /// <summary>
    /// 消息框宽度
    /// </summary>
    int wid = 200;
    /// <summary>
    /// 消息框高度
    /// </summary>
    int hei = 100;

    /// <summary>
    /// 消息框x坐标
    /// </summary>
    float posX = 0;
    /// <summary>
    /// 消息框y坐标
    /// </summary>
    float posY = 0;

    public Rect windowRect;
    bool toShowMsg = false;
    string _content;
    Action _callback_alert = null;
    static GameObject alphaTipGo;
    /// <summary>
    /// Set in GameAwake, so Alert needs a MessageBox to have awoken first.
    /// </summary>
    private static MessageBox s_instance;

    static Action apc, apd;


    protected override void GameAwake()
    {
        s_instance = this;
    }

    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
    }

    protected override void GameUpdate()
    {
    }

    public void ToStart(string content, Action callback)
    {
        _content = content;
        _callback_alert = callback;

        // Centres the window: on a screen 1080 pixels wide, posX is (1080 - 200) / 2 = 440.
        posX = (Screen.width - wid) / 2f;
        posY = (Screen.height - hei) / 2f;
        windowRect = new Rect(posX, posY, wid, hei);

        toShowMsg = true;
    }

    void OnGUI()
    {
        // OnGUI runs on every GUI event, so the window is redrawn until a button clears toShowMsg.
        // Keeping the returned rect preserves any drag.
        if (toShowMsg)
            windowRect = GUILayout.Window(0, windowRect, afterWindowShow,
                ConvertDataMgr.GetTextByID("809"), GUILayout.Width(wid), GUILayout.Height(hei));
    }

    void afterWindowShow(int windowID)
    {
        // Only the top tenth of the window, 10 of its 100 pixels, acts as the drag handle.
        GUI.DragWindow(new Rect(0, 0, wid, hei * 0.1f));
        GUI.BeginGroup(new Rect(0, 0, wid, hei));

        GUILayout.Label(_content);
        GUILayout.BeginHorizontal();
        if (GUILayout.Button(ConvertDataMgr.GetTextByID("178")))
        {
            print("ok");
            toShowMsg = false;
            // The callback is cleared after use, so it fires only once.
            if (_callback_alert != null)
            {
                _callback_alert();
                _callback_alert = null;
            }
        }
        if (GUILayout.Button(ConvertDataMgr.GetTextByID("722")))
        {
            print("cancle");
            toShowMsg = false;
            // Cancel discards the callback without calling it.
            _callback_alert = null;
        }
        GUILayout.EndHorizontal();
        GUI.EndGroup();
    }

    public static void SendSimpleMsg(string content, Action callback = null)
    {
        msgType = 0;
        s_OKCallback = callback;

        Facade.instance.ExecuteCmd(new CEvent(CMD_Enum.SystemModle.ToString(), new object[] { content }));
    }

    public static void HiddenMsgBox()
    {
        if (GameConfig.MESSAGE_BOX_CANVAS_2D != null)
        {
            // Hides every child of the message box canvas without destroying any of them.
            for (int i = 0; i < GameConfig.MESSAGE_BOX_CANVAS_2D.transform.childCount; i++)
            {
                GameConfig.MESSAGE_BOX_CANVAS_2D.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public static void SendAlertMsg(string content, Action callback = null, Action cancelCallback = null)
    {
        DebugTool.LogYellow("SendAlertMsg");
        msgType = 1;
        s_OKCallback = callback;
        s_CancelCallback = cancelCallback;

        Facade.instance.ExecuteCmd(new CEvent(CMD_Enum.SystemModle.ToString(), new object[] { content }));
    }

    public static void SendConfirmMsg(string content, Action okCallback = null, Action cancelCallback = null)
    {
        DebugTool.LogYellow("SendConfirmMsg");
        msgType = 2;
        s_OKCallback = okCallback;
        s_CancelCallback = cancelCallback;

        Facade.instance.ExecuteCmd(new CEvent(CMD_Enum.SystemModle.ToString(), new object[] { content }));
    }

    public static void ShowTips(string tips, GameObject parent, Vector2 init_pos = default(Vector2), bool is_alpha = true, float wait_time = 0, bool is_scale = false, bool is_fade_in = false)
    {
        // The prefab is cached in alphaTipGo after the first load. Calls made before that load
        // finishes each start a load of their own.
        if (alphaTipGo == null)
        {
            AssetBundleManager.StartCoroutine(loadTips(tips, parent, init_pos, is_alpha, wait_time, is_scale, is_fade_in), string.Empty);
        }
        else
        {
            CreateOneTips(tips, parent, init_pos, is_alpha, wait_time, is_scale, is_fade_in);
        }
    }

    static IEnumerator loadTips(string tips, GameObject parent, Vector2 init_pos, bool is_alpha = true, float wait_time = 0, bool is_scale = false, bool is_fade_in = false)
    {
        yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(Enum_Bundle.ui_bundle.ToString(), "UI_AlphaTips", obj =>
        {
            alphaTipGo = obj;
            CreateOneTips(tips, parent, init_pos, is_alpha, wait_time, is_scale, is_fade_in);
        }), string.Empty);
    }

    private static void CreateOneTips(string _tips, GameObject parents, Vector2 init_pos, bool is_alpha = true, float wait_time = 0, bool is_scale = false, bool is_fade_in = false)
    {
        UI_AlphaTips tipShow = UGUItools.createCompByPrefab<UI_AlphaTips>(alphaTipGo, parents);
        tipShow.transform.localPosition = init_pos;
        // Reset so the tip appears upright and at unit scale under any parent.
        tipShow.transform.rotation = Quaternion.Euler(Vector3.zero);
        tipShow.transform.localScale = Vector3.one;

        // The fade-in path ignores is_alpha and wait_time and passes 0 instead.
        if (is_fade_in)
        {
            tipShow.FadeInOut(_tips, 0);
        }
        else
        {
            tipShow.ShowTips(_tips, is_alpha, wait_time);
        }
    }

    public static void Alert(string msg, Action callback = null)
    {
        // The wrapper nulls callback after calling it, so it runs at most once.
        s_instance.ToStart(msg, () =>
        {
            print("done");
            if (callback != null)
            {
                callback();
                callback = null;
            }
        });
    }

    public static void CheckNetWorkState(Action callback, int part = 0)
    {
        NetworkReachability networkState = Application.internetReachability;
        DebugTool.LogCyan("networkState: " + networkState);
        // Only three reachability states are handled. With no network, both buttons quit the app.
        // On cellular data the player is asked, and callback runs only on OK. On a local network,
        // callback runs at once.
        switch (networkState)
        {
            case NetworkReachability.NotReachable:
                DebugTool.LogCyan("无网络，只能退出游戏!");

                SendAlertMsg(ConvertDataMgr.VeryfyLocalLanguage("1001"),
                    () => { Application.Quit(); },
                    () => { Application.Quit(); });
                break;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                DebugTool.LogCyan("cellular环境中， 询问后加载");

                SendAlertMsg(ConvertDataMgr.VeryfyLocalLanguage("1002"),
                        () =>
                        {
                            if (callback != null)
                            {
                                callback();
                                callback = null;
                            }
                        },
                        null);
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                DebugTool.LogCyan("wifi环境中， 直接加载");

                if (callback != null)
                {
                    callback();
                    callback = null;
                }
                break;
        }
    }
}
