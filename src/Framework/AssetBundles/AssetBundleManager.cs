/*
 * Static loader for asset bundles. LoadBundle starts one async file load per bundle name, under
 * the StreamingAssets path or the remote path plus the platform folder. Updated, called each
 * frame, moves finished requests from s_loading to s_loaded, announces each one, reports per-batch
 * progress, and drops a batch once all its bundles are in. InitManager must run first, because it
 * records the platform name that every later path uses. The asset and scene coroutines wait on
 * s_loaded, so they finish only while Updated keeps running, and all coroutines need setCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
    /// <summary>
    /// 从包里加载出的一个资源
    /// </summary>
    public class AssetBundleOP
    {
        private AssetBundleRequest _request;

        public AssetBundleOP(AssetBundleRequest request)
        {
            _request = request;
        }

        public T GetAsset<T>() where T : UnityEngine.Object
        {
            // A null request, from a bundle that failed to load, gives null instead of an error.
            return _request != null ? _request.asset as T : null;
        }
    }

    /// <summary>
    /// 资源包管理: 包放在本地 (StreamingAssets) 或 cdn 的 "平台名/包名" 下, 与平台同名的包是清单包;
    /// 包异步加载, GameApp 每帧调用 Updated 收下加载完的包并报告进度; 资源和场景从加载好的包里取
    /// </summary>
    public static class AssetBundleManager
    {
        /// <summary>
        /// 成批加载的一组包 (预置包, 网络分包)
        /// </summary>
        private class Package
        {
            public string name;
            public List<string> bundles;
            /// <summary>
            /// The last reported count, so progress is sent only when it changes.
            /// </summary>
            public int loaded;
        }

        private static MonoBehaviour s_coroutine;
        /// <summary>
        /// Bundles load locally until setNative says otherwise.
        /// </summary>
        private static bool s_isNative = true;
        private static string s_remotePath;
        private static string s_platformName;
        /// <summary>
        /// A failed load still lands here with a null bundle, so ContainsKey means the load
        /// finished, not that it succeeded.
        /// </summary>
        private static Dictionary<string, AssetBundle> s_loaded = new Dictionary<string, AssetBundle>();
        private static Dictionary<string, AssetBundleCreateRequest> s_loading = new Dictionary<string, AssetBundleCreateRequest>();
        private static List<Package> s_packages = new List<Package>();

        /// <summary>
        /// 本地包 (StreamingAssets) 的地址
        /// </summary>
        public static string m_getStreamingAssetPath;

        /// <summary>
        /// 加载界面是否显示下载进度
        /// </summary>
        public static bool showLoadingProgress;

        /// <summary>
        /// 清单包已加载, 可以开始加载其它包
        /// </summary>
        public static bool getTostartloading { get; private set; }

        /// <summary>
        /// 最近一批要加载的包数
        /// </summary>
        public static int totalLocalResLen { get; private set; }

        /// <summary>
        /// 其中本地就有的包数
        /// </summary>
        public static int curAllowResLen { get; private set; }

        /// <summary>
        /// 运行加载协程的组件
        /// </summary>
        public static void setCoroutine(MonoBehaviour mono)
        {
            s_coroutine = mono;
        }

        public static Coroutine StartCoroutine(IEnumerator routine, string tag = "")
        {
            if (s_coroutine == null)
            {
                // Without setCoroutine, every call logs an error and returns null, and the routine
                // never runs.
                DebugTool.LogError("AssetBundleManager:: 没有运行协程的组件 " + tag);
                return null;
            }
            return s_coroutine.StartCoroutine(routine);
        }

        /// <summary>
        /// 包从本地 (native) 还是从 path 下的 cdn 加载
        /// </summary>
        public static void setNative(bool native, string path)
        {
            s_isNative = native;
            s_remotePath = path;
        }

        /// <summary>
        /// 加载清单包, 完成后 getTostartloading 为真
        /// </summary>
        public static IEnumerator InitManager(string platformName)
        {
            // This must be set before LoadBundle, which builds the path from it.
            s_platformName = platformName;
            LoadBundle(platformName);
            // This waits until Updated moves the bundle in, so it finishes only while Updated is
            // being called.
            while (!s_loaded.ContainsKey(platformName))
            {
                yield return null;
            }
            getTostartloading = true;
        }

        /// <summary>
        /// 成批加载包; 有分包名时, 全部加载完报告 toLoadingUI(分包名)
        /// </summary>
        public static void LoadAllAssetsBundlePackage(List<string> bundles, string packageName = null)
        {
            // Both counters are overwritten for each batch, not summed; a remote load reports 0
            // local bundles.
            totalLocalResLen = bundles.Count;
            curAllowResLen = s_isNative ? bundles.Count : 0;
            foreach (string bundle in bundles)
            {
                LoadBundle(bundle);
            }
            // The same list object is kept, so changing it after this call changes what the batch
            // waits for.
            s_packages.Add(new Package() { name = packageName, bundles = bundles });
            DebugTool.LogCyan("LoadAllAssetsBundlePackage:: " + (packageName ?? "preset") + " " + bundles.Count);
        }

        /// <summary>
        /// 要加载的包是否都已加载完
        /// </summary>
        public static bool checkABloaded()
        {
            // True only when nothing is in flight and Updated has completed and removed every
            // batch.
            return s_loading.Count == 0 && s_packages.Count == 0;
        }

        /// <summary>
        /// 每帧: 收下加载完的包, 报告各批的进度
        /// </summary>
        public static void Updated()
        {
            List<string> done = null;
            // Finished keys are collected first, because removing from a Dictionary while
            // enumerating it throws.
            foreach (KeyValuePair<string, AssetBundleCreateRequest> pair in s_loading)
            {
                if (pair.Value.isDone)
                {
                    (done ?? (done = new List<string>())).Add(pair.Key);
                }
            }
            if (done != null)
            {
                foreach (string bundle in done)
                {
                    s_loaded[bundle] = s_loading[bundle].assetBundle;
                    s_loading.Remove(bundle);
                    Facade.instance.DispatchEvent(new GameEvent(Enum_BundleEvent.ms_AssetBundleManager_HaveLoadFile.ToString(), bundle));
                }
            }

            // Iterating a copy lets finished batches be removed inside the loop.
            foreach (Package package in s_packages.ToArray())
            {
                int loaded = package.bundles.FindAll(b => s_loaded.ContainsKey(b)).Count;
                if (loaded != package.loaded)
                {
                    package.loaded = loaded;
                    // With 3 of 4 loaded, this sends ("3/4", 0.75). An empty batch sends no
                    // progress and is dropped on the first pass.
                    Facade.instance.DispatchEvent(new GameEvent(Enum_BundleEvent.toLoadingUI.ToString(), loaded + "/" + package.bundles.Count, (float)loaded / package.bundles.Count));
                }
                if (loaded == package.bundles.Count)
                {
                    s_packages.Remove(package);
                    // Preset batches without a name finish without a completion event.
                    if (!string.IsNullOrEmpty(package.name))
                    {
                        Facade.instance.DispatchEvent(new GameEvent(Enum_BundleEvent.toLoadingUI.ToString(), package.name));
                    }
                }
            }
        }

        /// <summary>
        /// 从包里加载资源 (包未加载时先加载), 完成后交给 callback
        /// </summary>
        public static IEnumerator CoroutineLoadAsset(string bundle, string assetName, Type type, Action<AssetBundleOP> callback)
        {
            if (string.IsNullOrEmpty(bundle))
            {
                DebugTool.LogError("CoroutineLoadAsset:: 没有包名 " + assetName);
                yield break;
            }
            LoadBundle(bundle);
            while (!s_loaded.ContainsKey(bundle))
            {
                yield return null;
            }
            // A null bundle gives a null request; yielding null waits one frame, and the callback
            // then gets an op whose GetAsset returns null.
            AssetBundleRequest request = s_loaded[bundle] != null ? s_loaded[bundle].LoadAssetAsync(assetName, type) : null;
            yield return request;
            if (callback != null)
            {
                callback(new AssetBundleOP(request));
            }
        }

        /// <summary>
        /// 加载场景所在的包, 再加载场景
        /// </summary>
        public static IEnumerator CoroutineLoadScene(string bundle, string sceneName, bool isAdditive)
        {
            LoadBundle(bundle);
            while (!s_loaded.ContainsKey(bundle))
            {
                yield return null;
            }
            // The scene is loaded by name; having its bundle loaded is what lets Unity find it.
            AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, isAdditive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            SceneLoadMgr.instance.Loading(sceneName, operation);
            yield return operation;
        }

        private static void LoadBundle(string bundle)
        {
            // Repeat calls for a loaded or loading name are ignored, so each name gets one
            // request.
            if (s_loaded.ContainsKey(bundle) || s_loading.ContainsKey(bundle))
            {
                return;
            }
            // The remote path gets a '/' appended here, while the local path is used exactly as
            // given.
            string root = s_isNative ? m_getStreamingAssetPath : s_remotePath + "/";
            s_loading.Add(bundle, AssetBundle.LoadFromFileAsync(root + s_platformName + "/" + bundle));
        }
    }
}
