/*
 * Coordinates scene switches and asset bundle setup through static state. CreateScene stores the
 * request in static fields. It then calls createscene at once or, while canloadNextScene is false,
 * plays the leave effect, shows the cover, and parks createscene in toGoingOn for SystemProxy's
 * timer. createscene dispatches loading UI events, fires the leave effect at most once through
 * _leaveEffect, and starts LoadInScene. levelEffect and comeEffect store callbacks and broadcast
 * transition events. NeedUI_camera creates a persistent canvas and UI camera one time, and
 * GetRemoteAB initializes the bundle manager and loads a preset bundle list.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using AssetBundles;
using melbeVo.UI_Module;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace melbeVo
{

    public class BundleKit
    {
        /// <summary>
        /// Cleared at the start of each scene creation.
        /// </summary>
        public static bool alive;
        #region ----sceneCenter
        public static TimerLogic timeLogic;//加载场景4秒后仍然没有加载完毕场景,直接强制加载下一个场景
        /// <summary>
        /// Holds at most one deferred createscene; the parameters it uses are whatever CreateScene
        /// stored last.
        /// </summary>
        public static System.Action toGoingOn;
        public static bool canloadNextScene = true;//限制玩家不断点击快速进入场景

        public static string currentScene;
        /// <summary>
        /// 打开指定场景
        /// </summary>
        /// <param name="type">场景类</param>
        /// <param name="sceneAssetBundle">assetbundle</param>
        /// <param name="sceneName">name</param>
        /// <param name="sceneCommand">场景command</param>
        /// <param name="isAddtive">是否addtive场景</param>
        /// <param name="toLeaveScene">自动隐藏当前场间，此参数为场景的callback</param>
        public static void CreateScene(Type type, string sceneAssetBundle, string sceneName, CMD_Enum sceneCommand,
                                       bool isAddtive = false, CallFn<object> toLeaveScene = null, bool AutoRemoveOldScene = false) {
            // SystemProxy.LevelLoadedCallBack later registers this type under the loaded level's
            // name.
            GameConfig.CurWasLoadedLevelCmd = type;
            // The previous scene's command is removed only when the caller asks for it and a
            // command other than Null was recorded.
            if (_sceneCommand != CMD_Enum.Null && AutoRemoveOldScene) {
                Debug.Log("<color=white>AutoRemoveOldScene :: </color>" + _sceneCommand);
                Facade.instance.RemoveCmd(_sceneCommand.ToString());
            }
            // These are static, so a deferred load runs with the latest values. Two calls made
            // while loading is blocked keep only the second request.
            _sceneAssetBundle = sceneAssetBundle;
            _sceneName = sceneName;
            _sceneCommand = sceneCommand;
            _isAddtive = isAddtive;
            _toLeaveScene = toLeaveScene;
            //如果切场景却没有加载完，此时就搁置当前的加载任务
            if (!BundleKit.canloadNextScene) {

                DebugTool.LogError("歇会吧,你操作太快了!");
                // Once the leave effect has been triggered, _leaveEffect stays true until
                // createscene resets it, so the effect is not played twice for one switch.
                if (!_leaveEffect)
                    _leaveEffect = levelEffect(delegate(System.Object xx) {//播放场景切换特效
                        if (_toLeaveScene != null) {
                            _toLeaveScene(xx);
                            _toLeaveScene = null;
                        }
                    }
                    );
                Facade.instance.DispatchEvent(new GameEvent(Enum_LoadingUI.showLoadingScene.ToString(),new object[]{string.Empty,0f}));//黑幕遮挡开始
                BundleKit.toGoingOn = createscene;
                return;
            }
            createscene();
            
        }

        static void createscene() {
            // SystemProxy compares against this name to decide which cover, currency and effects
            // apply.
            GameConfig.CurWasLoadedLevelName = _sceneCommand.ToString();
            
            DebugTool.LogYellow("BundleKit=========>>loaded::" + _sceneCommand);

            // The login scene shows the cover only on a reset; otherwise it loads with nothing on
            // screen.
            if (GameConfig.CurWasLoadedLevelName != CMD_Enum.LoginScene.ToString()) {
                Facade.instance.DispatchEvent(new GameEvent(Enum_LoadingUI.showLoadingScene.ToString()));//黑幕遮挡开始
            }
            else if (GameApp.reset) {
                Facade.instance.DispatchEvent(new GameEvent(Enum_LoadingUI.showLoadingScene.ToString(),new object[]{string.Empty,0f}));//黑幕遮挡开始
            }
            alive = false;

            if (GameConfig.CurWasLoadedLevelName != CMD_Enum.LoginScene.ToString()) {
                //开始加载关卡,移除左下角版本号显示
                Facade.instance.DispatchEvent(new GameEvent(Event_Enum.HiddenVerNumber.ToString()));
            }

            // Both branches load the scene. The login branch plays the leave effect only when
            // GameApp.reset is set.
            if (_sceneCommand != CMD_Enum.LoginScene) {

                if (!_leaveEffect)
                    _leaveEffect = levelEffect(delegate(object xx) {//播放场景切换特效
                        if (_toLeaveScene != null) {
                            _toLeaveScene(xx);
                            _toLeaveScene = null;
                        }
                    }
                    );
                AssetBundleManager.StartCoroutine(LoadInScene(_sceneAssetBundle, _sceneName, _isAddtive));
                // The flag is reset after the load starts, so the next switch plays its leave
                // effect again.
                _leaveEffect = false;
                currentScene = _sceneName;


            }
            else {
                if (GameApp.reset) {
                    //重新登陆游戏，此时屏幕上不会有任何遮挡
                    if (!_leaveEffect)
                        _leaveEffect = levelEffect(delegate(object xx) {//播放场景切换特效
                            if (_toLeaveScene != null) {
                                _toLeaveScene(xx);
                                _toLeaveScene = null;
                            }
                        }
                        );
                    _leaveEffect = false;
                    
                }
                currentScene = _sceneName;
                AssetBundleManager.StartCoroutine(LoadInScene(_sceneAssetBundle, _sceneName, _isAddtive));
            }

        }



        static void toLoadingScene(object arg) {
        }

        /// <summary>
        /// 加载场景
        /// </summary>
        /// <param name="sceneAssetBundle">bundle name</param>
        /// <param name="sceneName">scene name</param>
        /// <param name="isAddtive">是否添加场景,是否和上一个场景共存</param>
        /// <returns></returns>
        private static IEnumerator LoadInScene(string sceneAssetBundle, string sceneName, bool isAddtive) {
            //需要先停顿几秒，等待场景Camera设置完成
            yield return new WaitForSeconds(0.6f);
            // The 0.6 s wait comes first, then the bundle manager's scene load. The log line runs
            // only after that load coroutine completes.
            yield return AssetBundleManager.CoroutineLoadScene(sceneAssetBundle, sceneName, isAddtive);
            DebugTool.LogYellow(string.Format("-------------- CoroutineLoadScene:: bd: {0} , as:{1}", sceneAssetBundle, sceneName));
        }
        #endregion
        #region ------------ scene hidebi and wan
        //---effect
        private static string _sceneAssetBundle;
        private static string _sceneName;
        private static CMD_Enum _sceneCommand;
        private static bool _isAddtive;
        /// <summary>
        /// True while the leave effect has already been triggered for the pending switch.
        /// </summary>
        private static bool _leaveEffect = false;
        private static CallFn<object> _toLeaveScene;
        /// <summary>
        /// Each call to levelEffect or comeEffect overwrites the stored callback; null is stored
        /// when none is passed.
        /// </summary>
        public static CallFn<object> m_leaveEffectEnd, m_comeEffectEnd;

        /// <summary>
        /// 场景之间的切换特效
        /// </summary>
        public static bool levelEffect(CallFn<object> leaveEffectEnd = null) {
            // Hides the currency bar and broadcasts LeaveEffect with true. It always returns true,
            // which callers store in _leaveEffect.
            m_leaveEffectEnd = leaveEffectEnd;
            UI_Currency.HideCurrency();
            DebugTool.LogPurple("levelEffect");
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.LeaveEffect.ToString(),new object[]{true}));
            return true;
        }
        /// <summary>
        /// 场景进入动画
        /// </summary>
        /// <param name="comeEffectEnd"></param>
        public static bool comeEffect(CallFn<object> comeEffectEnd = null) {
            m_comeEffectEnd = comeEffectEnd;
            DebugTool.LogPurple("comeEffect");
            // Broadcasts ComeEffect with false, the opposite payload of LeaveEffect.
            Facade.instance.DispatchEvent(new GameEvent(Event_Enum.ComeEffect.ToString(),new object[]{false}));
            return true;
        }

        #endregion
        #region ----------------common
        public static Camera ui_camera = null;
        public static Canvas canvas = null;
        //共有UICamera  all scene have
        public static IEnumerator NeedUI_camera() {
            // Returns early once both exist, so repeated calls create only one camera and one
            // canvas.
            if (ui_camera != null && GameConfig.CANVAS != null) {
                yield break;
            }
            DebugTool.LogYellow("创建UI_Camera  and Canvas!");

            // Creates a camera-space canvas with a 640x1136 reference resolution and marks it
            // persistent across scenes.
            GameConfig.CANVAS = UGUItools.createRootCanvas(RenderMode.ScreenSpaceCamera, -1, CanvasScaler.ScaleMode.ScaleWithScreenSize, new Vector2(640, 1136),
                                                           CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, 1, 100, 100, Enum_Canvas.Canvas.ToString(),4);
            canvas = GameConfig.CANVAS;
            canvas.gameObject.AddComponent<DontRemove>();//常驻
            canvas.gameObject.layer = LayerMask.NameToLayer(Enum_Layer.UI.ToString());
            // The camera prefab arrives through a callback; the WaitUntil at the end keeps the
            // coroutine open until that callback has set ui_camera.
            UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_Camera_Home", delegate(GameObject back) {
                ui_camera = UGUItools.CreateCompByPrefab(back, null, true, true).GetComponent<Camera>();
                ui_camera.gameObject.AddComponent<DontRemove>();//常驻
                GameConfig.cameraUI = ui_camera;
                ui_camera.name = Enum_CameraName.UI_Camera.ToString();
                ui_camera.farClipPlane = 20;
                // Places the camera at (500, 500, 500) as orthographic with size 2.35. A far clip
                // of 20 keeps this canvas's plane distance of 10, and SystemProxy's 4, inside the
                // view.
                ui_camera.transform.localPosition = Vector3.one * 500;
                ui_camera.orthographic = true;
                ui_camera.orthographicSize = 2.35f;
                if (canvas != null) {
                    canvas.worldCamera = ui_camera;
                    canvas.planeDistance = 10;
                    canvas.sortingOrder = -1;
                    // The root canvas is bound to the same camera; SystemProxy later sets its
                    // distance and order.
                    GameConfig.ROOT_CANVAS.worldCamera = ui_camera;
                }

            });
            yield return new WaitUntil(() => { return ui_camera != null && canvas != null; });
        }
        #endregion
        #region --------------------assetbundle 
        public static void GetRemoteAB(Enum_AssetBundlePartFlag RemotePackage) {
            // Bundles are loaded natively unless GameConfig says to load them from the server.
            bool isNativo = (!GameConfig.s_AssetBundle_LoadFromServer);
            DebugTool.LogCyan("isNative: " + isNativo);
            AssetBundleManager.setNative(isNativo, GameConfig.AssetsBundle_PATH);
            AssetBundleManager.StartCoroutine(AssetBundleManager.InitManager(UnityAboutUtility.GetPlatformName()));

            // Package 1 maps to 0, package 2 to 1 and package 3 to 2. This index appears only in
            // the error log below.
            if (RemotePackage == Enum_AssetBundlePartFlag.RemotePackage1) {
                index = 0;
            }
            else if (RemotePackage == Enum_AssetBundlePartFlag.RemotePackage2) {
                index = 1;
            }
            else if (RemotePackage == Enum_AssetBundlePartFlag.RemotePackage3) {
                index = 2;
            }
            // Only packages 1 and 2 have preset lists. Exceptions thrown by these calls are logged
            // together with the index and are not rethrown.
            try {
                if (RemotePackage == Enum_AssetBundlePartFlag.RemotePackage1) {
                    AssetBundleManager.LoadAllAssetsBundlePackage(new List<string>(GameConfig.s_Abundles_Preset1), RemotePackage.ToString());
                }
                else if (RemotePackage == Enum_AssetBundlePartFlag.RemotePackage2) {
                    AssetBundleManager.LoadAllAssetsBundlePackage(new List<string>(GameConfig.s_Abundles_Preset2), RemotePackage.ToString());
                }
            }
            catch (Exception E) {
                DebugTool.LogError(E.Message + " index: " + index);
            }

        }


        static int index = 0;//需要加载远端AB 包的类型 ，0正常，1热修复包
        #endregion

    }


}
