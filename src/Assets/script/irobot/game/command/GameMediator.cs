/*
 * Drives the startup sequence. On creation it checks network reachability, reads the bundled
 * ResVersion text and asks LoginSceneProxy.toQuestAddress for an update rule, then picks an app
 * store prompt, a remote version check or the local bundles. Every path that gets past the early
 * returns ends in goNext, which stores the app version and bundle path in GameConfig and hands
 * them to AssetBundleManager. Once MessageBox.CheckNetWorkState calls back, goNext starts
 * initAllStaticData on the view. That coroutine waits for the bundle manager, loads preset bundles
 * and a fixed list of JSON tables, fills GameProxy, and then registers LoginSceneCommand and
 * creates the login scene, with shared state kept in static GameConfig fields along the way.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AssetBundles;
using proto;

namespace melbeVo
{
/// <summary>
/// 游戏装酷mediator
/// </summary>
public class GameMediator : MediatorBasic
{
	/// <summary>
	/// Trimmed text of Resources/ResVersion, set in OnCreate. checkLoadResVersionInfo later reads
	/// it as its fallback version and as the base for comparison. When it is null, OnCreate returns
	/// before anything that reads it is started.
	/// </summary>
	private string LocalResVersion;

	/// <summary>
	/// Besides wiring the base mediator, this sets Application.targetFrameRate to 60 for the whole
	/// application, not just for this view.
	/// </summary>
	public GameMediator(GameBasic view, string NAME)
		: base(view, NAME)
    {
        //加大游戏运行的帧率
        Application.targetFrameRate = 60;
    }

	/// <summary>
	/// Backing store for m_isNativeChannel. It is static, so every instance shares it, and goNext
	/// writes false to it directly without going through the property.
	/// </summary>
	private static bool _isNativeChannel = false;

	/// <summary>
	/// Only logs and calls finishOncePlayCPlogo, which returns true and has no other effect, so
	/// showing the mediator does not start loading; loading starts in OnCreate.
	/// </summary>
	public override void Show()
	{
		DebugTool.LogCyan("GameMdr show!!!!");
		DebugTool.LogYellow("有片头MC"); 
		this.finishOncePlayCPlogo(null);
	}

	/// <summary>
	/// Only logs; no events are removed and no coroutines are stopped here.
	/// </summary>
	public override void Hide()
	{
		DebugTool.LogError("GameMdr hide!!!!");
	}

	#region 属性
	//是否进行渠道包设置
	public static bool m_isNativeChannel
	{
		get
		{
			return _isNativeChannel;
		}
		// Writes only when the value changes, and there is no side effect either way, so repeated
		// sets with the same value do nothing.
		set
		{
			if (value != _isNativeChannel)
			{
				_isNativeChannel = value;
			}
		}
	}
	#endregion

	#region 内部方法
	/// <summary>
	/// Subscribes to Game_ProcessDiffPlayer and gives AssetBundleManager the shared coroutine
	/// runner before any branch runs, because checkLoadResVersionInfo is started through
	/// AssetBundleManager.StartCoroutine.
	/// </summary>
	protected override void OnCreate()
	{
        facade.AddEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), new Func<object[], bool>(this.EventProcessDiffPlayer));
		AssetBundleManager.setCoroutine(GameBasic.s_corotine);
        
		#region 先进行resversion 文件读取
		//检测网络状况
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// With no network, NetWorkState becomes -1 and OnCreate returns without reading
			// versions or calling goNext, so initAllStaticData is not started from here.
			GameConfig.NetWorkState = -1;
			return;
		}

		GameConfig.NetWorkState = 0;

		if (GameConfig.NetWorkState == -1)
		{
			return;
		}

		//加载本地resversion 文件
		TextAsset localResVersion = Resources.Load("ResVersion") as TextAsset;
		// Resources.Load returns null when the asset is missing, which leads to the error return
		// below. The text is trimmed so stray whitespace or line breaks do not end up in later
		// comparisons or paths.
		LocalResVersion = localResVersion != null ? localResVersion.text.Trim() : null;
		if (LocalResVersion == null)
		{
			DebugTool.LogError("请检查主工程下面的Resources/ResVersion.txt 是否异常");
			return;
		}

        // Has to be set before goNext calls AssetBundleManager.setNative and initAllStaticData
        // calls InitManager.
        AssetBundleManager.m_getStreamingAssetPath = UnityAboutUtility.GetFilePath();

        //http去判断是否可以直接更新
        //1:强更 2:普通更新 3:增量更新
        LoginSceneProxy.StructAssetsBundleVersionInfo updateRULE = global::LoginSceneProxy.toQuestAddress(GameConfig.s_cur_platform.ToString(), CurrentProjVersion.appVer);

        // Forced update: an alert offers the store link, and the URL opens only from the alert
        // callback. goNext still runs straight away with the local version, so loading goes on
        // behind the alert.
        if (updateRULE.force && updateRULE.update)
        {
            //跳转前往app store
            MessageBox.SendAlertMsg("必需跳转至app store 更新!", delegate ()
            {
                Application.OpenURL(updateRULE.update_url);
            });

            goNext(updateRULE, LocalResVersion);
        }
        else if (!updateRULE.force && updateRULE.update)
        {

            // Optional update: same flow as the forced case but with a confirm box, and goNext
            // again gets the local version.
            MessageBox.SendConfirmMsg("跳转至app store 更新!", delegate ()
            {
                Application.OpenURL(updateRULE.update_url);
            });
            goNext(updateRULE, LocalResVersion);
        }
        else if (!string.IsNullOrEmpty(updateRULE.patch_url))
        {
            // For example, a patch_url P and a platform name N give P/N/ResVersion.txt.
            string assetBundleVersionFile = updateRULE.patch_url + "/" + UnityAboutUtility.GetPlatformName() + "/ResVersion.txt";
            DebugTool.LogCyan("加载远程assetbundle 版本! ResVersion Path:" + assetBundleVersionFile);

            if (string.IsNullOrEmpty(assetBundleVersionFile))
            {
                DebugTool.LogError("patch_url is null or empty !");
            }
            else
            {
                // The remote check runs asynchronously, so goNext is called from inside the
                // coroutine rather than here.
                AssetBundleManager.StartCoroutine(checkLoadResVersionInfo(updateRULE, assetBundleVersionFile));
            }
        }
        else
        {
            DebugTool.LogCyan("加载本地assetbundle 版本!");
            // With no update and no patch URL, the bundled version is used and version_event is
            // raised with it. goNext then builds its path from the empty patch_url, so the path
            // becomes "/" followed by the version.
            GameConfig.isNativeBundle = true;
            GameConfig.AssetsBundle_VER = LocalResVersion;
            facade.DispatchEvent(new GameEvent(Event_Enum.version_event.ToString(),GameConfig.AssetsBundle_VER));
            goNext(updateRULE, LocalResVersion);
        }
        #endregion

    }

    /// <summary>
    /// 检测assetbundle 版本信息并进行更新
    /// </summary>
    IEnumerator checkLoadResVersionInfo(LoginSceneProxy.StructAssetsBundleVersionInfo assetbundleInfo, string assetBundleVersionFile)
    {
        // Downloads the remote ResVersion. If the request has an error or an empty body, it falls
        // back to the same local path as the last branch of OnCreate and ends the coroutine.
        WWW wwwVer = new WWW(assetBundleVersionFile);
        yield return wwwVer;

        if (!string.IsNullOrEmpty(wwwVer.error) || string.IsNullOrEmpty(wwwVer.text))
        {
            DebugTool.LogError("加载" + assetBundleVersionFile + "文件失败!");
            GameConfig.isNativeBundle = true;
            GameConfig.AssetsBundle_VER = LocalResVersion;
            facade.DispatchEvent(new GameEvent(Event_Enum.version_event.ToString(), GameConfig.AssetsBundle_VER));
            goNext(assetbundleInfo, LocalResVersion);
            yield break;
        }

        bool hasFile = !string.IsNullOrEmpty(wwwVer.text);
        yield return new WaitUntil(() => {
            return hasFile;
        });

        string remoteResVersion = wwwVer.text;

        //需对移动端 读取下来的无效行进行验证   UNITY5 对TEXT 支持有问题?
        if (remoteResVersion.Contains("\r\n"))
        {
            // Only CRLF pairs are removed, wherever they appear in the text; a lone LF or spaces
            // stay, and unlike the local value no Trim is applied.
            remoteResVersion = remoteResVersion.Replace("\r\n", string.Empty);
        }

        //网络version: 1.718   本地version 1.717
        if (remoteResVersion != null)
        {
            // version_event is raised with the remote version even when local bundles end up being
            // used. The dots are then removed and the rest is parsed as a float: remote 1.718 and
            // local 1.717 become 1718 and 1717, so the remote branch is taken, and equal values go
            // local. Text that isn't numeric makes float.Parse throw, which ends the coroutine.
            GameConfig.AssetsBundle_VER = remoteResVersion;
            facade.DispatchEvent(new GameEvent(Event_Enum.version_event.ToString(), GameConfig.AssetsBundle_VER));

            //远程远程　resversion 版本新于当前游戏版本，则加最新的KB
            if (float.Parse(remoteResVersion.Replace(".", string.Empty)) > float.Parse(LocalResVersion.Replace(".", string.Empty)))
            {
                //删除network资源包
                GameConfig.CleanPacakageLoaded(Enum_AssetBundlePartFlag.RemotePackage1);
                // Clears both remote package records so they are set again only if the
                // isFullPackage check in initAllStaticData succeeds for the new version.
                GameConfig.CleanPacakageLoaded(Enum_AssetBundlePartFlag.RemotePackage2);
                DebugTool.LogCyan("检测到新assetbundle 版本! xxxxxxxxxxxxxx 读取网络资源 xxxxxxxxxxxxxx remote:" + remoteResVersion + " local:" + LocalResVersion);

                // Remote bundles: isNativeBundle is false, load-from-server is true, and goNext
                // gets the remote version for the bundle path.
                GameConfig.isNativeBundle = false;
                GameConfig.s_AssetBundle_LoadFromServer = true;

                goNext(assetbundleInfo, remoteResVersion);
            }
            else
            {
                DebugTool.LogCyan("加载本地assetbundle 版本! xxxxxxxxxxxxxx 读取本地资源 xxxxxxxxxxxxxx remote:" + remoteResVersion + " local:" + LocalResVersion);
                // Remote version not newer: the native flag is set, but
                // s_AssetBundle_LoadFromServer is still true, and goNext gets the local version.
                GameConfig.isNativeBundle = true;
                GameConfig.s_AssetBundle_LoadFromServer = true;

                goNext(assetbundleInfo, LocalResVersion);
            }
        }
    }

    /// <summary>
    /// Common end of every version path that reaches it. Both branches build patch_url + "/" + the
    /// given version; for example, P and 1.718 give P/1.718. The path goes into
    /// GameConfig.AssetsBundle_PATH and AssetBundleManager.setNative together with the native flag,
    /// so callers must set GameConfig.isNativeBundle before calling.
    /// </summary>
    void goNext(LoginSceneProxy.StructAssetsBundleVersionInfo assetbundleInfo, string newResVer)
    {
        GameConfig.APP_VER = CurrentProjVersion.appVer;

        // Resets the static channel flag on each call, so a value set earlier through
        // m_isNativeChannel is dropped before it is logged.
        _isNativeChannel = false;
        DebugTool.LogCyan("m_isNativeChannel::===>> " + m_isNativeChannel + " assetsBundle地址:" + assetbundleInfo.patch_url);

        string cdn_path = assetbundleInfo.patch_url;        
        string ab_path = null;

        if (!GameConfig.isNativeBundle)
        {
            ab_path = cdn_path + "/" + newResVer;
        }
        else
        {
            ab_path = cdn_path + "/" + newResVer;
        }

        GameConfig.AssetsBundle_PATH = ab_path;

        DebugTool.LogCyan("cdn_path::" + cdn_path);
        DebugTool.LogCyan("ab_path::" + ab_path);

        AssetBundleManager.setNative(GameConfig.isNativeBundle, ab_path);

        DebugTool.LogRed("finishOncePlayCPlogo::");
        // The catch covers only exceptions raised while CheckNetWorkState and StartCoroutine run.
        // Errors inside initAllStaticData after its first yield do not reach it; caught errors are
        // logged and shown in a message box.
        try
		{
            //装载ab资源,检测网络连接    
            MessageBox.CheckNetWorkState(delegate ()
            {
                view.StartCoroutine(this.initAllStaticData());
            });

        }
        catch (Exception e)
        {
            DebugTool.LogError("initAllStaticData::" + e.Message);
            MessageBox.SendSimpleMsg("initAllStaticData::" + e.Message);
        }
    }

    /// <summary>
    /// Has an event-handler signature but ignores args and only returns true.
    /// </summary>
    private bool finishOncePlayCPlogo(object[] args)
	{
		return true;
    }

    protected override void OnDispose()
	{
		// Removes the handler added in OnCreate, using a new delegate that points to the same
		// method on this instance.
		facade.RemoveEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), new Func<object[], bool>(this.EventProcessDiffPlayer));
    }
	#endregion

	#region 事件处理
	/// <summary>
	/// Treats the first argument as a proto.Player and lets GameProxy.m_PlayerInfo merge it. Null
	/// or empty args are ignored, and it returns true in every case. The cast throws
	/// InvalidCastException if args[0] is of another type.
	/// </summary>
	private bool EventProcessDiffPlayer(object[] args)
	{
		if (args == null || args.Length < 1) return true;
		proto.Player other = (proto.Player)args[0];
		GameProxy.m_PlayerInfo.ProcessDiff(other);

		return true;
	}
	#endregion

	#region 业务方法
	/// <summary>
	/// Runs on the view after the network check, each step waiting for the one before: InitManager,
	/// the getTostartloading flag, the preset bundles and checkABloaded. Then the JSON tables load
	/// from json_bundle, GameProxy.SetData reads them, and the login scene is created.
	/// </summary>
	private IEnumerator initAllStaticData()
    {
        AssetBundleManager.showLoadingProgress = true;

        //设置json数据目录
        DataBase.JsonFilaPath = "JsonDatas/";

        DebugTool.Log("initAllStaticData::1");
        // The nested IEnumerator is yielded so this coroutine resumes only after InitManager's own
        // coroutine finishes.
        IEnumerator initializedAB = AssetBundleManager.InitManager(UnityAboutUtility.GetPlatformName());
        yield return initializedAB;

        DebugTool.Log("initAllStaticData::2");
        //assetBundle加载是否完成
        yield return new WaitUntil(() =>
        {
            return AssetBundleManager.getTostartloading;
        });

        DebugTool.LogRed("开始加载ab");

        // 加载预制件的包
        DebugTool.LogCyan("加载预置bundles");

        AssetBundleManager.LoadAllAssetsBundlePackage(new List<string>(GameConfig.s_Abundles_Preset));

        // Counts as a full package when the allowed length reaches the local total; for example,
        // 500 of 500 qualifies and 499 does not. In that case both remote package parts are
        // recorded as loaded.
        bool isFullPackage = AssetBundleManager.curAllowResLen >= AssetBundleManager.totalLocalResLen;

        DebugTool.LogCyan("isFullPackage: " + isFullPackage);

        if (isFullPackage)
        {
            GameConfig.RecordPacakageLoaded(Enum_AssetBundlePartFlag.RemotePackage1);
            GameConfig.RecordPacakageLoaded(Enum_AssetBundlePartFlag.RemotePackage2);
        }
        DebugTool.LogRed("1ab_hasloaded : " + AssetBundleManager.checkABloaded());

        //assetBundle资源是否加载完毕
        yield return new WaitUntil(() =>
        {
            bool ishasalreadyloaded = true;
            // Comparing with true gives the same result as returning checkABloaded(), so this
            // waits until that call reports the bundles as loaded.
            return AssetBundleManager.checkABloaded() == ishasalreadyloaded ? true : false;
        });

        DebugTool.LogRed("2ab_hasloaded : " + AssetBundleManager.checkABloaded());

        #region   一、 加载 json
        // Each LoadData call is yielded, so the tables load one at a time in this order. A new
        // table needs its own line here, before SetData runs.
        string json_bundle = Enum_Bundle.json_bundle.ToString();

        //1.3  json数据初始化
        yield return DataBase.LoadData<InitResVO>(json_bundle, "InitRes");
        yield return DataBase.LoadData<LanguageVO>(json_bundle, "Language");
        yield return DataBase.LoadData<LevelVO>(json_bundle, "Level");
        yield return DataBase.LoadData<PetVO>(json_bundle, "Pet");
        yield return DataBase.LoadData<PetMotionVO>(json_bundle, "PetMotion");
        yield return DataBase.LoadData<SceneVO>(json_bundle, "Scene");
        yield return DataBase.LoadData<StageVO>(json_bundle, "Stage");
        yield return DataBase.LoadData<MissionVO>(json_bundle, "Mission");
        yield return DataBase.LoadData<ConsumpitonAttributeVO>(json_bundle, "ConsumpitonAttribute");
        yield return DataBase.LoadData<DropGroupVO>(json_bundle, "DropGroup");
        yield return DataBase.LoadData<MonsterAiVO>(json_bundle, "MonsterAi");
        yield return DataBase.LoadData<PetYardConfigVO>(json_bundle, "PetYardConfig");
        yield return DataBase.LoadData<PetLevelVO>(json_bundle, "PetLevel");
        yield return DataBase.LoadData<PetMissionVO>(json_bundle, "PetMission");
        yield return DataBase.LoadData<PetMotionLevelVO>(json_bundle, "PetMotionLevel");
        yield return DataBase.LoadData<ResVO>(json_bundle, "Res");
        yield return DataBase.LoadData<ParamVO>(json_bundle, "Param");
        yield return DataBase.LoadData<FeedVO>(json_bundle, "Feed");
        yield return DataBase.LoadData<ClothVO>(json_bundle, "Cloth");
        yield return DataBase.LoadData<ClothWidgetVO>(json_bundle, "ClothWidget");
        yield return DataBase.LoadData<SuitVO>(json_bundle, "Suit");
        yield return DataBase.LoadData<ChestVO>(json_bundle, "Chest");
        yield return DataBase.LoadData<PetAttrVO>(json_bundle, "PetAttr");
        yield return DataBase.LoadData<SceneOutputVO>(json_bundle, "SceneOutput");
        yield return DataBase.LoadData<SceneItemVO>(json_bundle, "SceneItem");
        yield return DataBase.LoadData<PvpVO>(json_bundle, "Pvp");
        yield return DataBase.LoadData<StageMapVO>(json_bundle, "StageMap");
        yield return DataBase.LoadData<GameGuiderVO>(json_bundle, "GameGuider");
        yield return DataBase.LoadData<GameGuiderStoryVO>(json_bundle, "GameGuiderStory");
        yield return DataBase.LoadData<GameGuiderUIVO>(json_bundle, "GameGuiderUI");
        yield return DataBase.LoadData<GameGuiderMsgVO>(json_bundle, "GameGuiderMsg");
        yield return DataBase.LoadData<LoadingTipsVO>(json_bundle, "LoadingTips");
        yield return DataBase.LoadData<ShopVO>(json_bundle, "Shop");
        yield return DataBase.LoadData<RandomNameVO>(json_bundle, "RandomName");
        yield return DataBase.LoadData<OrderMissionVO>(json_bundle, "OrderMission");
        yield return DataBase.LoadData<OrderMissionDescVO>(json_bundle, "OrderMissionDesc");
        yield return DataBase.LoadData<DanceDrillVO>(json_bundle, "DanceDrill");
        yield return DataBase.LoadData<ShowVO>(json_bundle, "Show");
        yield return DataBase.LoadData<ShowMapVO>(json_bundle, "ShowMap");
        yield return DataBase.LoadData<PetAudioVO>(json_bundle, "PetAudio");
        yield return DataBase.LoadData<HomeThemeVO>(json_bundle, "HomeTheme");
        yield return DataBase.LoadData<WalkPetDialogAutoVO>(json_bundle, "WalkPetDialogAuto");
        yield return DataBase.LoadData<WalkPetDialogAskVO>(json_bundle, "WalkPetDialogAsk");
        yield return DataBase.LoadData<WalkPetDialogMeetVO>(json_bundle, "WalkPetDialogMeet");
        yield return DataBase.LoadData<WalkPetDialogInterVO>(json_bundle, "WalkPetDialogInter");
        yield return DataBase.LoadData<WalkPetVO>(json_bundle, "WalkPet");
        yield return DataBase.LoadData<WalkPetSceneVO>(json_bundle, "WalkPetScene");
        yield return DataBase.LoadData<StageGuideVO>(json_bundle, "StageGuide");
        yield return DataBase.LoadData<DanceDrillDescVO>(json_bundle, "DanceDrillDesc");
        yield return DataBase.LoadData<CollectGuiderVO>(json_bundle, "CollectGuider");
        yield return DataBase.LoadData<ThemeVO>(json_bundle, "Theme");
        yield return DataBase.LoadData<HomeFunctionVO>(json_bundle, "HomeFunction");
        yield return DataBase.LoadData<GetTipVO>(json_bundle, "GetTip");
        yield return DataBase.LoadData<ReformVO>(json_bundle, "Reform");
        yield return DataBase.LoadData<RechargeVO>(json_bundle, "Recharge");
        yield return DataBase.LoadData<BuyGoldVO>(json_bundle, "BuyGold");
        yield return DataBase.LoadData<TrainFeedVO>(json_bundle, "TrainFeed");
        yield return DataBase.LoadData<TitleVO>(json_bundle, "Title");
        yield return DataBase.LoadData<TalentVO>(json_bundle, "Talent");
        yield return DataBase.LoadData<SpecialEffectVO>(json_bundle, "SpecialEffect");
        yield return DataBase.LoadData<PetShowVO>(json_bundle, "PetShow");
        yield return DataBase.LoadData<MedalResVO>(json_bundle, "MedalRes");
        yield return DataBase.LoadData<PreloadAudioVO>(json_bundle, "PreloadAudio");
        yield return DataBase.LoadData<HelpVO>(json_bundle, "Help");
        yield return DataBase.LoadData<PVPChallengeVO>(json_bundle, "PVPChallenge");
        yield return DataBase.LoadData<CombinationTipVO>(json_bundle, "CombinationTip");
        yield return DataBase.LoadData<LeaderboardVO>(json_bundle, "Leaderboard");
        yield return DataBase.LoadData<SceneTriggerVO>(json_bundle, "SceneTrigger");
        yield return DataBase.LoadData<DailyMissionVO>(json_bundle, "DailyMission");
        yield return DataBase.LoadData<ActivenessVO>(json_bundle, "Activeness");
        yield return DataBase.LoadData<PassStageRewardVO>(json_bundle, "PassStageReward");
        yield return DataBase.LoadData<SignInVO>(json_bundle, "SignIn");
        yield return DataBase.LoadData<PvpEnemyVO>(json_bundle, "PvpEnemy");
        yield return DataBase.LoadData<BGAudioVO>(json_bundle, "BGAudio");
        yield return DataBase.LoadData<IntimacyVO>(json_bundle, "Intimacy");
        yield return DataBase.LoadData<StagePlotVO>(json_bundle, "StagePlot");
        yield return DataBase.LoadData<MainlineTaskVO>(json_bundle, "MainlineTask");
        yield return DataBase.LoadData<ComboVO>(json_bundle, "Combo");
        yield return DataBase.LoadData<ComboPosVO>(json_bundle, "ComboPos");
        yield return DataBase.LoadData<FurnitureVO>(json_bundle, "Furniture");
        yield return DataBase.LoadData<FarmVO>(json_bundle, "Farm");
        yield return DataBase.LoadData<FarmItemVO>(json_bundle, "FarmItem");
        yield return DataBase.LoadData<TrainerConditionVO>(json_bundle, "TrainerCondition");
        yield return DataBase.LoadData<ClothAtlasLevelVO>(json_bundle, "ClothAtlasLevel");
        yield return DataBase.LoadData<FurnitureAtlasLevelVO>(json_bundle, "FurnitureAtlasLevel");
        yield return DataBase.LoadData<FurnitureAtlasVO>(json_bundle, "FurnitureAtlas");
        yield return DataBase.LoadData<HouseAtlasVO>(json_bundle, "HouseAtlas");
        yield return DataBase.LoadData<ComboDiffcultVO>(json_bundle, "ComboDiffcult");
        yield return DataBase.LoadData<SynthesisVO>(json_bundle, "Synthesis");
        yield return DataBase.LoadData<PlayerHeadVO>(json_bundle, "PlayerHead");

        #endregion

        DebugTool.LogRed("3ab_hasloaded : " + AssetBundleManager.checkABloaded());

        // Builds GameProxy state from the tables just loaded. The proxy is fetched from the facade
        // under GameCommand.NAME, so it must already be registered there.
        this.gameproxy().SetData();

        DebugTool.LogRed("4ab_hasloaded : " + AssetBundleManager.checkABloaded());

        // Called with a null message and a null callback right after the data load; the effect is
        // up to MessageBox.
        MessageBox.SendAlertMsg(null, null);

        DebugTool.LogRed("5ab_hasloaded : " + AssetBundleManager.checkABloaded());

        DebugTool.LogRed("已加载ab_hasloaded !");

        // Set to 1 once loading finishes, alongside -1 for no network and 0 set in OnCreate.
        GameConfig.NetWorkState = 1;
        #region 进入登陆
        //拿背景图片音效
        if (ResMgr.homeBGMusic == null)
        {
            // Each clip is loaded only when ResMgr has none cached, so a second run keeps the
            // first clips. The field is assigned in the callback, possibly after this coroutine
            // has moved on.
            UGUItools.LoadAssetByAssetBundle<AudioClip>(Enum_Bundle.audio_bundle.ToString(), "au_houyuan", delegate (AudioClip back1)
            {
                ResMgr.homeBGMusic = back1;
            });
        }

        if (ResMgr.friendBGMusic == null)
        {
            UGUItools.LoadAssetByAssetBundle<AudioClip>(Enum_Bundle.audio_bundle.ToString(), "friendhouyuan", delegate (AudioClip back1)
            {
                ResMgr.friendBGMusic = back1;
            });
        };

        // The loading screen tip comes from text ID 1057. The child path must exist under the
        // canvas, otherwise FindChild returns null and GetComponent throws.
        string tipsLabel = ConvertDataMgr.GetTextByID("1057");
        GameConfig.CANVAS_FOR_LOADING_NO_CAMERA_2D.transform.FindChild("sceneLoading/bgline/tipsLabel").GetComponent<UnityEngine.UI.Text>().text = tipsLabel;

        // The command is registered before CreateScene refers to it by type for the login scene.
        facade.RegisterCmd(typeof(LoginSceneCommand), LoginSceneCommand.NAME);

        BundleKit.CreateScene(typeof(LoginSceneCommand), Enum_Bundle.mainscene_bundle.ToString(), "LoginScene", CMD_Enum.LoginScene, false);

        //预加载UI的声音
        BackGroundMusic.PreLoadEffectSoundFromBundle(Enum_Bundle.audio_ui_bundle.ToString(), Enum_SoundEffect_UI.anniu.ToString());
        // Second of the two UI effect sounds preloaded from audio_ui_bundle, after the button
        // sound above.
        BackGroundMusic.PreLoadEffectSoundFromBundle(Enum_Bundle.audio_ui_bundle.ToString(), Enum_SoundEffect_UI.jiemian.ToString());

        #endregion

    }

    GameProxy gameproxy()
    {
        // The cast throws InvalidCastException if the proxy stored under GameCommand.NAME is not a
        // GameProxy.
        return (GameProxy) facade.GetProxy(GameCommand.NAME);
    }
    #endregion
}
}
