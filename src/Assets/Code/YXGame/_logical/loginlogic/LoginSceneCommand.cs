/*
 * LoginSceneCommand creates LoginSceneProxy when created, and on execution it builds the
 * LoginScene view and its mediator. The proxy does the login network work. toQuestToken waits on
 * an HTTP GET for a server token, and doCreateSocket stores credentials on the game proxy and
 * raises NetConnect once per sign-in. The S2C_LOGIN reply sends the player to the set-name screen,
 * the story scene or the home scene. Players of level 8 and up first fetch a remote bundle package
 * if it is missing.
 */
using System.Timers;
using proto;
using LitJson;
using melbeVo;
using melbeVo.Net;
using UnityEngine;

public class LoginSceneCommand : CommandBasic
{
    public LoginSceneCommand()
        : base() { }

    public static string NAME { get { return CMD_Enum.LoginScene.ToString(); } }

    public override void OnCreate()
    {
        proxy = new LoginSceneProxy(NAME);
    }

    protected override void OnExecute(IEvent evt)
    {
        var screen = UGUItools.createCompByName<LoginScene>("LoginScene");
        mediator = new LoginSceneMediator(screen, NAME);
    }

    protected override void OnDispose()
    {

    }
}

public class LoginSceneProxy : ProxyBasic
{
    private Player _player;

    /// <summary>
    /// Guards doCreateSocket: it is set after the first NetConnect dispatch and cleared only by the
    /// S2C_LOGIN handler, so repeat taps open no second socket.
    /// </summary>
    private bool locked;

    public LoginSceneProxy(string NAME)
        : base(NAME){}

    public override void OnCreate()
    {
        keep = true;
        facade.AddEvent(Enum_S2C.S2C_LOGIN.ToString(), S2C_LOGIN_HandlerBack);
    }

    private bool S2C_LOGIN_HandlerBack(params object[] args)
    {
        // args[0] must be the Player.
        Player player = (Player)args[0];
        _player = player;
        // signed in: the next sign-in (after a switch of account or a return to the start screen) opens its own socket
        locked = false;
        
        if (GameConfig.s_cur_platform != PLAT_FORM.baidu && GameConfig.s_cur_platform != PLAT_FORM.p4399) {
            TDGAAccount myAccount = TDGAAccount.SetAccount(player.id.ToString());
            myAccount.SetAccountName(player.nickname);
            myAccount.SetGameServer(GameConfig.SERVER_IP);
            // Any sex other than MALE is reported as FEMALE.
            Gender sex = Gender.UNKNOW;
            if (player.sex == SEX.MALE) {
                sex = Gender.MALE;
            } else {
                sex = Gender.FEMALE;
            }
            myAccount.SetGender(sex);
            myAccount.SetLevel(player.lev);
        }

		DebugTool.LogRed("跳转场景 :: " + player.nickname);
        // Routing is checked in order. An empty nickname opens the set-name screen, a missing pet
        // goes to the story scene, and level 8 or above checks RemotePackage1; everyone else goes
        // home. A named level-5 player with a pet goes straight home.
        UI_HomeProxy._isLogin = true;

        //跳转
        if (string.IsNullOrEmpty(player.nickname))
        {
            //当前未设置名字
            facade.RegisterCmd(typeof(UI_SetNameCommand), UI_SetNameCommand.NAME);
            facade.ExecuteCmd(new GameEvent(UI_SetNameCommand.NAME,
                new object[1]{new UI_SetNameProxy.SetNameData()
                {
                    oldName = string.Empty,
                    petID = 0,
                    type = UI_SetNameProxy.SetNameType.Player
                }}));
        }
        else if (player.pet == null)
        {
            //当前未领取宠物
            ToGoStoryScene();
        }
        else if (8 <= _player.lev) {
            //当前大于8级，检查第一分包bundle在本地是否存在

            if (!GameConfig.CheckPacakageLoaded (Enum_AssetBundlePartFlag.RemotePackage1)) {

                //需要先加载分包bundle再跳转
                AssetBundles.AssetBundleManager.showLoadingProgress = true;
                // A pending WelComeMovie callback runs once and is cleared before the download
                // starts.
                if(WelComeMovie.call != null) {
                    WelComeMovie.call(null);
                    WelComeMovie.call = null;
                }
                DebugTool.LogCyan ("8级以上号加载第一部分网络分包bundle,后续按策划安排，设置于新章节开启前");
                BundleKit.GetRemoteAB (Enum_AssetBundlePartFlag.RemotePackage1);
                // Home is entered only when LoadHomeSceneLevUpOn8 fires; the handler then removes
                // itself so it runs once.
                facade.AddEvent (Event_Enum.LoadHomeSceneLevUpOn8.ToString (), goToHomeSceneLevUpOn8_handler);
            } else {
                ToGoHomeScene();
            }

        }
        else
        {
            //跳转到后院
            ToGoHomeScene();
        }

        return true;
    }


    private bool goToHomeSceneLevUpOn8_handler (params object[] args) {
        ToGoHomeScene ();
        facade.RemoveEvent (Event_Enum.LoadHomeSceneLevUpOn8.ToString (), goToHomeSceneLevUpOn8_handler);
        return true;
    }


    public override void OnDispose()
    {
        
    }

    public struct StructAssetsBundleVersionInfo
    {
        public bool update;
        public bool force;
        public string patch_url;
        public string update_url;
    }

    public struct StructServerTokenInfo
    {
        public string addr;
        public int ret;
        public string token;
        public string msg;
        public string uid;
    }
    public static string assetBundleUrl = "http://192.168.10.63:80/v";
    public static string tokenUrl = "http://192.168.10.63:80/login";

    /// <summary>
    /// The checksum is the MD5 of a fixed prefix followed by ch, uid, ticket and the current time
    /// in milliseconds. All of these plus the machine code go in a GET query, and the JSON reply is
    /// mapped onto StructServerTokenInfo. The call returns only after the response arrives, and
    /// both callers treat ret 0 as success.
    /// </summary>
    public static StructServerTokenInfo toQuestToken(string ch, string uid, string ticket, string v)
    {
        string res = string.Empty;
        string destUrl = string.Empty;
        string loginTime = TimerTool.currentTimeMillis().ToString();
        string key = MD5.getMD5ofStr("CHECKSUM_SALT_PLACEHOLDER" + ch + uid + ticket + loginTime);
        // Feeds only the log line below, with the ticket masked; the real query below carries it.
        destUrl = tokenUrl + "?ch=" + ch + "&uid=" + uid + "&ticket=***" + "&time=" + loginTime + "&v=" + v + "&checksum=" + key;
        DebugTool.LogYellow("================>> " + destUrl);

        res = Facade.instance.HttpGetInfo(tokenUrl,
            "ch=" + ch + "&uid=" + uid + "&ticket=" + ticket + "&time=" + loginTime + "&v=" + v + "&checksum=" + key
            + "&dn=" + GameConfig.MACHINE_CODE);

        DebugTool.LogRed("HttpGet::login:: " + (string.IsNullOrEmpty(res) ? "empty" : "received"));
        StructServerTokenInfo retData = JsonMapper.ToObject<StructServerTokenInfo>(res);
        
        return retData;
    }
    /// <summary>
    /// Same pattern for the bundle version check: platform, app version and machine code go to
    /// assetBundleUrl, and the JSON reply fills update, force and the two URLs.
    /// </summary>
    public static StructAssetsBundleVersionInfo toQuestAddress(string plat, string appVer)
    {
        DebugTool.LogYellow("当前工程appVer:" + appVer + "机器码: " + GameConfig.MACHINE_CODE);
        string res = Facade.instance.HttpGetInfo(assetBundleUrl, "ch=" + plat + "&v=" + appVer + "&dn=" + GameConfig.MACHINE_CODE);
        DebugTool.LogRed("HttpGet::assetsBundle::" + res);
        StructAssetsBundleVersionInfo retData = JsonMapper.ToObject<StructAssetsBundleVersionInfo>(res);
        return retData;
    }
    
    public void doCreateSocket(string account, StructServerTokenInfo tokeninfo)
    {
        if (locked == false)
        {
            setAccout(account, tokeninfo);
            facade.DispatchEvent(new GameEvent(Event_Enum.NetConnect.ToString()));
            locked = true;
        }
    }

    GameProxy gameproxy
    {
        get { return (GameProxy)facade.GetProxy(GameCommand.NAME); }
    }

    /// <summary>
    /// Creates the player attributes on first use, copies LoginInfo entries 0 and 1 into UserId and
    /// Skey, and stores the token in ConnectionProxy._tokeninfo.
    /// </summary>
    public void setAccout(string account, StructServerTokenInfo tokeninfo)
    {
        if (gameproxy.me == null)
            gameproxy.me = new PlayerAttr();
		gameproxy.me.UserId = LoginInfo.loginInfo [0];
		gameproxy.me.Skey = LoginInfo.loginInfo [1];
        DebugTool.LogYellow(LoginInfo.loginInfo[0] + " /x/ ***");
        ConnectionProxy._tokeninfo = tokeninfo;
    }

    private void ToGoHomeScene()
    {
        GameApp game = GameApp.instance;
        if (game != null)
        {
            // Gives the app object an enabled AudioSource before the home scene loads.
            if (game.GetComponent<AudioSource>() == null) game.gameObject.AddComponent<AudioSource>();
            game.GetComponent<AudioSource>().enabled = true;
        }

		DebugTool.LogYellow ("登陆->后院");
		facade.RegisterCmd(typeof(HomeCommand), HomeCommand.NAME);
        // The first entry of myScene names the home bundle and scene.
        SceneVO vo = gameproxy.myScene[0];
        BundleKit.CreateScene(typeof(HomeCommand), vo.bundle, vo.scene, CMD_Enum.HomeScene);
    }

    public void ToGoStoryScene()
    {
        //隐藏镜头
        Camera.main.gameObject.SetActive(false);

		// The guider is shown again for the story scene.
		GameGuiderProxy.IsHideGuider = false;
        facade.RegisterCmd(typeof(Story2Command), Story2Command.NAME);

        BundleKit.CreateScene(typeof(Story2Command), Enum_Bundle.storyscene_bundle.ToString(), "Story2", CMD_Enum.Story2);
    }
}
