/*
 * Static queue of bundle names that Loading walks in a coroutine hosted by AssetBundleManager. For
 * each queued entry it logs, then waits until the manager's checkABloaded reports true. That check
 * takes no bundle name, and the queue is kept after the walk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ABloadMgr {
	public ABloadMgr () {}
	private static List<Enum_Bundle> list           = new List<Enum_Bundle> ();
	public static void AddABpackage(Enum_Bundle bunle){
		list.Add (bunle);
	}
	
	public static void Loading(){
        AssetBundles.AssetBundleManager.StartCoroutine(doLoading(), string.Empty);
	}

    static IEnumerator doLoading()
    {
        foreach (var ab_name in list)
        {
            string item = ab_name.ToString();
            DebugTool.LogRed("加载 ----->----->----->-----> " + ab_name);
            DebugTool.LogRed("加载加载 ----->----->----->-----> " + AssetBundles.AssetBundleManager.checkABloaded());
            yield return new WaitUntil(() => AssetBundles.AssetBundleManager.checkABloaded());
            DebugTool.LogRed("成功加载 ----->----->----->-----> " + ab_name + " | " + AssetBundles.AssetBundleManager.checkABloaded());
        }
    }
}
