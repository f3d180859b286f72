/*
 * Helpers for building and arranging UI objects. The create methods instantiate or build an object
 * and pass it through Place, which sets the parent, can reset the local transform and can activate
 * it. addCompTo is the shared get-or-add-component step used across the codebase. CleanChildren
 * destroys children, optionally only those with a given name, and CloneNew moves a copy's children
 * under an existing object. The remaining helpers wrap child lookup, sprite assignment and
 * Resources loading.
 */
using System;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// UGUI 工具: 由预制体或名字创建界面并挂上组件, 清理子节点, 加载图片
/// </summary>
public static partial class UGUItools
{
    /// <summary>
    /// 复制预制体到 parent 下 (名字与预制体相同); resetTransform: 位置归零、缩放为一; setActive: 激活复制出的对象 (默认激活: 只给 parent
    /// 或 resetTransform 的调用方也要看见从藏起的模板复制出的对象, 传 false 的调用方自己再激活)
    /// </summary>
    public static GameObject CreateCompByPrefab(this GameObject prefab, GameObject parent = null, bool resetTransform = false, bool setActive = true)
    {
        // Instantiated at the scene root first; Place then reparents it while keeping local
        // values.
        GameObject go = Object.Instantiate(prefab);
        go.name = prefab.name;
        Place(go, parent, resetTransform, setActive);
        return go;
    }

    /// <summary>
    /// 复制 Resources 下 path 处的预制体
    /// </summary>
    public static GameObject CreateCompByPrefab(string path, GameObject parent = null, bool resetTransform = false, bool setActive = true)
    {
        // A wrong path makes Resources.Load return null, and Instantiate then throws.
        return CreateCompByPrefab(Resources.Load<GameObject>(path), parent, resetTransform, setActive);
    }

    public static T createCompByPrefab<T>(this GameObject prefab, GameObject parent, bool resetTransform = false, bool setActive = true) where T : Component
    {
        // Clones with the same options, then gets or adds T on the clone.
        return addCompTo<T>(CreateCompByPrefab(prefab, parent, resetTransform, setActive));
    }

    /// <summary>
    /// 新建一个名为 name 的空对象并挂上 T
    /// </summary>
    public static T createCompByName<T>(string name, GameObject parent = null, bool resetTransform = false, bool setActive = false) where T : Component
    {
        // A new GameObject starts active, so setActive false leaves it active unless its parent is
        // inactive.
        GameObject go = new GameObject(name);
        Place(go, parent, resetTransform, setActive);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// 取 go 上的 T, 没有就挂上; parent 不为空时先放到 parent 下
    /// </summary>
    public static T addCompTo<T>(this GameObject go, GameObject parent = null, bool resetTransform = false, bool setActive = false) where T : Component
    {
        // Place is skipped when every option is at its default, so plain lookups leave the
        // hierarchy alone; setActive false never deactivates.
        if (parent != null || resetTransform || setActive)
        {
            Place(go, parent, resetTransform, setActive);
        }
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        return comp;
    }

    public static GameObject createObjTo(string name, GameObject parent = null, bool resetTransform = false)
    {
        GameObject go = new GameObject(name);
        Place(go, parent, resetTransform, false);
        return go;
    }

    static void Place(GameObject go, GameObject parent, bool resetTransform, bool setActive)
    {
        if (parent != null)
        {
            // worldPositionStays false keeps the object's local position, rotation and scale
            // relative to the new parent.
            go.transform.SetParent(parent.transform, false);
        }
        if (resetTransform)
        {
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }
        if (setActive)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// 删除 parent 下的子节点; 给了 name 时只删除叫这个名字的
    /// </summary>
    public static void CleanChildren(Transform parent, string name = null)
    {
        if (parent == null)
        {
            return;
        }
        // Iterates from the last child. Destroy takes effect at the end of the frame, so
        // childCount doesn't change during the loop, and destroyed children stay listed until
        // then.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            if (string.IsNullOrEmpty(name) || child.name == name)
            {
                ForgetLayer(child.gameObject);
                Object.Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// 把 source 复制成 target 自己: 复制出的子节点移到 target 下, target 挂上同类组件并返回它
    /// </summary>
    public static T CloneNew<T>(Transform target, T source, bool keepOldChildren, bool setActive) where T : Component
    {
        // The old children are destroyed at the end of the frame, so for the rest of this frame
        // they sit beside the moved ones.
        if (!keepOldChildren)
        {
            CleanChildren(target);
        }
        GameObject copy = Object.Instantiate(source.gameObject);
        // Children are collected first, because reparenting inside a GetChild loop would shift the
        // indices.
        Transform[] children = new Transform[copy.transform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = copy.transform.GetChild(i);
        }
        foreach (Transform child in children)
        {
            child.SetParent(target, false);
        }
        // The copy's root is destroyed with its components. The returned component on target is an
        // existing or fresh one with its own field values, not a copy of source's.
        Object.Destroy(copy);
        // source.GetType() gives the runtime type, so a subclass passed as a base T is found or
        // added as that subclass.
        T comp = (T)target.gameObject.GetComponent(source.GetType());
        if (comp == null)
        {
            comp = (T)target.gameObject.AddComponent(source.GetType());
        }
        if (setActive)
        {
            target.gameObject.SetActive(true);
        }
        return comp;
    }

    /// <summary>
    /// 节点里嵌的预制体 (见 PrefabInPrefab.GetChild)
    /// </summary>
    public static void GetChild(this Transform node, Action<GameObject> callback)
    {
        PrefabInPrefab.GetChild(node, callback);
    }

    public static T GetChild<T>(GameObject go, string path) where T : Component
    {
        Transform child = go.transform.Find(path);
        // path is relative to go, separated by '/'; the result is null when the child or the
        // component is missing.
        return child != null ? child.GetComponent<T>() : null;
    }

    public static void addSprite(Sprite sprite, Image image)
    {
        image.sprite = sprite;
    }

    public static void addSprite(Texture2D texture, Image image, Rect rect)
    {
        // The pivot is the sprite's center; rect is in texture pixels.
        image.sprite = Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
    }

    public static T loadAssets<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    /// <summary>
    /// 把界面放到 parent 下
    /// </summary>
    public static IComponentBasic addChild(IComponentBasic view, GameObject parent)
    {
        Component comp = view as Component;
        if (comp != null && parent != null)
        {
            // false keeps the view's local transform values under the new parent.
            comp.transform.SetParent(parent.transform, false);
        }
        return view;
    }

    /// <summary>
    /// 删除界面下的所有子节点
    /// </summary>
    public static IComponentBasic CleanChildren(IComponentBasic view)
    {
        Component comp = view as Component;
        if (comp != null)
        {
            CleanChildren(comp.transform);
        }
        return view;
    }

    /// <summary>
    /// 当前的一套光照贴图 (0 白天, 1 夜晚); 渲染不在这里, 只记下换上的是哪一套
    /// </summary>
    public static int curSkyIndex;

    public static void swapSky(LightMapAssets lightMap, int index)
    {
        curSkyIndex = index;
    }
}
