using UnityEngine;
using melbeVo;
using System.Collections.Generic;

public static class CurrentProjVersion
{
    public static readonly string appVer = "1.1";
}

public class GameConfig : ViewBasic
{
    public static string MACHINE_CODE;

    public static Camera camera3D;

    public static Camera cameraUI; 

    private static System.Type _CurWasLoadedLevelCmd;

    public static Canvas MESSAGE_BOX_CANVAS_2D;

    public static Canvas HIGHT_CANVAS;

    public static Canvas CANVAS;

    public static Canvas ROOT_CANVAS;
    //for loading page
    public static Canvas CANVAS_FOR_LOADING_NO_CAMERA_2D;

    public static string CurWasLoadedLevelName
    {
        get { return LoadingScene.CurWasLoadedLevelName; }
        set { LoadingScene.CurWasLoadedLevelName = value; }
    }

    public static string SERVER_IP;
    public static string APP_VER;
    public static string AssetsBundle_VER;
    public static string AssetsBundle_PATH;
    public static Transform MID_FLY_POINT;

    public static GameConfig instance;
    
	public static string GVoiceParam;

    public static string[] s_Abundles_Preset;
    public static string[] s_Abundles_Preset1;
    public static string[] s_Abundles_Preset2;

    public static Enum_Language LANGUAGE_SETTING;

    public static int NetWorkState = -1;

    static public Dictionary<string, string> soundDic = new Dictionary<string,string>();
    public static bool isNativeBundle = true;
    public static PLAT_FORM s_cur_platform = PLAT_FORM.P_CALVADOR;

    public string AssetBundleUrl;
    public string TokenUrl;

    [SerializeField]
    private PLAT_FORM cur_platform = PLAT_FORM.P_CALVADOR;

    public static bool s_AssetBundle_LoadFromServer = false;

    public TextAsset filterWords;
    public static string getMachineCode()
    {
        string MACHINE_CODE = SystemInfo.deviceUniqueIdentifier;

        return MACHINE_CODE;
    }

    public TextAsset Abundles_Preset;
    public TextAsset Abundles_Preset1;
    public TextAsset Abundles_Preset2;

    public TextAsset[]  ab_loading_tips;

    public Enum_Language LanguageSetting;

    //一些通用的播放音效的方法
    public static void PlayAudioEffect_UI(Enum_SoundEffect_UI effectAudioName, GameObject go = null)
    {
        if(go == null)
            go = GameApp.instance.gameObject;
        BackGroundMusic.PlayEffectSoundFromBundle(go, Enum_Bundle.audio_ui_bundle.ToString(), effectAudioName.ToString());
    }

    protected override void GameAwake()
    {
        Debug.Log("x>>GameConfig::GameAwake");

        MACHINE_CODE = getMachineCode();

        ROOT_CANVAS = UGUItools.RootCanvas(Enum_Canvas.RootCanvas.ToString());

        CANVAS_FOR_LOADING_NO_CAMERA_2D = UGUItools.RootCanvas(Enum_Canvas.CanvasForLoadingNoCamera_2d.ToString());

        HIGHT_CANVAS = UGUItools.RootCanvas(Enum_Canvas.HighestCanvas.ToString());

        Facade.isDebug = true;

        s_cur_platform = this.cur_platform;

        SDK_PluginMgr sdk = UGUItools.createCompByName<SDK_PluginMgr>("Manager", null);
        UGUItools.addCompTo<DontRemove>(sdk.gameObject);

        instance = this;
        LANGUAGE_SETTING = LanguageSetting;

        LoginSceneProxy.assetBundleUrl = AssetBundleUrl;
        LoginSceneProxy.tokenUrl = TokenUrl;

        string[] ss = ab_loading_tips[(int)LANGUAGE_SETTING].text.Split(new char[1] { '|' });
        ResMgr.ab_loading_tips = ss;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ResMgr.filterWords = filterWords.text;

        ChatBase.WordFilter.setWordsFilter(ResMgr.filterWords);
        string filterWordstemp = ResMgr.filterWords;
        string[] filterWords_STR = filterWordstemp.Split(new char[1] { '|' });
        ChatBase.WordFilter.SetKeyWords(filterWords_STR);
 

        //ui sound effects
        soundDic.Add(Enum_SoundEffect_UI.gacha_show01.ToString(), Enum_SoundEffect_UI.gacha_show01.ToString());
        soundDic.Add(Enum_SoundEffect_UI.gacha_bgm01.ToString(), Enum_SoundEffect_UI.gacha_bgm01.ToString());
        soundDic.Add(Enum_SoundEffect_UI.xuanzhong.ToString(), Enum_SoundEffect_UI.xuanzhong.ToString());
        soundDic.Add(Enum_SoundEffect_UI.jiemian.ToString(), Enum_SoundEffect_UI.jiemian.ToString());
        soundDic.Add(Enum_SoundEffect_UI.anniu.ToString(), Enum_SoundEffect_UI.anniu.ToString());
        soundDic.Add(Enum_SoundEffect_UI.shangpin.ToString(), Enum_SoundEffect_UI.shangpin.ToString());
        soundDic.Add(Enum_SoundEffect_UI.jiangli.ToString(), Enum_SoundEffect_UI.jiangli.ToString());
        soundDic.Add(Enum_SoundEffect_UI.feixing.ToString(), Enum_SoundEffect_UI.feixing.ToString());
        soundDic.Add(Enum_SoundEffect_UI.shengji.ToString(), Enum_SoundEffect_UI.shengji.ToString());
        soundDic.Add(Enum_SoundEffect_UI.suofang.ToString(), Enum_SoundEffect_UI.suofang.ToString());

        
#if UNITY_ANDROID && !UNITY_EDITOR
        if(320 < Screen.dpi)
        {
            int width = 720;
            float rate = ((float)Screen.height / (float)Screen.width);
            float height = width * rate;
            Screen.SetResolution(width, (int)height, true);
            print("android 平台,分辨率已重定向: " + width + " : " + height);
        }

#endif

        s_Abundles_Preset    = LitJson.JsonMapper.ToObject<string[]>(Abundles_Preset.text);
        s_Abundles_Preset1   = LitJson.JsonMapper.ToObject<string[]>(Abundles_Preset1.text);
        s_Abundles_Preset2   = LitJson.JsonMapper.ToObject<string[]>(Abundles_Preset2.text);
    }

    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
        MID_FLY_POINT = HIGHT_CANVAS.transform.FindChild("midFlyPoint");
    }

    protected override void GameUpdate()
    {
    }

    private static bool[] loaded = new bool[2];

    public static bool CheckPacakageLoaded(Enum_AssetBundlePartFlag assetBundleKey)
    {
        return loaded[(byte)assetBundleKey];
    }

    public static void CleanPacakageLoaded(Enum_AssetBundlePartFlag assetBundleKey)
    {
        loaded[(byte)assetBundleKey] = false;
    }


    public static void RecordPacakageLoaded(Enum_AssetBundlePartFlag assetBundleKey)
    {
        loaded[(byte)assetBundleKey] = true;
    }

    public static System.Type CurWasLoadedLevelCmd
    {
        get { return _CurWasLoadedLevelCmd; }
        set { _CurWasLoadedLevelCmd = value; }
    }

    public static int CONNECT_TIMEOUT = 5000;

    public static void HideStatusBar()
    {
    }
}
