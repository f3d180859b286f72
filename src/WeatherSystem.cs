/*
 * Drives the home scene's day/night look and its rain or snow effects in response to facade
 * events. OnCreate registers four event handlers, then starts a 0.3-interval timer that runs
 * Update, which finds the "Space" root and its role lights once the home scene has been
 * initialised. Day and Night toggle those lights, load the lightmap asset to swap skyboxes, theme
 * effects and the theme prefab's lightmap index, and then load per-theme materials from the
 * matching ThemeVO rows. Weather follows the current HomeThemeVO prefab name: snow if the name
 * contains "snow", otherwise rain; each effect is shown and then hidden by a named 120 timer. The
 * showback field remembers which effect to replay after a window closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using melbeVo;
using melbeVo.Utils;
using UnityEngine.UI;
using LitJson;

public class WeatherSystem : ProxyBasic
{
    public new const string NAME = "WeatherSystem";
    /// <summary>
    /// Toggle counter shared by all instances; even values pick day and odd values pick night, so
    /// starting from 0 the first toggle (counter 1) switches to night.
    /// </summary>
    private static int i_daynight = 0;
    /// <summary>
    /// Holds the transition chosen by the most recent toggle in changeDayNightCallback.
    /// </summary>
    public static CallFn changeDayNight = null;
    private Transform skybox;
    private GameObject _canvas, _space;
    private GameObject _ui_rain_effect_prefab, _ui_snow_effect_prefab;
    /// <summary>
    /// The play method of the weather effect started last; it is set by theRain, theSnow and
    /// SkytoSnow_UI, and replayed when a window UI closes.
    /// </summary>
    private CallBack showback;
    /// <summary>
    /// Null until Update finds them under Space; Update keeps retrying for as long as nightlight is
    /// null.
    /// </summary>
    private GameObject daylight, nightlight;

    /// <summary>
    /// The play and stop methods null-check each of these, so an effect that has not been found or
    /// created is skipped.
    /// </summary>
    private GameObject _scene_rain_effect, _ui_rain_effect, _ui_snow_effect;

    public WeatherSystem(string NAME) : base(NAME) { }
    /// <summary>
    /// Current mode, read by ThemeUpdated to reapply the same mode after a theme change.
    /// </summary>
    public static Enum_DayNight dayNight = Enum_DayNight.Day;
    /// <summary>
    /// Each handler added here is removed in OnDispose with the same delegate. Start then begins
    /// the Update polling.
    /// </summary>
    public override void OnCreate()
    {
        _space = GameObject.FindGameObjectWithTag("Space");
        this.facade.AddEvent(Event_Enum.Change_DayNight.ToString(), changeDayNightCallback);
        this.facade.AddEvent(Event_Enum.Change_Weather.ToString(), changeWeatherCallback);
        this.facade.AddEvent(Event_Enum.Theme_Updated.ToString(), ThemeUpdated);
        this.facade.AddEvent(Event_Enum.Stop_UI_SkeyEffect_WhileWindowUI_Opened.ToString(), Stop_UI_SkeyEffect_WhileWindowUI_Opened);
        DebugTool.LogRed("当前进入 天气系统 数据 相关");

        Start();
    }

    /// <summary>
    /// args[0] must be a bool. True hides both weather effects; false replays showback, and does
    /// nothing if no weather has started yet.
    /// </summary>
    bool Stop_UI_SkeyEffect_WhileWindowUI_Opened(object[] args)
    {
        bool ok = (bool)args[0];
        if (ok)
        {
            SkytoSnowStop();
            SkytoRainStop();
        }
        else
        {
            if (showback != null) { showback.Invoke(); }
        }
        return true;
    }
    /// <summary>
    /// Weather is re-chosen first, then the current mode is reapplied, so the new theme's ThemeVO
    /// materials and prefab lightmap are loaded.
    /// </summary>
    bool ThemeUpdated(object[] args)
    {
        judgedWeather();
        if (dayNight == Enum_DayNight.Day)
            Day();
        else
            Night();
        return true;
    }
    bool changeWeatherCallback(object[] arg)//ui 天气触发
    {
        judgedWeather();
        return true;
    }

    /// <summary>
    /// Both effects are stopped first, so moving from a snow theme to a rain theme does not leave
    /// snow showing. The current theme must have a HomeThemeVO entry, because no fallback is used
    /// here.
    /// </summary>
    private void judgedWeather()
    {
        SkytoRainStop();
        SkytoSnowStop();
        HomeThemeVO home_vo = DataBase.GetData<HomeThemeVO>(GameProxy.m_PlayerInfo.Theme.ToString());

        if (home_vo.prefab.Contains("snow"))
        {
            theSnow();
        }
        else
        {
            theRain();
        }
    }



    /// <summary>
    /// A non-null arg forces day without touching the counter. Example: counter at 1 (night), a
    /// forced day, then a null-arg toggle makes the counter 2 and picks changeToDay, so the scene
    /// stays day.
    /// </summary>
    bool changeDayNightCallback(object[] arg)//ui 点击白天or 晚上  事件
    {
        if (arg != null)
        {
            dayNight = Enum_DayNight.Day;
            Day();
            return true;
        }
        //切换 白天 \ 夜晚
        i_daynight++;
        if (i_daynight % 2 == 0)
        {
            changeDayNight = changeToDay;
        }
        else
        {
            changeDayNight = changeToNight;
        }

        if (changeDayNight != null)
        {
            changeDayNight();
        }
        return true;
    }
    void changeToDay()
    {
        dayNight = Enum_DayNight.Day;
        Day();
    }
    void changeToNight()
    {
        dayNight = Enum_DayNight.Night;
        Night();
    }

    public override void OnDispose()
    {
        this.facade.RemoveEvent(Event_Enum.Change_DayNight.ToString(), changeDayNightCallback);
        this.facade.RemoveEvent(Event_Enum.Change_Weather.ToString(), changeWeatherCallback);
        this.facade.RemoveEvent(Event_Enum.Theme_Updated.ToString(), ThemeUpdated);
        this.facade.RemoveEvent(Event_Enum.Stop_UI_SkeyEffect_WhileWindowUI_Opened.ToString(), Stop_UI_SkeyEffect_WhileWindowUI_Opened);
    }


    /// <summary>
    /// For each ThemeVO row whose theme equals the current home theme and whose isnight is 0 or 2
    /// (2 is also accepted by SkytoNight2, so those rows apply in both modes), loads the row's
    /// material and applies it at its path under Space.
    /// </summary>
    public void SkytoDay2()
    {
        Dictionary<string, ThemeVO> dict = DataBase.GetDataDictionary<ThemeVO>();
        uint sceneID = GameProxy.m_PlayerInfo.Theme;
        HomeThemeVO home_vo = DataBase.GetData<HomeThemeVO>(sceneID.ToString());
        string paintingBundle, paintingName;
        int theme = home_vo.theme;
        foreach (var item in dict)
        {
            if (item.Value.theme == theme)
            {
                if (item.Value.isnight == 0 || item.Value.isnight == 2)
                {
                    if (_space != null)
                    {
                        Transform tran = _space.transform.FindChild(item.Value.path);
                        paintingName = item.Value.material;
                        paintingBundle = item.Value.bundle;
                        GameObject tranChild;
                        int i = 0;
                        // Only exceptions thrown while starting the load are caught here; if the
                        // callback runs later, exceptions inside it fall outside this try.
                        try
                        {
                            UGUItools.LoadAssetByAssetBundle<Material>(paintingBundle, paintingName, (mat) =>
                            {
                                // When the path is missing, the material still loads but is not
                                // applied. A node with children gets the material on each direct
                                // child instead of itself, and isdoublemat 1 selects ChangeMat,
                                // while any other value selects ChangeMat2.
                                if (tran != null)
                                {
                                    if (tran.childCount > 0)
                                    {
                                        for (i = 0; i < tran.childCount; i++)
                                        {
                                            tranChild = tran.GetChild(i).gameObject;
                                            if (item.Value.isdoublemat == 1)
                                            {
                                                ShaderTools.ChangeMat(tranChild, mat);
                                            }
                                            else
                                            {
                                                ShaderTools.ChangeMat2(tranChild, mat);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (item.Value.isdoublemat == 1)
                                        {
                                            ShaderTools.ChangeMat(tran.gameObject, mat);
                                        }
                                        else
                                        {
                                            ShaderTools.ChangeMat2(tran.gameObject, mat);
                                        }
                                    }
                                }
                            });
                        }
                        catch (Exception e)
                        {
                            DebugTool.LogError(e.Message);
                        }
                    }
                }
            }
        }
    }

    
    /// <summary>
    /// Mirror of SkytoDay2 for rows whose isnight is 1 or 2.
    /// </summary>
    public void SkytoNight2()
    {
        Dictionary<string, ThemeVO> dict = DataBase.GetDataDictionary<ThemeVO>();
        uint sceneID = GameProxy.m_PlayerInfo.Theme;
        HomeThemeVO home_vo = DataBase.GetData<HomeThemeVO>(sceneID.ToString());
        string paintingBundle, paintingName;
        int theme = home_vo.theme;
        foreach (var item in dict)
        {
            if (item.Value.theme == theme)
            {
                if (item.Value.isnight == 1 || item.Value.isnight == 2)
                {
                    if (_space != null)
                    {
                        Transform tran = _space.transform.FindChild(item.Value.path);
                        paintingName = item.Value.material;
                        paintingBundle = item.Value.bundle;
                        GameObject tranChild;
                        int i = 0;
                        try
                        {
                            UGUItools.LoadAssetByAssetBundle<Material>(paintingBundle, paintingName, (mat) =>
                            {
                                if (tran != null)
                                {
                                    if (tran.childCount > 0)
                                    {
                                        for (i = 0; i < tran.childCount; i++)
                                        {
                                            tranChild = tran.GetChild(i).gameObject;
                                            if (item.Value.isdoublemat == 1)
                                            {
                                                ShaderTools.ChangeMat(tranChild, mat);
                                            }
                                            else
                                            {
                                                ShaderTools.ChangeMat2(tranChild, mat);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (item.Value.isdoublemat == 1)
                                        {
                                            ShaderTools.ChangeMat(tran.gameObject, mat);
                                        }
                                        else
                                        {
                                            ShaderTools.ChangeMat2(tran.gameObject, mat);
                                        }
                                    }
                                }
                            });
                        }
                        catch (Exception e)
                        {
                            DebugTool.LogError(e.Message);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// If Space is missing it is looked up again here, unlike SkytoDay, which returns early. The
    /// work happens in the load callback, so true is returned before any change is applied.
    /// </summary>
    public bool SkytoNight()
    {
        string nasset = @"LightMapDataAsset";
        DebugTool.LogCyan("lightmaping...night");

        if (_space == null)
        {
            _space = GameObject.FindGameObjectWithTag("Space");
        }
        UGUItools.LoadAssetByAssetBundle<LightMapAssets>(Enum_Bundle.general_bundle.ToString(), nasset, (back) =>
        {
            // These skybox paths are not null-checked, so both skybox objects must exist under
            // Space.
            skybox = _space.transform.FindChild("Scene/Mainscene_001/Mainscene_001_sky/Mainscene_001_skynight");
            skybox.gameObject.SetActive(true);
            skybox = _space.transform.FindChild("Scene/Mainscene_001/Mainscene_001_sky/Mainscene_001_skyday");
            skybox.gameObject.SetActive(false);
            Transform dayTra, nightTra;
            string homePrefabName = GetThemePrefabName();
            dayTra = _space.transform.FindChild("Scene/Theme/" + homePrefabName + "/Mainscene_stand_Effect01/Mainscene_day_Effect");
            if (dayTra != null)
            {
                dayTra.gameObject.SetActive(false);
            }

            nightTra = _space.transform.FindChild("Scene/Theme/" + homePrefabName + "/Mainscene_stand_Effect01/Mainscene_night_Effect");
            if (nightTra != null)
            {
                nightTra.gameObject.SetActive(true);
            }
            // The theme prefab node must carry MyPrefabLightmapData; identy 1 is set for night,
            // matching the 1 passed to swapSky, while SkytoDay uses 0 for both.
            MyPrefabLightmapData _mplm = _space.transform.FindChild("Scene/Theme/" + homePrefabName).GetComponent<MyPrefabLightmapData>();
            _mplm.identy = 1;

            UGUItools.swapSky(back, 1);
        });

        return true;
    }

    /// <summary>
    /// Falls back to "MainScene_theme_stand" when the current theme has no HomeThemeVO entry.
    /// </summary>
    private string GetThemePrefabName()
    {
        HomeThemeVO vo = DataBase.GetData<HomeThemeVO>(GameProxy.m_PlayerInfo.Theme.ToString());
        if (vo != null)
            return vo.prefab;
        return "MainScene_theme_stand";
    }

    /// <summary>
    /// Does nothing if Space has not been found yet, so a Day call before Update locates Space
    /// leaves the sky and lightmap unchanged.
    /// </summary>
    public bool SkytoDay()
    {
        if (_space == null)
        {
            return true;
        }
        string asset = @"LightMapDataAsset";
        DebugTool.LogCyan("lightmaping...day light");
        UGUItools.LoadAssetByAssetBundle<LightMapAssets>(Enum_Bundle.general_bundle.ToString(), asset, (back) =>
        {
            skybox = _space.transform.FindChild("Scene/Mainscene_001/Mainscene_001_sky/Mainscene_001_skynight");
            skybox.gameObject.SetActive(false);
            skybox = _space.transform.FindChild("Scene/Mainscene_001/Mainscene_001_sky/Mainscene_001_skyday");
            skybox.gameObject.SetActive(true);

            Transform dayTra, nightTra;
            string homePrefabName = GetThemePrefabName();
            dayTra = _space.transform.FindChild("Scene/Theme/" + homePrefabName + "/Mainscene_stand_Effect01/Mainscene_day_Effect");
            if (dayTra != null)
            {
                dayTra.gameObject.SetActive(true);
            }

            nightTra = _space.transform.FindChild("Scene/Theme/" + homePrefabName + "/Mainscene_stand_Effect01/Mainscene_night_Effect");
            if (nightTra != null)
            {
                nightTra.gameObject.SetActive(false);
            }
            MyPrefabLightmapData _mplm = _space.transform.FindChild("Scene/Theme/" + homePrefabName).GetComponent<MyPrefabLightmapData>();
            _mplm.identy = 0;

            UGUItools.swapSky(back, 0);
        });

        return true;
    }






    /// <summary>
    /// Called by the timer from Start every 0.3. It only works while nightlight is null, the loaded
    /// level is HomeScene and HomeScene.HomeSceneInitial is true, and it returns early while Space
    /// is absent or inactive. Once the lights are found it sets the day lighting and does nothing
    /// on later ticks.
    /// </summary>
    private void Update()
    {
        if (nightlight == null && GameConfig.CurWasLoadedLevelName == CMD_Enum.HomeScene.ToString() && HomeScene.HomeSceneInitial)
        {
            _space = GameObject.FindGameObjectWithTag("Space");
            if (_space == null || !_space.activeSelf)
            {
                return;
            }

            _canvas = GameObject.Find("Canvas");
            nightlight = _space.transform.FindChild("Role light_night").gameObject;
            daylight = _space.transform.FindChild("Role light_day").gameObject;
            if (nightlight != null) { nightlight.SetActive(false); }
            if (daylight != null) { daylight.SetActive(true); }
        }
    }

    /// <summary>
    /// Lights switch at once. The sky, lightmap and materials switch when their asset loads
    /// complete, through SkytoNight and SkytoNight2.
    /// </summary>
    public void Night()
    {
        if (nightlight != null) { nightlight.SetActive(true); }
        if (daylight != null) { daylight.SetActive(false); }
        DebugTool.LogYellow("晚上");
        SkytoNight();
        SkytoNight2();
    }

    /// <summary>
    /// Same order as Night: lights first, then the lightmap swap, then the per-theme materials.
    /// </summary>
    public void Day()
    {
        if (nightlight != null) { nightlight.SetActive(false); }
        if (daylight != null) { daylight.SetActive(true); }
        DebugTool.LogYellow("白天");
        SkytoDay();
        SkytoDay2();
    }

    private void randomSwitchWeatherType()
    {

    }
    #region 主场景下 下雨or下雪 

    /// <summary>
    /// Requires the scene rain node; if the node is missing, the method logs and returns without
    /// changing showback, so the previously stored effect is kept.
    /// </summary>
    public void theRain()
    {
        if (_space == null) { DebugTool.LogError("_space is null"); return; }
        if (_space.transform.FindChild("Scene/Mainscene_01_Effect01/Scene_rain_effect") == null) { DebugTool.LogError("Scene/Mainscene_01_Effect01/Scene_rain_effect is null"); return; }
        _scene_rain_effect = _space.transform.FindChild("Scene/Mainscene_01_Effect01/Scene_rain_effect").gameObject;
        showback = SkytoRainPlay;
        SkytoRainPlay();
        // After 120 on the named timer, the rain is hidden again.
        TimerMgr.Register("delaytoHideRainEffect", 120, () =>
        {
            SkytoRainStop();
        }, null, null);
    }

    /// <summary>
    /// Only _ui_snow_effect is toggled, and it is created only in SkytoSnow_UI; until that has run,
    /// SkytoSnwoPlay finds null and nothing is shown.
    /// </summary>
    public void theSnow()
    {
        showback = SkytoSnwoPlay;
        SkytoSnwoPlay();
        TimerMgr.Register("delaytoHideSnowEffect", 120, () =>
        {
            SkytoSnowStop();
        }, null, null);
    }
    #endregion

    /// <summary>
    /// Registers Update with TimerMgr under NAME at a 0.3f interval.
    /// </summary>
    private void Start()
    {
        TimerMgr.UpdateTime(NAME,this.Update,0.3f);
    }

    /// <summary>
    /// The UI snow effect is created once, as a child of the canvas, at local position (0, 0, 10);
    /// later calls reuse it and only replay it and restart the hide timer.
    /// </summary>
    private void SkytoSnow_UI(Canvas canvas, GameObject prefab, GameObject _space)
    {
        GameObject go = ((Component)canvas).gameObject;

        if (_ui_snow_effect == null)
        {
            _ui_snow_effect = UGUItools.CreateCompByPrefab(prefab, go);
            _ui_snow_effect.transform.localPosition = Vector3.forward * 10;
        }

        showback = SkytoSnwoPlay;
        SkytoSnwoPlay();
        TimerMgr.Register("delaytoHideSnowEffect", 120, () =>
        {
            SkytoSnowStop();
        }, null, null);
    }

    private void SkytoSnwoPlay()
    {
        if (_ui_snow_effect != null)
            _ui_snow_effect.gameObject.SetActive(true);
    }

    private void SkytoRainPlay()
    {
        if (_scene_rain_effect != null)
            _scene_rain_effect.gameObject.SetActive(true);
        if (_ui_rain_effect != null)
            _ui_rain_effect.gameObject.SetActive(true);
    }

    private void SkytoSnowStop()
    {
        if (_ui_snow_effect != null)
            _ui_snow_effect.gameObject.SetActive(false);
    }

    private void SkytoRainStop()
    {
        if (_scene_rain_effect != null)
            _scene_rain_effect.gameObject.SetActive(false);
        if (_ui_rain_effect != null)
            _ui_rain_effect.gameObject.SetActive(false);
    }
}
