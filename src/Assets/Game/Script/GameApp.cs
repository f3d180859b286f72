/*
 * Acts as the game's root component: it boots configuration and shared resources, reacts to window
 * and scene changes, and resets everything back to the login scene on quit or account switch.
 * InitStart runs initConfig, which stores the static instance, and registers GameCommand; Show
 * then executes that command with the instance, which creates the GameProxy and mediator. Scene
 * readiness is announced once through the shared BundleKit.alive flag, set by whichever of
 * OnSceneAlived or the four-second timer in GameLevelWasLoaded runs first. The waiting indicator
 * is requested through delegates that GameUpdate consumes on the next frame.
 */
using AssetBundles;
using melbeVo;
using melbeVo.Net;
using melbeVo.UI;
using melbeVo.UI_Module;
using NetBuffer.Net;
using NetBuffer.Net.Event;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*================================================================*/
[RequireComponent(typeof(GameConfig))]
public class GameApp : melbeVo.GameBasic
{
	/// <summary>
	/// Passed together with showWhoseDebug to DebugTool.setDebug during initConfig.
	/// </summary>
	[SerializeField]
	bool debug = false;

	[SerializeField]
    ProgramerName showWhoseDebug = ProgramerName.Burt;

#region 音效
    /// <summary>
    /// Index 0 becomes the loading music and index 1 the login scene music, so initRes needs at
    /// least two clips here; the whole array is also handed to ResMgr.
    /// </summary>
    public AudioClip[] bgSound;
#endregion

    public Sprite[] numericSprite1;
    public Sprite[] numericSprite2;
    public Sprite[] numericSprite3;
    public Sprite[] numericSprite4;
    public Sprite[] numericSprite5;
    public Sprite[] numericSprite6;
    public Sprite[] numericSprite7;
    public Sprite[] numericSprite8;
    public Sprite[] numericSprite9;
    /// <summary>
    /// Assigned by GameCommand.OnExecute; until then FixedUpdate skips the proxy update.
    /// </summary>
    public melbeVo.GameProxy proxy;
    public static bool reset = false;

    /// <summary>
    /// Set at the end of initConfig, so Show must not run before InitStart has called initConfig.
    /// </summary>
    public static GameApp instance = null;
    /// <summary>
    /// Handle of the last currency delay timer, passed back into each new TimerMgr.Register call in
    /// OnShow.
    /// </summary>
    TimerLogic logic;

    override protected void initConfig()
    {
        // 500 * 1024 * 1024 = 524,288,000 bytes of disk cache allowed for downloaded bundles.
        Caching.maximumAvailableDiskSpace = 500 * 1024 * 1024;

        base.initConfig();

        DebugTool.setDebug(debug, showWhoseDebug);
        initRes();
        instance = this;
    }

    protected override void OnShow(string mdrName)
    {
        switch (mdrName)
        {
            case "UI_PlayerInfo":
            case "UI_YardCloth":
            case "UI_PetInfo":
            case "UI_Email":
            case "UI_PrivateChat":
            case "UI_Recharge":
            case "UI_Task":
            case "UI_HomeTheme":
            case "UI_Work":
            case "UI_GetTipPanel":
            case "UI_OrderMission":
            case "UI_Shop":
            case "UI_Friend":
            case "UI_Arena":
            case "UI_ClickDoor":
            case "UI_DailyTask":
            {
                // For every window in this list, listeners receive true when a window is already
                // open and false otherwise.
                if (melbeVo.MediatorManager.hasWindowAreadyOpen)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Stop_UI_SkeyEffect_WhileWindowUI_Opened.ToString(),true));
                }
                
                else
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Stop_UI_SkeyEffect_WhileWindowUI_Opened.ToString(), false));
                }
                break;
            }
        }

        DebugTool.LogRed(" OnShow ======> " + mdrName);
        // These screens show currency type A after a short delay instead of at once.
        if (mdrName == CMD_Enum.UI_Shop.ToString() ||
            mdrName == CMD_Enum.UI_Action.ToString()||      //活动界面
            mdrName == CMD_Enum.HomeScene.ToString() ||
            mdrName == CMD_Enum.UI_CommonSocial.ToString() ||
            mdrName == CMD_Enum.UI_WalkPet.ToString() ||
            mdrName == CMD_Enum.UI_Match.ToString() ||
            mdrName == CMD_Enum.UI_Arena.ToString() ||
            mdrName == CMD_Enum.FarmScene.ToString() ||
            mdrName == CMD_Enum.RoomScene.ToString()
            )
        {
            if(mdrName == CMD_Enum.HomeScene.ToString() && melbeVo.GameGuiderMgr.m_InGuider)
            {
                // The timer name gets a random float suffix, so names vary between calls; inside
                // the home scene during the guide the delay is 0.4 s, elsewhere 0.5 s.
                logic = TimerMgr.Register("delayShowCurrency" + UnityEngine.Random.Range(0, 5f), 0.4f, () =>
                {
                    UI_Currency.ShowCurrency(Enum_CurrencyType.A, UGUItools.RootCanvasGo_MID);
                }, null, logic);
            }
            else
            {
                logic = TimerMgr.Register("delayShowCurrency" + UnityEngine.Random.Range(0, 5f), 0.5f, () =>
                {
                    UI_Currency.ShowCurrency(Enum_CurrencyType.A, UGUItools.RootCanvasGo_MID);
                }, null, logic);
            }
            
        }
        else if (mdrName == CMD_Enum.UI_StageSelect.ToString())
        {
            // The stage select screen shows currency type B rather than A.
            logic = TimerMgr.Register("delayShowCurrency" + UnityEngine.Random.Range(0, 1f), 0.4f, () =>
            {
                UI_Currency.ShowCurrency(Enum_CurrencyType.B, UGUItools.RootCanvasGo_MID);
            }, null, logic);
        }
        else if (mdrName == "UI_Stageselect(Clone)")
        {
            UI_Currency.HideCurrency();
        }
    }

	protected override void OnHidden(string mdrName)
	{
		// Same window list and dispatch as in OnShow, so listeners re-check the open-window state
		// after a window closes as well.
		switch (mdrName)
		{
		case "UI_PlayerInfo":
		case "UI_YardCloth":
		case "UI_PetInfo":
		case "UI_Email":
		case "UI_PrivateChat":
		case "UI_Recharge":
		case "UI_Task":
		case "UI_HomeTheme":
		case "UI_Work":
		case "UI_GetTipPanel":
		case "UI_OrderMission":
		case "UI_Shop":
		case "UI_Friend":
		case "UI_Arena":
		case "UI_ClickDoor":
		case "UI_DailyTask":
		    {
                if (melbeVo.MediatorManager.hasWindowAreadyOpen)
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Stop_UI_SkeyEffect_WhileWindowUI_Opened.ToString(), true));
                }

                else
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.Stop_UI_SkeyEffect_WhileWindowUI_Opened.ToString(), false));
                }
                break;
            }
        }
	}

    void initRes()
    {
        ResMgr.loadingMusic = bgSound[0];
        ResMgr.loginSceneMusic = bgSound[1];
        ResMgr.audioClips = bgSound;
       
        ResMgr.numericSprite9 = numericSprite1;
        ResMgr.numericSprite1 = numericSprite2;
        ResMgr.numericSprite2 = numericSprite3;
        ResMgr.numericSprite3 = numericSprite4;
        ResMgr.numericSprite4 = numericSprite5;
        ResMgr.numericSprite5 = numericSprite6;
        ResMgr.numericSprite6 = numericSprite7;
        ResMgr.numericSprite7 = numericSprite8;
        ResMgr.numericSprite8 = numericSprite9;
    }

    /// <summary>
    /// Both connect hooks only log and return true.
    /// </summary>
    bool toInitRegistConnect(object[] arg)
    {
        DebugTool.Log("toInitRegistConnect");
        return true;
    }
    bool toInitLoginConnect(object[] arg)
    {
        DebugTool.Log("toInitLoginConnect");
        return true;
    }

    override protected void InitConnect()
    {
        base.InitConnect();
    }

    /// <summary>
    /// callback after bundle config loaded
    /// </summary>
    override protected void InitStart()
    {
        // TalkingData is started on every platform except baidu and p4399; Destroy uses the same
        // test before ending it.
        if (GameConfig.s_cur_platform != PLAT_FORM.baidu && GameConfig.s_cur_platform != PLAT_FORM.p4399)
        {
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "1");
        }

        DebugTool.LogPurple("game start");

        Debug.Log("x>>GameApp::InitStart");
        initConfig();
        facade.RegisterCmd(typeof(GameCommand), GameCommand.NAME);
        base.setClickAudio(GameConfig.soundDic);
        // Routes every click sound through clickAudioCallbackFn.
        GameBasic.clickAudioCallback = clickAudioCallbackFn;
    }
    private void clickAudioCallbackFn(GameObject go,string audioName)
    {
        DebugTool.LogRed("播放click音效: " + audioName);
        // Click sounds play only while NetWorkState equals 1, at volume 0.8, from the UI audio
        // bundle.
        if (GameConfig.NetWorkState == 1)
        {
            BackGroundMusic.PlayEffectSoundFromBundle(this.gameObject, Enum_Bundle.audio_ui_bundle.ToString(), audioName, 0.8f, null);
        }
    }

    protected override void NetWorkInitialized_callback()
    {
        DebugTool.Log("NetWorkInitialized");
        
    }

	/// <summary>
	/// Wraps BundleKit.alive so OnSceneAlived and the delayed check in GameLevelWasLoaded share one
	/// flag.
	/// </summary>
	private bool alived
	{
		get
		{
			return BundleKit.alive;
		}
		set
		{
			BundleKit.alive = value;
		}
	}

	override protected void OnSceneAlived()
	{
		// Whichever path finds the flag false first dispatches LevelLoaded and sets it; the later
		// path only logs.
		if (!alived)
		{
			DebugTool.LogPurple("scene alived :: " + GameConfig.CurWasLoadedLevelName);
		
			DebugTool.LogWhite("----------------走:OnSceneAlived");
			facade.DispatchEvent(new GameEvent(Event_Enum.LevelLoaded.ToString(), GameConfig.CurWasLoadedLevelName));
			alived = true;
		}
		else
		{
			DebugTool.LogWhite("----------------没走:OnSceneAlived");
		}
	}

	/// <summary>
	/// The event carries instance as its only element, which GameCommand.OnExecute casts back to
	/// GameApp.
	/// </summary>
	public override void Show()
	{
		IEvent evt = new melbeVo.CEvent(CMD_Enum.Game.ToString(), new object[] { instance });
		facade.ExecuteCmd(evt);
	}

	public override void Hide()
	{
	}

	public override melbeVo.IComponentBasic SetChild(melbeVo.IComponentBasic view)
	{
		return UGUItools.addChild(view, this.gameObject);
	}

	public override melbeVo.IComponentBasic DropAllChildren(melbeVo.IComponentBasic view)
	{
		return UGUItools.CleanChildren(view);
	}

	protected override void GameFixedUpdate()
	{
		base.GameFixedUpdate();
	}

    /// <summary>
    /// Polls AssetBundleManager once per frame.
    /// </summary>
    protected override void OnUpdate()
    {
        AssetBundleManager.Updated();
    }

    protected override void GameLevelWasLoaded(int levelID)
    {
		// Negative level IDs are ignored.
		if (levelID < 0)
		{
			return;
		}

        if (GameConfig.CANVAS != null)
        {
            UGUItools.CleanChildren(GameConfig.CANVAS.transform);
        }

        BackGroundMusic.CleanEffectSoundDic();

	    // Fallback after 4 seconds: if OnSceneAlived has not marked the scene alive by then, this
	    // dispatches LevelLoaded, shows the currency and sets the flag itself.
	    TimerMgr.Register("delaySceneLoaded", 4f, () =>
	        {
	            if (!alived)
	            {
	                DebugTool.LogWhite("----------------走:GameLevelWasLoaded");
	                facade.DispatchEvent(new GameEvent(Event_Enum.LevelLoaded.ToString(), GameConfig.CurWasLoadedLevelName));

                    SystemProxy.showCurrencyLogic();
                    alived = true;
	            }
	            else
	            {
	                DebugTool.LogWhite("----------------没走:GameLevelWasLoaded");
	            }
	        }
        );

		SystemProxy system = facade.GetProxy(SystemCommand.NAME) as SystemProxy;
        system.delayload(null);

		// Entering the home scene starts the download of remote package 1 if it is not yet loaded,
		// then checks the guide state.
		if (GameConfig.CurWasLoadedLevelName.Equals(CMD_Enum.HomeScene.ToString()) )
		{
            if (!GameConfig.CheckPacakageLoaded(Enum_AssetBundlePartFlag.RemotePackage1))
            {
                DebugTool.LogCyan("加载第一部分网络分包bundle,后续按策划安排，设置于新章节开启前");
                BundleKit.GetRemoteAB(Enum_AssetBundlePartFlag.RemotePackage1);
            }

            GameGuiderMediator.CheckStateGuider();
		}
	}

    public override void Destroy()
    {
        base.Destroy();

        if (GameConfig.s_cur_platform != PLAT_FORM.baidu && GameConfig.s_cur_platform != PLAT_FORM.p4399)
        {
            TalkingDataGA.OnEnd();
        }
    }

	override protected void GameOnDestroy()
	{
		base.GameOnDestroy();
		// Chat data is saved on destroy and again whenever the app is paused.
		if (melbeVo.GameProxy.pChatMgr != null)
		{
			melbeVo.GameProxy.pChatMgr.TrySaveData();
		}
	}

    void OnApplicationPause(bool paused)
    {
        // Resuming (paused false) does nothing; only going into pause saves.
        if (!paused)
        {
            return;
        }
        if (melbeVo.GameProxy.pChatMgr != null)
        {
            melbeVo.GameProxy.pChatMgr.TrySaveData();
        }
    }

	private void FixedUpdate()
	{
		if (proxy != null)
		{
            proxy.toUpdate();
		}
	}

    protected override void GameUpdate()
    {
        base.GameUpdate();
        // On platforms other than baidu and p4399, Escape or Home opens a confirm box with text ID
        // "903", and confirming calls quitGame.
        if (
            GameConfig.s_cur_platform != PLAT_FORM.baidu &&
            GameConfig.s_cur_platform != PLAT_FORM.p4399)
        {
            if (Input.GetKeyDown(KeyCode.Escape) ||
                Input.GetKeyDown(KeyCode.Home))
            {
                MessageBox.SendConfirmMsg(ConvertDataMgr.GetTextByID("903"), quitGame);
            }
        }

        // Pending waiting requests run here on the main thread and are cleared after one call. On
        // is handled before off, so if both were requested in the same frame, off wins: it cancels
        // the delayed show and hides the indicator.
        if (callWaittingOnState != null)
        {
            callWaittingOnState(true);
            callWaittingOnState = null;
        }

        if (callWaittingOffState != null)
        {
            callWaittingOffState(false);
            callWaittingOffState = null;
        }
    }

    public void quitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Hides the UI_wifi object under the high canvas; it must exist there, because FindChild's
    /// result is used without a null check.
    /// </summary>
    public static void ApplicationReconnect_Success()
    {
        GameConfig.HIGHT_CANVAS.transform.FindChild("UI_wifi").gameObject.SetActive(false);
    }

    public static void ApplicationReconnect()
    {
        GameConfig.HIGHT_CANVAS.transform.FindChild("UI_wifi").gameObject.SetActive(true);
        // Moving it to the last sibling draws it above the other children of the high canvas.
        GameConfig.HIGHT_CANVAS.transform.FindChild("UI_wifi").SetAsLastSibling();
    }

    /// <summary>
    /// Returns to the login scene: closes the connection, stops every timer and the heartbeat,
    /// clears all root canvases and resets the login state. ApplicationSwitch runs the same steps
    /// and differs only in its log text.
    /// </summary>
    public static void ApplicationQuit()
    {
        DebugTool.LogYellow("退到启动画面");
        if (ConnectionProxy.connection != null)
        {
            ConnectionProxy.connection.Close2();
        }
        reset = true;
        TimerMgr.UnRegisterAll();
        FlyObj.cleanFlyEffect();
        Facade.instance.DispatchEvent(new GameEvent(Enum_NetEvent.CloseNetEvent.ToString(), null));
        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GameGuider_StopGuider.ToString(), null));

        // LoginSceneCommand is registered before CreateScene references its type.
        Facade.instance.RegisterCmd(typeof(LoginSceneCommand), LoginSceneCommand.NAME);
        BundleKit.CreateScene(typeof(LoginSceneCommand), Enum_Bundle.mainscene_bundle.ToString(), "LoginScene", CMD_Enum.LoginScene,false,null,true);
        UGUItools.CleanChildren(UGUItools.RootCanvasGo_DOWN.transform);
        UGUItools.CleanChildren(UGUItools.RootCanvasGo_UP.transform);
        UGUItools.CleanChildren(UGUItools.RootCanvasGo_MID.transform);
        UGUItools.CleanChildren(GameConfig.CANVAS.transform);
        LoginScene.clicked = false;
        TimerMgr.HeartBeatStop();
        TimerMgr.UnRegister("CheckHeartBeatOutTime");
        LoginInfo.LoginState = false;
        // Both login info slots are zeroed along with LoginState.
        LoginInfo.loginInfo[0] = 0;
        LoginInfo.loginInfo[1] = 0;
        UGUItools.CleanCanvasSign();
    }

    public static void ApplicationSwitch()
    {
        DebugTool.LogYellow("切到启动画面");
        if (ConnectionProxy.connection != null)
        {
            ConnectionProxy.connection.Close2();
        }
        reset = true;
        TimerMgr.UnRegisterAll();
        FlyObj.cleanFlyEffect();
        Facade.instance.DispatchEvent(new GameEvent(Enum_NetEvent.CloseNetEvent.ToString(), null));
        Facade.instance.DispatchEvent(new GameEvent(Event_Enum.GameGuider_StopGuider.ToString(), null));

        Facade.instance.RegisterCmd(typeof(LoginSceneCommand), LoginSceneCommand.NAME);
        BundleKit.CreateScene(typeof(LoginSceneCommand), Enum_Bundle.mainscene_bundle.ToString(), "LoginScene", CMD_Enum.LoginScene, false, null, true);
        UGUItools.CleanChildren(UGUItools.RootCanvasGo_DOWN.transform);
        UGUItools.CleanChildren(UGUItools.RootCanvasGo_UP.transform);
        UGUItools.CleanChildren(UGUItools.RootCanvasGo_MID.transform);
        UGUItools.CleanChildren(GameConfig.CANVAS.transform);
        LoginScene.clicked = false;
        TimerMgr.HeartBeatStop();
        TimerMgr.UnRegister("CheckHeartBeatOutTime");
        LoginInfo.LoginState = false;
        LoginInfo.loginInfo[0] = 0;
        LoginInfo.loginInfo[1] = 0;
        UGUItools.CleanCanvasSign();
    }

    /// <summary>
    /// Only records the request; GameUpdate calls waittingCallBody(true) on the next frame.
    /// </summary>
    protected override void waittingON()
    {
        callWaittingOnState = waittingCallBody;
    }

    /// <summary>
    /// Only records the request; GameUpdate calls waittingCallBody(false) on the next frame.
    /// </summary>
    protected override void waittingOFF()
    {
        callWaittingOffState = waittingCallBody;
    }

    /// <summary>
    /// Shows the indicator only after a two-second delay and hides it at once, so a reply that
    /// arrives within two seconds never makes it appear. Example: ON at t=0 and OFF at t=1.5
    /// unregisters the timer before it fires.
    /// </summary>
    private void waittingCallBody(bool boo)
    {
        Transform tran = GameConfig.CANVAS_FOR_LOADING_NO_CAMERA_2D.transform.FindChild("WattingForRsp");
        
        // Hiding cancels any pending show timer before deactivating the object.
        if (!boo)
        {
            TimerMgr.UnRegister("delayToShowWaitting");
            if (tran != null)
            {
                tran.gameObject.SetActive(boo);
                DebugTool.LogYellow("显示waitting:" + boo);
            }

            return;
        }

        TimerMgr.Register("delayToShowWaitting", 2f, () =>
            {
                if (tran != null)
                {
                    tran.gameObject.SetActive(boo);
                }

                DebugTool.LogYellow("显示waitting:" + boo);
            }
        );
    }
}

namespace melbeVo
{
    /// <summary>
    /// Registered under the CMD_Enum.Game string, the same name Show executes.
    /// </summary>
    public class GameCommand : CommandBasic
    {
        public GameCommand()
        {
        }

        public static string NAME { get { return CMD_Enum.Game.ToString(); } }

        public override void OnCreate()
        {
            // keep is set to true, and SystemCommand is registered as soon as this command is
            // created.
            keep = true;

            facade.RegisterCmd(typeof(SystemCommand), SystemCommand.NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
			// An empty argument array returns before any proxy or mediator is created.
			if ((object[])evt.GetValue() != null && ((object[])evt.GetValue()).Length < 1)
            {
                return;
            }

            proxy = new GameProxy(NAME);
            GameApp obj = (GameApp)(((object[])evt.GetValue())[0]);
            // Adds the MessageBox component that GameUpdate's quit confirmation uses, and gives
            // the GameApp its proxy so its FixedUpdate starts updating it.
            obj.gameObject.AddComponent<MessageBox>();
            obj.proxy = proxy as GameProxy;
            mediator = new GameMediator(obj, NAME);
        }

        protected override void OnDispose()
        {
        }
    }
};
