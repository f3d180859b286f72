using System;
using UnityEngine;

/// <summary>
/// 常驻: 切场景时不删掉
/// </summary>
public class DontRemove : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}

/// <summary>
/// 一直铺满父节点 (关掉就不再跟着调整)
/// </summary>
public class AutoFitable : MonoBehaviour
{
    void OnEnable()
    {
        UGUI_Layout.KeepFit(gameObject);
    }

    void LateUpdate()
    {
        UGUI_Layout.KeepFit(gameObject);
    }
}

/// <summary>
/// 界面铺满父节点
/// </summary>
public static class UGUI_Layout
{
    /// <summary>
    /// 铺满父节点, 左右 (x 左, y 右) 上下 (x 上, y 下) 各留边, 再挪 posxy 和 pos3
    /// </summary>
    public static void KeepFit(GameObject go, Vector2 left_right = default(Vector2), Vector2 top_bottom = default(Vector2), Vector2 posxy = default(Vector2), Vector3 pos3 = default(Vector3))
    {
        RectTransform rt = go.transform as RectTransform;
        if (rt == null)
        {
            return;
        }
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.sizeDelta = new Vector2(-(left_right.x + left_right.y), -(top_bottom.x + top_bottom.y));
        rt.anchoredPosition3D = new Vector3((left_right.x - left_right.y) / 2f + posxy.x, (top_bottom.y - top_bottom.x) / 2f + posxy.y, 0f) + pos3;
    }

    /// <summary>
    /// 挂上 AutoFitable, 界面一直铺满父节点
    /// </summary>
    public static void AutoFit(GameObject go)
    {
        UGUItools.addCompTo<AutoFitable>(go);
    }

    public static void SetRectTransform_DeltaSize(RectTransform rt, Vector2 size)
    {
        rt.sizeDelta = size;
    }
}

/// <summary>
/// 预制体里嵌的预制体: 挂在占位节点上, 醒来时把 prefab 复制到自己下面
/// </summary>
public class PrefabInPrefab : MonoBehaviour
{
    public GameObject prefab;
    GameObject child;

    void Awake()
    {
        Generate();
    }

    GameObject Generate()
    {
        if (child == null && prefab != null)
        {
            child = Instantiate(prefab, transform, false);
            child.name = prefab.name;
        }
        else if (child == null)
        {
            // 没给 prefab (嵌的预制体不在工程里, 节点是空白的占位): 嵌的预制体是它下面与它同名的子节点
            Transform placeholder = transform.Find(name);
            child = placeholder != null ? placeholder.gameObject : null;
        }
        return child;
    }

    /// <summary>
    /// 把 node 里嵌的预制体 (它的子节点; 没有嵌就是 node 自己) 交给 callback
    /// </summary>
    public static void GetChild(Transform node, Action<GameObject> callback)
    {
        if (node == null)
        {
            return;
        }
        PrefabInPrefab pip = node.GetComponent<PrefabInPrefab>();
        GameObject go = pip != null ? pip.Generate() : null;
        callback(go != null ? go : node.gameObject);
    }

    public static void GetChild(GameObject node, Action<GameObject> callback)
    {
        if (node != null)
        {
            GetChild(node.transform, callback);
        }
    }
}
