/*
 * Drives the loading overlay shown while scenes change, and works only through the facade events
 * that GameAwake registers and GameOnDestroy removes. GameStart finds the labels under the
 * no-camera loading canvas and the child transforms of this view, then clears the labels. On the
 * listed platforms it first gives the welcome movie a callback that swaps the ad background for
 * the rotating ad images. Leave and come events scale a mask cover in a coroutine and then fire a
 * one-shot BundleKit callback or a ComeEffect_End event, while progress events record remote
 * packages and feed text and a lazily built progress panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

/// <summary>
/// 切场景时，会显示这里
/// Display when switching scene
/// </summary>
public class ShowWhileToLoading : ViewBasic
{
    /// <summary>
    /// Root of the no-camera loading canvas, set in GameStart; the three Text fields below are
    /// found under it and stay null if their child is absent.
    /// </summary>
    Transform parentNoCamera;

    Text textVersion;
    Text textB;
    Text textDownloading;

    /// <summary>
    /// Mask child that the zoom coroutines scale; when it is missing, the leave/come handler
    /// returns at once, so no effect-end callback or event fires.
    /// </summary>
    Transform _sceneLoadingCover;
    Transform coverWhileMVPlay;

    /// <summary>
    /// Container for the rotating ad images and the loading panel, looked up in showMV and again
    /// lazily in showTipsAnim if still null.
    /// </summary>
    Transform _adLoading;
    Transform _adLoadingBG;

    Transform _sceneLoading;

    /// <summary>
    /// Stays null until the first progress event with two or more arguments; this null check is
    /// what keeps showTipsAnim from building the panel twice.
    /// </summary>
    GameObject UI_Panel_AB_loading;

    RectTransform loadingBar;

    /// <summary>
    /// 场景切换时候的，特效，相机大小
    /// </summary>
    public float scaler = 1.25f;

    /// <summary>
    /// Each subscription has a matching RemoveEvent in GameOnDestroy; LeaveEffect and ComeEffect
    /// share one handler and are told apart by its boolean argument.
    /// </summary>
    protected override void GameAwake()
    {
        facade.AddEvent(Enum_LoadingUI.showLoadingScene.ToString(), showLoaingScene);
        facade.AddEvent(Enum_LoadingUI.hideLoadingScene.ToString(), hideLoadingScene);
        facade.AddEvent(Enum_BundleEvent.ms_AssetBundleManager_HaveLoadFile.ToString(), callback);
        facade.AddEvent(Enum_BundleEvent.toLoadingUI.ToString(), showBundleDownloading);
        facade.AddEvent(Enum_LoadingUI.HideLoadingCover.ToString(), hideLoadingCover);
        facade.AddEvent(Event_Enum.version_event.ToString(), versionCall);
        facade.AddEvent(Event_Enum.LeaveEffect.ToString(), sceneEffectWhileLoading);
        facade.AddEvent(Event_Enum.ComeEffect.ToString(), sceneEffectWhileLoading);
        facade.AddEvent(Event_Enum.HiddenVerNumber.ToString(), hiddenVer);
    }

    bool hiddenVer(object[] arg)
    { 
        if (textVersion != null)
        {
            textVersion.gameObject.SetActive(false);
        }
        return true;
    }

    void showMV()
    { 
        _adLoadingBG = transform.FindChild("abLoadingBG");
        _adLoading = transform.FindChild("abLoading");

        // The callback is stored on the static WelComeMovie.call and invoked right away with null,
        // so nextCall runs immediately here, and any later invoke of that field also reaches it.
        WelComeMovie.call = nextCall;
        if (WelComeMovie.call != null)
        {
            WelComeMovie.call(null);
        }
    }

    /// <summary>
    /// Hides the ad background and shows the ad container, attaching UI_AutoSwitchImg so the
    /// container cycles its welcome images.
    /// </summary>
    void nextCall(object arg)
    {
        if (_adLoadingBG != null)
        {
            _adLoadingBG.gameObject.SetActive(false);
        }

        if (_adLoading != null)
        {
            _adLoading.gameObject.SetActive(true);
            UGUItools.addCompTo<UI_AutoSwitchImg>(_adLoading.gameObject);
        }
        else 
        {
            _adLoading.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// args[0] must be a bool: false grows the cover from 0.25 upward, true shrinks it from 1.25
    /// downward; both coroutines write the shared scaler field.
    /// </summary>
    bool sceneEffectWhileLoading(params object[] args)
    {
        bool isComing = (bool)args[0];

        if (_sceneLoadingCover == null)
        {
            return true;
        }
        _sceneLoadingCover.gameObject.SetActive(true);

        switch (isComing)
        {
            case false://离开时，范围加大
                this.StartCoroutine(zoomOut());
                break;
            case true://进入时，范围缩小
                this.StartCoroutine(zoomIn());
                break;
        }

        return true;
    }

    /// <summary>
    /// Shrinks by 0.049 about every 0.01 s: from 1.25 it takes 21 steps to reach about 0.221, below
    /// 0.25, then fires BundleKit.m_leaveEffectEnd and clears it so it runs only once.
    /// </summary>
    IEnumerator zoomIn()
    {
        scaler = 1.25f;
        while (true)
        {
            if (scaler >= 0.25f)
            {
                scaler -= 0.049f;
            }
            else 
            {
                if (BundleKit.m_leaveEffectEnd != null)
                {
                    BundleKit.m_leaveEffectEnd(null); 
                    BundleKit.m_leaveEffectEnd = null;

                    DebugTool.LogYellow("-----------create scene-------------------");
                }
                yield break;
            }
            _sceneLoadingCover.localScale = Vector3.one * scaler;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Grows by 0.05 per step from 0.25 and stops once scaler passes 1.25, so the final applied
    /// scale is about 1.25 or 1.30 depending on float rounding; then m_comeEffectEnd is fired and
    /// cleared, or ComeEffect_End is dispatched if none is set.
    /// </summary>
    IEnumerator zoomOut()
    {
        scaler = 0.25f;
        while (true)
        {
            if (scaler <= 1.25f)
            {
                scaler += 0.05f;
            }
            else 
            {
                if (BundleKit.m_comeEffectEnd != null)
                {
                    BundleKit.m_comeEffectEnd(null);
                    BundleKit.m_comeEffectEnd = null;
                }
                else 
                {
                    facade.DispatchEvent(new GameEvent(Event_Enum.ComeEffect_End.ToString()));
                }
                yield break;
            }
            _sceneLoadingCover.localScale = Vector3.one * scaler;
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// args[0] must be a string and is appended to a localized prefix; this relies on GameStart
    /// having found TextVer.
    /// </summary>
    bool versionCall(params object[] args)
    {
        textVersion.text = ConvertDataMgr.VeryfyLocalLanguage("1009") + (string)args[0];

        return true;
    }

    protected override void GameOnDestroy()
    {
        facade.RemoveEvent(Enum_LoadingUI.showLoadingScene.ToString(), showLoaingScene);
        facade.RemoveEvent(Enum_LoadingUI.hideLoadingScene.ToString(), hideLoadingScene);
        facade.RemoveEvent(Enum_BundleEvent.ms_AssetBundleManager_HaveLoadFile.ToString(), callback);
        facade.RemoveEvent(Enum_BundleEvent.toLoadingUI.ToString(), showBundleDownloading);
        facade.RemoveEvent(Enum_LoadingUI.HideLoadingCover.ToString(), hideLoadingCover);
        facade.RemoveEvent(Event_Enum.version_event.ToString(), versionCall);
        facade.RemoveEvent(Event_Enum.LeaveEffect.ToString(), sceneEffectWhileLoading);
        facade.RemoveEvent(Event_Enum.ComeEffect.ToString(), sceneEffectWhileLoading);
        facade.RemoveEvent(Event_Enum.HiddenVerNumber.ToString(), hiddenVer);
    }


    protected override void GameStart()
    {
        parentNoCamera = GameConfig.CANVAS_FOR_LOADING_NO_CAMERA_2D.transform;
        // All listed platforms take the same path; any other platform skips the welcome movie
        // hookup, leaving the ad transforms unset until showTipsAnim looks them up.
        switch (GameConfig.s_cur_platform)
        {
            case PLAT_FORM.baidu:
            case PLAT_FORM.p4399:
                showMV();
                break;
            case PLAT_FORM.test:
            case PLAT_FORM.P_CALVADOR:
            case PLAT_FORM.P_TENCENT:
            case PLAT_FORM.P_EASTNET:
                showMV();
                break;
        }

         coverWhileMVPlay = parentNoCamera.FindChild("coverWhileMVPlay");

        _sceneLoadingCover = this.transform.FindChild("MaskCover");
        _sceneLoading = transform.FindChild("sceneLoading");

        if (parentNoCamera != null)
        {
            if (parentNoCamera.FindChild("TextDownloading") != null)
            {
                textDownloading = parentNoCamera.FindChild("TextDownloading").GetComponent<Text>();
            }

            if (parentNoCamera.FindChild("TextB") != null)
            {
                textB = parentNoCamera.FindChild("TextB").GetComponent<Text>();
            }

            if (parentNoCamera.FindChild("TextVer") != null)
            {
                textVersion = parentNoCamera.FindChild("TextVer").GetComponent<Text>();
            }

            // Labels are emptied so nothing shows before the first version or progress event
            // arrives.
            if (textDownloading != null)
            {
                textDownloading.text = string.Empty;
            }
            if (textB != null)
            {
                textB.text = string.Empty;
            }
            if (textVersion != null)
            {
                textVersion.text = string.Empty;
            }
        }
    }

    protected override void GameUpdate()
    {
    }

    /// <summary>
    /// 加载过程框显示
    /// </summary>
    bool showLoaingScene(object[] args)
    {
        // After showing the box it dispatches toLoadingUI with an empty string and 0f, which
        // reaches showBundleDownloading here and showSceneloadingInfo in UI_loading_scene_anim, so
        // the bar starts at zero.
        DebugTool.LogYellow("---------------showLoaingScene");

        if (_sceneLoading != null)
        {
            _sceneLoading.gameObject.SetActive(true);
        }

        facade.DispatchEvent(new GameEvent(Enum_BundleEvent.toLoadingUI.ToString(), string.Empty, 0f));
        return true;
    }

    GameProxy gameproxy()
    {
        return (GameProxy)facade.GetProxy(GameCommand.NAME);
    }

    /// <summary>
    /// Counts messages written to textB while it is visible.
    /// </summary>
    int i = 0;

    /// <summary>
    /// obj[0] is the latest loaded file message; textB shows only that message, replacing the
    /// previous one, and only while its object is active.
    /// </summary>
    bool callback(params object[] obj)
    {
        if (textB != null && textB.gameObject.activeSelf)
        {
            if (i % 15 == 0)
            {
                textB.text = obj[0].ToString() + "\n";
            }
            else
            {
                textB.text = obj[0].ToString() + "\n";
            }
            i++;
        }
        return true;
    }

    /// <summary>
    /// A one-argument event carries a package flag name: RemotePackage1 is recorded and, when
    /// loading from server or at player level 8 or above, RemotePackage2 is requested if not yet
    /// recorded; RemotePackage2 is recorded and LoadHomeSceneLevUpOn8 is dispatched. Enum.Parse
    /// turns the name back into the flag.
    /// </summary>
    bool showBundleDownloading(params object[] obj)
    {
        if (obj != null && obj.Length == 1)
        {
            if (obj[0] == null) return true; 

            string UID = obj[0].ToString();

            if (Enum_AssetBundlePartFlag.RemotePackage1.ToString() == UID)
            {
                DebugTool.LogCyan("第一个网络包加载完成");
                GameConfig.RecordPacakageLoaded((Enum_AssetBundlePartFlag)(byte)Enum.Parse(typeof(Enum_AssetBundlePartFlag), UID));
                if (GameConfig.s_AssetBundle_LoadFromServer || GameProxy.m_PlayerInfo.playervo.lev >= 8)
                {
                    if (!GameConfig.CheckPacakageLoaded(Enum_AssetBundlePartFlag.RemotePackage2))
                    {
                        DebugTool.LogCyan("加载第二部分网络分包bundle,后续按策划安排，设置于新章节开启前");
                        BundleKit.GetRemoteAB(Enum_AssetBundlePartFlag.RemotePackage2);
                    }
                }
            }
            else if (Enum_AssetBundlePartFlag.RemotePackage2.ToString() == UID)
            {
                DebugTool.LogCyan("第二个网络包加载完成");
                GameConfig.RecordPacakageLoaded((Enum_AssetBundlePartFlag)(byte)Enum.Parse(typeof(Enum_AssetBundlePartFlag), UID));

                facade.DispatchEvent(new GameEvent(Event_Enum.LoadHomeSceneLevUpOn8.ToString()));
            }
        }


        // Every event then writes obj[0] into the downloading label when progress display is on;
        // events of two or more arguments also build the panel once and, unless obj[1] is a bool,
        // pass it as a boxed float fraction to the bar.
        if (textDownloading != null && textDownloading.gameObject.activeSelf)
        {
            if (AssetBundles.AssetBundleManager.showLoadingProgress)
            {
                textDownloading.text = obj[0].ToString() + " \n";

                if (obj != null && obj.Length > 1)
                {
                    if (UI_Panel_AB_loading == null)
                    {
                        this.StartCoroutine(showTipsAnim());
                    }

                    if (loadingBar != null && loadingBar.gameObject.activeSelf && !(obj[1] is bool))
                    {
                        float progress = (float)obj[1];
                        UI_LoadingBar_LoopAnim.progress = progress;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Loads the panel prefab from Resources, parents it under _adLoading, caches its LoadingBar,
    /// switches to the loading music and loads player settings; it never waits, so it finishes
    /// inside the StartCoroutine call.
    /// </summary>
    IEnumerator showTipsAnim()
    {
        GameObject ui_ab_loading = Resources.Load<GameObject>("Prefabs/UI/UI_Panel_Loading");

        if (_adLoadingBG == null)
        {
            _adLoadingBG = transform.FindChild("abLoadingBG");
        }

        if (_adLoading == null)
        {
            _adLoading = transform.FindChild("abLoading");
        }

        UI_Panel_AB_loading = UGUItools.CreateCompByPrefab(ui_ab_loading, _adLoading.gameObject, false);
        // Sibling index 1 places the panel right after the container's first child in draw order.
        UI_Panel_AB_loading.transform.SetSiblingIndex(1);

        loadingBar = UI_Panel_AB_loading.transform.FindChild("UI_LoadingBar/LoadingBar").GetComponent<RectTransform>();

        BackGroundMusic.SettingBgMusic(ResMgr.loadingMusic);
        UI_Setting.LoadPlayerSettings();

        yield break;
    }

    /// <summary>
    /// Only hides the box; the downloading text and the ad container are cleared separately by
    /// hideLoadingCover.
    /// </summary>
    bool hideLoadingScene(object[] args)
    {
        DebugTool.LogYellow("---------------hideLoadingScene");

        if (_sceneLoading != null)
        {
            _sceneLoading.gameObject.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Hiding the ad container also hides the loading panel created under it.
    /// </summary>
    bool hideLoadingCover(object[] obj)
    {
        if (textDownloading != null)
        {
            textDownloading.text = string.Empty;
        }

        if (_adLoading != null)
        {
            _adLoading.gameObject.SetActive(false);
        }
        return true;
    }
}
