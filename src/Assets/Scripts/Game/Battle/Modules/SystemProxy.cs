/*
 * Reacts to level loading. OnCreate subscribes two facade events and OnDispose removes the same
 * handlers. When a level finishes loading, LevelLoadedCallBack registers and runs that level's
 * command, switches the music on the login scene, and schedules timers. One timer binds the
 * canvases to the UI camera and another hides the loading cover. For the Stage level the cover is
 * hidden instead when Stage_Init arrives, and the currency bar is scheduled at that point.
 * delayload works with BundleKit's static flags to block scene switches for four seconds and then
 * run any switch that was queued meanwhile. Shared state lives in GameConfig and BundleKit
 * statics.
 */
using UnityEngine;
using System;
using AssetBundles;
using melbeVo.UI_Module;

namespace melbeVo
{
    public class SystemProxy : ProxyBasic
    {
        public const int SitError_NoEnoughMoney = 1;

        /// <summary>
        /// Holds the last delayed-currency timer. It is passed back into TimerMgr.Register on the
        /// next call.
        /// </summary>
        private static TimerLogic logic;
        public SystemProxy(string NAME):base(NAME) {

        }

        private string _mainscne = string.Empty;
        private Canvas _rootCanvas;
        private Canvas _highestCanvas;

        public override void OnCreate() {
            DebugTool.LogBlue("SystemProxy 创建 !!");
            facade.AddEvent(Event_Enum.LevelLoaded.ToString(),LevelLoadedCallBack);
            facade.AddEvent(Event_Enum.Stage_Init.ToString(),stageInitializedDynamically);
        }

        public void delayload(object obj) {
            // While the four-second window is open, BundleKit.CreateScene parks its work in
            // toGoingOn. When the timer fires, the flag reopens and that parked call runs once and
            // is cleared.
            BundleKit.timeLogic = TimerMgr.Register("delayTimeLoadScene", 4f, () => {
                BundleKit.canloadNextScene = true;
                if (BundleKit.toGoingOn != null) {
                    BundleKit.toGoingOn();
                    BundleKit.toGoingOn = null;
                }
            }, null, BundleKit.timeLogic);
            BundleKit.canloadNextScene = false;
        }
        private bool stageInitializedDynamically(object[] args) {
            DebugTool.LogWhite("----------------走:stageInitializedDynamically");

            DebugTool.LogPurple("scene alived :: " + GameConfig.CurWasLoadedLevelName);
            // Only the Stage level is handled here. The LevelLoaded timer hides the cover for
            // every other level.
            if (GameConfig.CurWasLoadedLevelName == CMD_Enum.Stage.ToString()) {

                SystemProxy.showCurrencyLogic();
                Facade.instance.DispatchEvent(new GameEvent(Enum_LoadingUI.hideLoadingScene.ToString()));
                Facade.instance.DispatchEvent(new GameEvent(Enum_LoadingUI.HideLoadingCover.ToString()));
                // Within this branch the level name is Stage, so the first condition holds and
                // comeEffect runs.
                if (GameConfig.CurWasLoadedLevelName != CMD_Enum.LoginScene.ToString()) {
                    BundleKit.comeEffect();
                }
                else if (GameApp.reset) {
                    BundleKit.comeEffect();
                }
            }
            return true;
        }
        #region ============ UI

        /// <summary>
        /// 是否在战斗关卡开启关卡时显示
        /// </summary>
        public static void showCurrencyLogic() {
            DebugTool.LogCyan(" showCurrencyLogic ======> " + GameConfig.CurWasLoadedLevelName);
            if (GameConfig.CurWasLoadedLevelName == CMD_Enum.Stage.ToString()) {
                // The random suffix makes each timer name distinct. Stage shows currency type B,
                // HomeScene type A, Battle hides it, and any other scene leaves it untouched.
                logic = TimerMgr.Register("delayShowCurrency" + UnityEngine.Random.Range(0.0f, 1.0f), 0.1f, () => {
                    UI_Currency.ShowCurrency(Enum_CurrencyType.B, UGUItools.RootCanvasGo_MID);//开始关卡中间
                }, null, logic);
            }
            else if (GameConfig.CurWasLoadedLevelName == CMD_Enum.HomeScene.ToString()) {
                logic = TimerMgr.Register("delayShowCurrency" + UnityEngine.Random.Range(0.0f, 1.0f), 0.1f, () => {
                    UI_Currency.ShowCurrency(Enum_CurrencyType.A, UGUItools.RootCanvasGo_MID);//主场景中间
                }, null, logic);
            }
            else if (GameConfig.CurWasLoadedLevelName == CMD_Enum.Battle.ToString()) {
                UI_Currency.HideCurrency();
            }
        }
        #endregion
        #region ============= set canvas


        /// <summary>
        /// 关卡加载完成的时候调用指定的command
        /// </summary>
        /// <param name="params_"></param>
        /// <returns></returns>
        private bool LevelLoadedCallBack(object[] params_) {
            // The first argument must be the level command's name; a null or empty name ends the
            // handler with no effect.
            string level_cmd = (string)params_[0];
            if (string.IsNullOrEmpty(level_cmd)) {
                return true;
            }

            if (!facade.HasCmd(level_cmd)) {
                // Registers the command type that BundleKit.CreateScene stored in GameConfig,
                // under this name. This happens only the first time, so repeated loads reuse the
                // registration.
                facade.RegisterCmd(GameConfig.CurWasLoadedLevelCmd, level_cmd);//切换到新关卡，动态注册command
            }

            facade.ExecuteCmd(new GameEvent(level_cmd));

            AssetBundleManager.showLoadingProgress = false;

            if (GameConfig.CurWasLoadedLevelName == CMD_Enum.LoginScene.ToString()) {
                BackGroundMusic.instance.StopBgSound();
                BackGroundMusic.instance.PlayBgSound(ResMgr.loginSceneMusic, true, 0.3f);
            }
            //----------------------------------------------------

            TimerMgr.Register("delaytoSetCamera", 1.5f, () => {
                setCanvasCameraInfo();//设置Canvas发射相机
            });

            //----------场景加载完毕，立即隐藏loading ，如果是战场则稍微延时
            TimerMgr.Register("delaytoHideCoverForStage", 0.5f, () => {
                if (GameConfig.CurWasLoadedLevelName != CMD_Enum.Stage.ToString()) {
                    Facade.instance.DispatchEvent(new GameEvent(Enum_LoadingUI.hideLoadingScene.ToString()));
                    Facade.instance.DispatchEvent(new GameEvent(Enum_LoadingUI.HideLoadingCover.ToString()));
                    // The login scene gets the entry effect only on a reset, matching
                    // BundleKit.createscene, which shows the cover for login only in that case.
                    if (GameConfig.CurWasLoadedLevelName != CMD_Enum.LoginScene.ToString()) {

                        BundleKit.comeEffect();
                    }
                    else if (GameApp.reset) {
                        BundleKit.comeEffect();
                    }
                }
            });
            return true;
        }



        public override void OnDispose() {
            facade.RemoveEvent(Event_Enum.LevelLoaded.ToString(), LevelLoadedCallBack);
            facade.RemoveEvent(Event_Enum.Stage_Init.ToString(),stageInitializedDynamically);
        }
        private string MainSceneName {
            get {
                // The scene record with key "1" is read once and cached; an empty cached name
                // causes a re-read.
                if (string.IsNullOrEmpty(_mainscne)) {
                    SceneVO vo_scene = DataBase.GetData<SceneVO>("1");
                    _mainscne = vo_scene.scene;
                }
                return _mainscne;
            }
        }
        /// <summary>
        /// Runs 1.5 s after a level loads, using the camera created by BundleKit.NeedUI_camera. The
        /// root canvas gets sorting order 1, below the highest canvas at 20; both sit 4 units from
        /// the camera.
        /// </summary>
        private void setCanvasCameraInfo() {
            DebugTool.LogWhite("设置相机setCanvasCameraInfo");

            Camera cam = null;
            cam = GameConfig.cameraUI;
            _rootCanvas = GameConfig.ROOT_CANVAS;
            _rootCanvas.sortingOrder = 1;
            _rootCanvas.worldCamera = cam;
            _rootCanvas.planeDistance = 4;

            _highestCanvas = GameConfig.HIGHT_CANVAS;
            _highestCanvas.sortingOrder = 20;
            _highestCanvas.worldCamera = cam;
            _highestCanvas.planeDistance = 4;
        }
        #endregion
    }


}
