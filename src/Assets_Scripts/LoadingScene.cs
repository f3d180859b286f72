/*
 * Tracks the scene that is currently loading and drives a loading view's displayed progress from
 * it. SceneLoadMgr is a lazily created singleton that holds the scene name and its AsyncOperation.
 * LoadingScene reads that progress every frame and moves displayProgress smoothly toward it, then
 * writes it to the scrollbar if one is set. It also forwards Unity's lifecycle and scene-loaded
 * callbacks to abstract methods that subclasses implement.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 场景加载: 正在 (或最近) 加载的场景和它的进度
    /// </summary>
    public class SceneLoadMgr
    {
        private static SceneLoadMgr _instance;
        private AsyncOperation _operation;

        public static SceneLoadMgr instance
        {
            get
            {
                // Created on first access.
                if (_instance == null)
                {
                    _instance = new SceneLoadMgr();
                }
                return _instance;
            }
        }

        public string loadingSceneName { get; private set; }

        /// <summary>
        /// 加载进度 0~1, 没有在加载时为 1
        /// </summary>
        public float progress
        {
            // With no operation stored, progress reads 1, so the displayed value climbs to full.
            get { return _operation != null ? _operation.progress : 1f; }
        }

        public void Loading(string sceneName, AsyncOperation operation)
        {
            // Each call replaces the previous scene name and operation.
            loadingSceneName = sceneName;
            _operation = operation;
        }
    }

    /// <summary>
    /// 加载界面的基类: displayProgress (0~100) 跟着场景加载进度走, 有进度条时显示在进度条上;
    /// 记下最近加载的关卡 (它的 command 名)
    /// </summary>
    public abstract class LoadingScene : ViewBasic, IComponentBasic
    {
        public static string CurWasLoadedLevelName = string.Empty;

        protected Scrollbar scroll;
        protected float displayProgress;

        private void FixedUpdate()
        {
            GameFixedUpdate();
        }

        private void LateUpdate()
        {
            GameLateUpdate();
        }

        private void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                GameOnApplicationFocusOn();
            }
            else
            {
                GameOnApplicationFocusOff();
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                GameOnApplicationPauseOn();
            }
            else
            {
                GameOnApplicationPauseOff();
            }
        }

        private void OnApplicationQuit()
        {
            GameOnApplicationQuit();
        }

        private void onSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            GameOnLevelWasLoaded();
        }

        protected override void GameOnEnable()
        {
            // Subscribed on enable and removed on disable, so a disabled or destroyed view stops
            // receiving scene-loaded callbacks.
            SceneManager.sceneLoaded += onSceneLoaded;
        }

        protected override void GameOnDisable()
        {
            SceneManager.sceneLoaded -= onSceneLoaded;
        }

        protected override void GameUpdate()
        {
            float step = 100f * Time.deltaTime;
            // The displayed value moves toward the real progress by at most 100 units per second.
            // Example: a deltaTime of 0.02 gives a step of 2; with display 40 and real progress
            // 0.9 (90), the new value is 42.
            displayProgress = Mathf.Clamp(SceneLoadMgr.instance.progress * 100f, displayProgress - step, displayProgress + step);
            if (scroll != null)
            {
                scroll.size = displayProgress / 100f;
            }
        }

        protected abstract void GameFixedUpdate();
        protected abstract void GameLateUpdate();
        protected abstract void GameOnApplicationFocusOn();
        protected abstract void GameOnApplicationFocusOff();
        protected abstract void GameOnApplicationPauseOn();
        protected abstract void GameOnApplicationPauseOff();
        protected abstract void GameOnApplicationQuit();
        public abstract void GameOnLevelWasLoaded();
        public abstract void Destroy();
        public abstract IComponentBasic SetChild(IComponentBasic view);
        public abstract IComponentBasic DropAllChildren(IComponentBasic view);
    }
}
