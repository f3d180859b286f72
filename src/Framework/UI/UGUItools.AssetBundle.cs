/*
 * Loads assets asynchronously through AssetBundleManager and hands the result to a callback. For a
 * component type the request loads a GameObject, and the callback receives that object's component
 * of type T. If the object or the component is missing, it receives null.
 */
using System;
using AssetBundles;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class UGUItools
{
    public static void LoadAssetByAssetBundle(string bundle, string assetName, Action<GameObject> callback)
    {
        LoadAssetByAssetBundle<GameObject>(bundle, assetName, callback);
    }

    /// <summary>
    /// 从资源包加载资源, 加载完把它交给 callback; T 是组件时加载预制体, 交出它上面的 T
    /// </summary>
    public static void LoadAssetByAssetBundle<T>(string bundle, string assetName, Action<T> callback) where T : Object
    {
        // T = Image loads a GameObject and returns its Image; T = AudioClip loads the clip itself.
        bool isComp = typeof(Component).IsAssignableFrom(typeof(T));
        AssetBundleManager.StartCoroutine(AssetBundleManager.CoroutineLoadAsset(bundle, assetName, isComp ? typeof(GameObject) : typeof(T), delegate (AssetBundleOP request)
        {
            // With no callback the load still runs; only the delivery is skipped.
            if (callback == null)
            {
                return;
            }
            if (isComp)
            {
                GameObject go = request.GetAsset<GameObject>();
                callback(go != null ? go.GetComponent<T>() : null);
            }
            else
            {
                callback(request.GetAsset<T>());
            }
        }));
    }
}
