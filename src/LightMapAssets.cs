using UnityEngine;

/// <summary>
/// 一套场景光照贴图 (白天或夜晚), 从资源包加载后交给 UGUItools.swapSky 换上
/// </summary>
public class LightMapAssets : MonoBehaviour
{
}

/// <summary>
/// 主题预制件上记着它当前用的是哪一套光照贴图 (0 白天, 1 夜晚)
/// </summary>
public class MyPrefabLightmapData : MonoBehaviour
{
    public int identy = 0;
}
