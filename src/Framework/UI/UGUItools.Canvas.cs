/*
 * Finds or creates root canvases by name and caches them in a dictionary, and builds three
 * full-stretch layer nodes under the main canvas on demand. RootCanvas checks the cache, then a
 * parentless scene object with that name, and only then creates a persistent canvas, and it does
 * so only for names defined in Enum_Canvas, using the enum value as the sort order. The three
 * layer properties share one lazy path: reading a layer whose cached reference is null creates
 * every missing layer, in the order DOWN, MID, UP. ForgetLayer and CleanCanvasSign clear those
 * references so the next read rebuilds them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// 根画布: 按名字找场景里的根画布, Enum_Canvas 里的画布没有时创建一次 (排序值即枚举值), 常驻;
/// 主画布 Canvas 下的三层节点 DOWN / MID / UP 用时创建
/// </summary>
public static partial class UGUItools
{
    /// <summary>
    /// Cache keyed by canvas name. A destroyed canvas still sits here but compares equal to null,
    /// so RootCanvas looks it up again.
    /// </summary>
    static readonly Dictionary<string, Canvas> s_canvases = new Dictionary<string, Canvas>();
    static GameObject s_down, s_mid, s_up;

    public static GameObject RootCanvasGo_DOWN { get { return Layer(ref s_down); } }
    public static GameObject RootCanvasGo_MID { get { return Layer(ref s_mid); } }
    public static GameObject RootCanvasGo_UP { get { return Layer(ref s_up); } }

    /// <summary>
    /// Any missing layer triggers creation of all missing ones, so the first access creates DOWN,
    /// MID, UP in that fixed order whichever property was read. The ref field is filled by then and
    /// is returned.
    /// </summary>
    static GameObject Layer(ref GameObject node)
    {
        if (node == null)
        {
            if (s_down == null) s_down = CreateLayer("DOWN");
            if (s_mid == null) s_mid = CreateLayer("MID");
            if (s_up == null) s_up = CreateLayer("UP");
        }
        return node;
    }

    static GameObject CreateLayer(string name)
    {
        // Parents the layer under the main canvas, which RootCanvas creates if it is absent.
        GameObject go = createObjTo(name, RootCanvasGo(Enum_Canvas.Canvas.ToString()), true);
        go.layer = (int)Enum_Layer.UI;
        RectTransform rt = addCompTo<RectTransform>(go);
        // Anchors 0..1 with a zero sizeDelta make the layer fill its parent exactly.
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.sizeDelta = Vector2.zero;
        return go;
    }

    // 被删的是三层节点之一时忘掉它, 下次用时重建
    static void ForgetLayer(GameObject go)
    {
        if (go == s_down) s_down = null;
        if (go == s_mid) s_mid = null;
        if (go == s_up) s_up = null;
    }

    /// <summary>
    /// 忘掉三层节点 (它们随主画布的子节点一起被清掉后, 下次用时重建)
    /// </summary>
    public static void CleanCanvasSign()
    {
        s_down = null;
        s_mid = null;
        s_up = null;
    }

    public static GameObject RootCanvasGo(string name = "Canvas")
    {
        Canvas canvas = RootCanvas(name);
        return canvas != null ? canvas.gameObject : null;
    }

    /// <summary>
    /// 名为 name 的根画布; 场景里没有时, Enum_Canvas 中的画布新建一个, 其它名字返回 null
    /// </summary>
    public static Canvas RootCanvas(string name = "Canvas")
    {
        Canvas canvas;
        // Unity's overloaded null check makes a destroyed cached canvas fall through to a fresh
        // lookup.
        if (s_canvases.TryGetValue(name, out canvas) && canvas != null)
        {
            return canvas;
        }
        GameObject go = FindRoot(name);
        if (go != null)
        {
            // A parentless scene object with this name is reused and cached. Unlike
            // createRootCanvas, no scaler, raycaster or sort order is set here.
            return s_canvases[name] = addCompTo<Canvas>(go);
        }
        Enum_Canvas order;
        // Enum.TryParse also accepts numeric strings such as "7", so IsDefined rejects numbers
        // that name no member. Names outside the enum get null.
        if (!Enum.TryParse(name, out order) || !Enum.IsDefined(typeof(Enum_Canvas), order))
        {
            return null;
        }
        // Overlay canvas scaled from a 640x1136 reference. A match value of 1 scales by height
        // only.
        return createRootCanvas(RenderMode.ScreenSpaceOverlay, (int)order, CanvasScaler.ScaleMode.ScaleWithScreenSize, new Vector2(640, 1136),
            CanvasScaler.ScreenMatchMode.MatchWidthOrHeight, 1, 100, 100, name, (int)Enum_Layer.UI);
    }

    static GameObject FindRoot(string name)
    {
        // The "/" prefix limits Find to active root objects. The parent check is a second guard.
        GameObject go = GameObject.Find("/" + name);
        return go != null && go.transform.parent == null ? go : null;
    }

    /// <summary>
    /// 建 (或取同名的) 根画布, 带缩放器和射线检测, 常驻
    /// </summary>
    public static Canvas createRootCanvas(RenderMode renderMode, int sortingOrder, CanvasScaler.ScaleMode scaleMode, Vector2 referenceResolution,
        CanvasScaler.ScreenMatchMode matchMode, float matchWidthOrHeight, float referencePixelsPerUnit, float planeDistance, string name, int layer)
    {
        GameObject go = FindRoot(name);
        if (go == null)
        {
            // Only a newly made object is marked DontDestroyOnLoad. A root found in the scene
            // keeps its current lifetime.
            go = new GameObject(name);
            Object.DontDestroyOnLoad(go);
        }
        go.layer = layer;
        Canvas canvas = addCompTo<Canvas>(go);
        canvas.renderMode = renderMode;
        canvas.sortingOrder = sortingOrder;
        canvas.planeDistance = planeDistance;
        CanvasScaler scaler = addCompTo<CanvasScaler>(go);
        scaler.uiScaleMode = scaleMode;
        scaler.referenceResolution = referenceResolution;
        scaler.screenMatchMode = matchMode;
        scaler.matchWidthOrHeight = matchWidthOrHeight;
        addCompTo<GraphicRaycaster>(go);
        // Overwrites any cached entry, so a rebuilt canvas replaces a destroyed one.
        s_canvases[name] = canvas;
        return canvas;
    }
}
