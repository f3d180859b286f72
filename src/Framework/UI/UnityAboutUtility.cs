/*
 * Maps the running platform to a folder name used for asset bundles, and builds the URL prefix for
 * StreamingAssets.
 */
using UnityEngine;

/// <summary>
/// 平台名 (资源包目录名) 和包内资源的路径
/// </summary>
public static class UnityAboutUtility
{
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.WindowsEditor:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXEditor:
                return "OSX";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            default:
                // Every unlisted platform, WebGL included, is treated as "Linux".
                return "Linux";
        }
    }

    /// <summary>
    /// StreamingAssets 的地址 (安卓在 apk 里)
    /// </summary>
    public static string GetFilePath()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, streaming assets live inside the apk, so the URL points into the archive
            // with "!/assets/". Both results end in a slash so file names can be appended.
            return "jar:file://" + Application.dataPath + "!/assets/";
        }
        return "file://" + Application.streamingAssetsPath + "/";
    }
}
