/*
 * Bridges the game to an Android activity through Unity's AndroidJavaObject: GameStart caches the
 * current activity in a static field, and the static login, account-switch, splash and voice
 * methods call named Java methods on it, returning early while it is null, which is always so off
 * Android. Replies arrive through the public one-string instance methods, which update the shared
 * static UI fields or dispatch GameEvents on the facade. Voice text shows only after setOutputText
 * supplies the input field and placeholder.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class SDK_PluginMgr : ViewBasic
{
    /// <summary>
    /// Shared by all instances and assigned at most once per run, by initializeAndroidObject; every
    /// Java call goes through it.
    /// </summary>
    static AndroidJavaObject playerActivityContext;
    /// <summary>
    /// _resultText and _placeHolder stay null until setOutputText runs; each writer checks them for
    /// null first.
    /// </summary>
    static InputField _resultText;
    static Text _placeHolder;
    static Text _gps;

    [SerializeField]
    bool showGPS = true;

    protected override void GameAwake()
    {
        if (showGPS)
        {
            // Looks up the GPS label under the loading canvas; because _gps is static, the last
            // instance to wake decides which label is used.
            _gps = GameConfig.CANVAS_FOR_LOADING_NO_CAMERA_2D.transform.FindChild("GPS").GetComponent<Text>();
        }
    }

    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
        initializeAndroidObject();
    }

    protected override void GameUpdate()
    {
    }

    static void initializeAndroidObject()
    {
        // The null check means repeated calls, such as the one from StartVoiceRecognition, fetch
        // the activity only once.
        if (Application.platform == RuntimePlatform.Android && playerActivityContext == null)
        {
            // The using block disposes the UnityPlayer class handle after currentActivity is read;
            // the activity object itself is kept.
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                playerActivityContext = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            }
            // Runs right after caching, because DoHideAndroidSplash does nothing while the context
            // is null.
            DoHideAndroidSplash();
        }
    }

    public static void StartLocation()
    {
        if (playerActivityContext == null)
            return;
    }

    public static double GetDistance(double lat_a, double lon_a, double lat_b, double lon_b)
    {
        DebugTool.LogRed("同步计算得到两点间的距离");

        if (Application.platform == RuntimePlatform.Android)
        {
            return 0;
        }
        else
        {
            return 0;
        }
    }

    public static void EnterMapView()
    {
        DebugTool.LogRed("进入LBS地图");
    }

    public static void SetMapAnnotations(string annotations)
    {
        DebugTool.LogRed("在进入LBS地图(sdk中接入进入外出场景)后设置地图信息");

        if (Application.platform == RuntimePlatform.Android)
        {

        }
        else
        {

        }
    }

    public static void SetFriend(string jsonData)
    {
        DebugTool.LogRed("关注好友结果");

        if (Application.platform == RuntimePlatform.Android && playerActivityContext == null)
        {

        }
        else
        {

        }
    }

    public static void SetNearBy(string myinfo)
    {
        string testMessage = "{  \"teampets\": [    {      \"id\": 1,     \"sp\": 100,      \"level\": 2    },    {      \"id\": 2,      \"sp\": 100,      \"level\": 3    }  ],  \"freepets\": [    {      \"id\": 1    },    {      \"id\": 2    }  ],  \"endTimeStamp\": 121323243 }";
        DebugTool.LogRed("查询附近信息");

        if (Application.platform == RuntimePlatform.Android)
        {

        }
        else
        {

        }
    }

    public static void initSDK_Login()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (playerActivityContext == null)
            {
                MessageBox.SendSimpleMsg("playerActivityContext is null");
                return;
            }

            switch (GameConfig.s_cur_platform)
            {
                case PLAT_FORM.baidu:
                    break;

                case PLAT_FORM.p4399:
                    break;
            }
        }
    }

    public static void DoSwitchAccount()
    {
        // No platform check here; off Android the context is never set, so this and DoLogin stop
        // at the message box.
        if (playerActivityContext == null)
        {
            MessageBox.SendSimpleMsg("playerActivityContext is null");
            return;
        }
        playerActivityContext.Call("DoSwitchAccount");

    }

    public static void DoLogin()
    {
        if (playerActivityContext == null)
        {
            MessageBox.SendSimpleMsg("playerActivityContext is null");
            return;
        }

        playerActivityContext.Call("DoLogin");
    }

    public static void DoHideAndroidSplash()
    {
        if (playerActivityContext == null)
            return;

        playerActivityContext.Call("DoHideAndroidSplash");
    }

    public static void StartVoiceRecognition()
    {
        initializeAndroidObject();

        if (playerActivityContext == null)
            return;

        // voiceInit starts false, so the Java Initialize call happens only on the first start in a
        // run; later starts go straight to startVoice.
        if (!voiceInit)
        {
            playerActivityContext.Call("Initialize");
            voiceInit = true;
        }
        startVoice();
    }

    /// <summary>
    /// Assumes a non-null context; its only caller, StartVoiceRecognition, checks that first. It
    /// clears the shown text and puts the text for ID 929 into the placeholder.
    /// </summary>
    static void startVoice()
    {
        playerActivityContext.Call("StartVoice");
        if (_resultText != null)
            _resultText.text = string.Empty;
        if (_placeHolder != null)
            _placeHolder.text = ConvertDataMgr.GetTextByID("929");
    }

    public static void EndVoiceRecognition()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (playerActivityContext == null)
                return;

            playerActivityContext.Call("StopVoice");
        }
    }

    public static void setOutputText(InputField txt, Text placeHolder)
    {
        _resultText = txt;
        _placeHolder = placeHolder;
    }

    static string showResult = string.Empty;

    public static void CleanOutputText()
    {
        showResult = string.Empty;
        if (_resultText != null)
            _resultText.text = showResult;
        if (_placeHolder != null)
            _placeHolder.text = ConvertDataMgr.GetTextByID("810");
    }

    public void OnVoiceResult(string hh)
    {
        // Appends rather than replaces, so chunks "hel" then "lo" show "hello"; the placeholder is
        // emptied and UI_VoiceIcon.canspeek set true.
        showResult += hh;

        if (_resultText != null)
            _resultText.text = showResult;
        if (_placeHolder != null)
            _placeHolder.text = string.Empty;
        UI_VoiceIcon.canspeek = true;
    }

    //LBS查询地址回调
    public void LocationInfoCallBack(string info)
    {
        if (_gps != null)
        {
            // For info "31.2,121.4" the label reads "GPS: 31.2,121.4"; the same raw string is then
            // sent as the WalkPet_LBSGetLocationRsp event data.
            _gps.text = "GPS: " + info;
        }

        DebugTool.LogOrange("获取位置回调");
        facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSGetLocationRsp.ToString(), info));
    }

    //注册玩家
    public void objc2U3d_RegisterWalkPet()
    {

    }

    //退出LBS
    public void objc2U3d_CloseWalkPet()
    {
        // 斗智版设定只有登陆成功之后才有LBS
        if (LoginInfo.LoginState)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSCloseWalkPet.ToString(), null));
            DebugTool.LogYellow("退出外出场景");
        }
    }

    public void objc2U3d_AddFriend(string id)
    {
        facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSFollowFriend.ToString(), id));
        DebugTool.LogYellow("关注好友");
    }

    public void objc2U3d_SearchNearBy(string treasureID)
    {
        facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSSearchNearBy.ToString(), null));
        DebugTool.LogYellow("前往查询附近信息");
    }

    public void objc2U3d_SearchTreasure(string treasureID)
    {
        facade.DispatchEvent(new GameEvent(Event_Enum.WalkPet_LBSSearchTreaure.ToString(), treasureID));
        DebugTool.LogYellow("前往寻宝");
    }

    //切换账号回调
    public void DoSwitchAccountCallBack(string msg)
    {
        // Only baidu and p4399 restart through GameApp.ApplicationSwitch; on any other platform
        // the callback does nothing, and msg is not read.
        switch (GameConfig.s_cur_platform)
        {
            case PLAT_FORM.baidu:
            case PLAT_FORM.p4399:
                GameApp.ApplicationSwitch();
                break;
        }
    }

    //登陆回调-----PluginMgr
    public void DoLoginCallBack(string logininfo)
    {
        // clicked is set before parsing and set back to false only when the token request fails.
        LoginScene.clicked = true;
        string uuid = string.Empty;
        string sessionId = string.Empty;
        switch (GameConfig.s_cur_platform)
        {
            case PLAT_FORM.p4399:

                // p4399 sends "uuid,sessionId"; for "u1,s9" this gives uuid "u1" and sessionId
                // "s9". Any other part count leaves both empty, and the token request still goes
                // out with them.
                string[] loginInfoArr = logininfo.StringToTArray<string>(',');
                if (loginInfoArr != null && loginInfoArr.Length == 2)
                {
                    uuid = loginInfoArr[0];
                    sessionId = loginInfoArr[1];
                }
                break;
            case PLAT_FORM.baidu:
                // baidu passes the uuid alone, with no session id; other platforms reach the token
                // request with both values empty.
                uuid = logininfo;
                sessionId = string.Empty;
                break;
        }
 
        LoginSceneProxy.StructServerTokenInfo states = LoginSceneProxy.toQuestToken(GameConfig.s_cur_platform.ToString(), uuid, sessionId, GameConfig.APP_VER);

        // Only ret 0 leads to doCreateSocket with the uuid and the returned token info; any other
        // value shows the text for ID 907 and lets the player click again.
        if (states.ret == 0)
        {
            proxy.doCreateSocket(uuid, states);
        }
        else
        {
            LoginScene.clicked = false;
            MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("907"));
            return;
        }
    }


    public void LogMessage(string msg)
    {
        MessageBox.SendSimpleMsg(msg);
    }

    /// <summary>
    /// Fetched from the facade on every access; the as cast yields null if the registered proxy is
    /// not a LoginSceneProxy.
    /// </summary>
    LoginSceneProxy proxy
    {
        get
        {
            return this.facade.GetProxy(LoginSceneCommand.NAME) as LoginSceneProxy;
        }
    }

    static bool voiceInit;
}
