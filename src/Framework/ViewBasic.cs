/*
 * Forwards Unity's lifecycle messages to overridable Game* hooks, and reports each time a view is
 * shown or hidden. ViewBasic turns enable and disable into Shown and Hidden, but only after Start
 * has run. Each of those tells the view's mediator, if it has one, and then calls the static
 * GameBasic.ViewShown. GameBasic registers itself as the single static game in GameAwake, so every
 * view's show and hide ends up in that instance's OnShow or OnHidden. The view is keyed by its
 * mediator name, or by its GameObject name when it has no mediator. GameBasic also defers
 * OnSceneAlived from the sceneLoaded callback to the next Update through the levelLoaded flag.
 */
using System;
using System.Collections.Generic;
using NetBuffer.Net.Event;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace melbeVo
{
    /// <summary>
    /// 界面组件: 挂在预制件上的 MonoBehaviour, Game* 方法跟随 Unity 的生命周期;
    /// 显示时 (Start 之后和每次重新激活) 通知它的 mediator 的 Show 和 GameBasic.OnShow, 隐藏时通知 Hide 和 OnHidden
    /// </summary>
    public abstract class ViewBasic : MonoBehaviour
    {
        /// <summary>
        /// Set from outside this class; while it is null, show and hide skip the mediator and
        /// report the GameObject's name instead.
        /// </summary>
        internal MediatorBasic mediator;
        /// <summary>
        /// OnEnable runs before Start on the first activation, so this flag stays false until Start
        /// has run. That stops the first OnEnable from reporting a show which Start then reports a
        /// second time.
        /// </summary>
        private bool started;

        protected Facade facade { get { return Facade.instance; } }

        private void Awake()
        {
            GameAwake();
        }

        private void Start()
        {
            GameStart();
            // Set after GameStart: if GameStart deactivates the object, OnDisable still sees false
            // and sends no Hidden, and the check below sends no Shown either.
            started = true;
            if (isActiveAndEnabled)
            {
                Shown();
            }
        }

        private void Update()
        {
            GameUpdate();
        }

        private void OnEnable()
        {
            GameOnEnable();
            // Only re-activations after Start report a show; the first one is reported from Start.
            if (started)
            {
                Shown();
            }
        }

        private void OnDisable()
        {
            GameOnDisable();
            if (started)
            {
                Hidden();
            }
        }

        private void OnDestroy()
        {
            GameOnDestroy();
        }

        private void Shown()
        {
            if (mediator != null)
            {
                mediator.Show();
            }
            // The same name goes to OnShow and OnHidden, so a view without a mediator is tracked
            // by its GameObject name.
            GameBasic.ViewShown(mediator != null ? mediator.mediatorName : name, true);
        }

        private void Hidden()
        {
            if (mediator != null)
            {
                mediator.Hide();
            }
            GameBasic.ViewShown(mediator != null ? mediator.mediatorName : name, false);
        }

        protected virtual void GameAwake()
        {
        }

        protected virtual void GameStart()
        {
        }

        protected virtual void GameUpdate()
        {
        }

        protected virtual void GameOnEnable()
        {
        }

        protected virtual void GameOnDisable()
        {
        }

        protected virtual void GameOnDestroy()
        {
        }

        public virtual void InitData(IData data)
        {
        }

        public virtual void Show()
        {
            // Activating the object raises OnEnable, so after Start this also sends the show
            // notifications.
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 场景的根组件
    /// </summary>
    public abstract class SceneBasic : ViewBasic
    {
    }

    /// <summary>
    /// 可显示, 隐藏, 销毁, 挂子组件的组件
    /// </summary>
    public interface IComponentBasic
    {
        void Show();
        void Hide();
        void Destroy();
        IComponentBasic SetChild(IComponentBasic view);
        IComponentBasic DropAllChildren(IComponentBasic view);
    }

    /// <summary>
    /// 游戏主体 (GameApp 的基类): 跨场景保留; Start 时 InitConnect, InitStart, Show;
    /// 场景加载后 GameLevelWasLoaded, 之后的第一次 Update 时 OnSceneAlived; 每帧 OnUpdate; 界面显示/隐藏时 OnShow/OnHidden
    /// </summary>
    public abstract class GameBasic : ViewBasic, IComponentBasic
    {
        /// <summary>
        /// The last GameBasic to awaken. ViewShown sends every view's show and hide here, and it is
        /// cleared only when that same instance is destroyed.
        /// </summary>
        private static GameBasic game;
        /// <summary>
        /// Maps a requested audio name to the name passed to clickAudioCallback; it stays null
        /// until setClickAudio is called.
        /// </summary>
        private static Dictionary<string, string> clickAudios;

        /// <summary>
        /// 运行协程的组件
        /// </summary>
        public static MonoBehaviour s_corotine;

        /// <summary>
        /// 点击音效: (被点击的物体, 音效名)
        /// </summary>
        public static Action<GameObject, string> clickAudioCallback;

        protected CallFn<bool> callWaittingOnState;
        protected CallFn<bool> callWaittingOffState;

        private bool levelLoaded;

        protected override void GameAwake()
        {
            game = this;
            s_corotine = this;
            // Keeps the game object alive across scene loads, so the sceneLoaded handler keeps
            // firing on later loads.
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += onSceneLoaded;
            Application.quitting += onQuit;
        }

        protected override void GameStart()
        {
            // Runs before InitStart, so the RecvSKey listener is already registered while
            // InitStart runs.
            InitConnect();
            InitStart();
            Show();
        }

        protected override void GameUpdate()
        {
            if (levelLoaded)
            {
                // Cleared before OnSceneAlived, so each scene load triggers it once, on the first
                // Update after GameLevelWasLoaded.
                levelLoaded = false;
                OnSceneAlived();
            }
            OnUpdate();
        }

        private void FixedUpdate()
        {
            GameFixedUpdate();
        }

        protected virtual void GameFixedUpdate()
        {
        }

        protected override void GameOnDestroy()
        {
            SceneManager.sceneLoaded -= onSceneLoaded;
            Application.quitting -= onQuit;
            // Removes the RecvSKey listener that InitConnect adds.
            facade.RemoveEvent(Enum_NetEvent.RecvSKey.ToString(), netWorkInitialized);
            // Another GameBasic may have awoken since, so only clear the static reference if it
            // still points at this one.
            if (game == this)
            {
                game = null;
            }
        }

        private void onSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            levelLoaded = true;
            GameLevelWasLoaded(scene.buildIndex);
        }

        private void onQuit()
        {
            Destroy();
        }

        private bool netWorkInitialized(object[] args)
        {
            NetWorkInitialized_callback();
            return true;
        }

        internal static void ViewShown(string name, bool shown)
        {
            // Shows and hides that happen before any GameBasic awakes, or after it is destroyed,
            // are dropped.
            if (game == null)
            {
                return;
            }
            if (shown)
            {
                game.OnShow(name);
            }
            else
            {
                game.OnHidden(name);
            }
        }

        /// <summary>
        /// 播放点击音效: 音效名在 setClickAudio 的表中时交给 clickAudioCallback
        /// </summary>
        public static void PlayClickAudio(GameObject go, string audioName)
        {
            string audio;
            // The sound plays only when a callback is set, a table is set, and audioName is found
            // in that table; otherwise the click is silent.
            if (clickAudioCallback != null && clickAudios != null && audioName != null && clickAudios.TryGetValue(audioName, out audio))
            {
                clickAudioCallback(go, audio);
            }
        }

        protected void setClickAudio(Dictionary<string, string> audios)
        {
            // Stores the caller's dictionary itself in a static field, so later changes to that
            // dictionary take effect.
            clickAudios = audios;
        }

        protected virtual void initConfig()
        {
        }

        /// <summary>
        /// 网络: 连接建立 (收到 skey) 时调用 NetWorkInitialized_callback
        /// </summary>
        protected virtual void InitConnect()
        {
            facade.AddEvent(Enum_NetEvent.RecvSKey.ToString(), netWorkInitialized);
        }

        /// <summary>
        /// 应用退出时销毁游戏主体
        /// </summary>
        public virtual void Destroy()
        {
            // This resolves to UnityEngine.Object.Destroy, and it ends in OnDestroy, where
            // GameOnDestroy unsubscribes the handlers.
            Destroy(gameObject);
        }

        protected abstract void InitStart();
        protected abstract void NetWorkInitialized_callback();
        protected abstract void OnShow(string mdrName);
        protected abstract void OnHidden(string mdrName);
        protected abstract void OnSceneAlived();
        protected abstract void GameLevelWasLoaded(int levelID);
        protected abstract void OnUpdate();
        protected abstract void waittingON();
        protected abstract void waittingOFF();
        public abstract IComponentBasic SetChild(IComponentBasic view);
        public abstract IComponentBasic DropAllChildren(IComponentBasic view);
    }
}
