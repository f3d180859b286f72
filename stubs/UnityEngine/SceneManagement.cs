// Stand-in for Unity's UnityEngine.SceneManagement (the engine is not part of this project): a scene
// holds nothing of its own here (the game's code builds its scene objects itself), so loading one
// on its own drops every object but those kept by DontDestroyOnLoad, then raises sceneLoaded.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;

        public string name { get; internal set; }
        /// <summary>There is no build list here: a scene's index is the order in which its name was first loaded.</summary>
        public int buildIndex { get; internal set; }
        public bool isLoaded { get { return SceneManager.loaded.Contains(handle); } }

        /// <summary>The root objects (one scene is loaded at a time here: those kept across loads too).</summary>
        public GameObject[] GetRootGameObjects()
        {
            return GameObject.all.FindAll(go => go.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static readonly List<int> loaded = new List<int> { 0 };
        static Scene active = new Scene { name = "" };
        static int lastHandle;
        static readonly List<string> buildList = new List<string>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Loads the scene at the start of the next frame, as Unity does.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineLoop.Schedule(Time.time, () => Load(sceneName, mode));
        }

        /// <summary>Loads the scene on the next frame that allows it (allowSceneActivation).</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            AsyncOperation operation = new AsyncOperation();
            Action step = null;
            step = () =>
            {
                if (!operation.allowSceneActivation)
                {
                    operation.progress = 0.9f;
                    EngineLoop.Schedule(Time.time, step);
                    return;
                }
                Load(sceneName, mode);
                operation.Complete();
            };
            EngineLoop.Schedule(Time.time, step);
            return operation;
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (!buildList.Contains(sceneName)) buildList.Add(sceneName);
            Scene scene = new Scene { handle = ++lastHandle, name = sceneName, buildIndex = buildList.IndexOf(sceneName) };
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObject.all.ToArray())
                    if (go.transform.parent == null && !go.keepOnLoad) Object.DestroyNow(go);
                loaded.Clear();
                active = scene;
                EngineLoop.levelLoadTime = Time.time;
            }
            loaded.Add(scene.handle);
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }
    }
}
