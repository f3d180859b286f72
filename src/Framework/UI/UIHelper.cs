/*
 * Static helpers that UI code calls directly. They cover node activation, cloning and clearing,
 * layers, click hookup, screen, canvas and world position conversion, config string parsing,
 * random picks, time text, tweens and common button filling. The class is partial, and FillBtnIcon
 * is declared here but given its body in the loading part, which FillCommonBtn relies on for
 * icons. The only field here is the Unix epoch shared by the timestamp conversions. Many helpers
 * return early on null nodes, so callers can pass Find results that may fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace melbeVo
{
    /// <summary>
    /// 界面常用的小工具: 显隐, 复制/清理节点, 点击, 坐标换算, 配置字符串解析, 随机数, 时间格式
    /// </summary>
    public static partial class UIHelper
    {
        /// <summary>
        /// Each name is appended to UI_Item_Star_ to pick the star prefab in SetItemStars.
        /// </summary>
        public enum Enum_StarUseType
        {
            Normal,
            Action,
            Dance,
        }

        /// <summary>
        /// The integer value indexes the bar-separated names in GetPrefByName, clamped to the last
        /// name.
        /// </summary>
        public enum Enum_ActionIconType
        {
            GraphicalForBattle,
            GraphicalForCard,
            BGForCard,
        }

        /// <summary>
        /// Y makes FillCommonBtn squash the button vertically while it is pressed.
        /// </summary>
        public enum BtnAnimType
        {
            None,
            Y,
        }

        #region 节点

        public static void SetActive(bool active, params GameObject[] gos)
        {
            if (gos == null)
            {
                return;
            }
            for (int i = 0; i < gos.Length; i++)
            {
                // Null entries are skipped, and objects already in the wanted state are left
                // alone.
                if (gos[i] != null && gos[i].activeSelf != active)
                {
                    gos[i].SetActive(active);
                }
            }
        }

        /// <summary>
        /// 删除所有子节点 (名为 exceptName 的保留)
        /// </summary>
        public static void DestroyAllChildren(this Transform parent, string exceptName = null)
        {
            if (parent == null)
            {
                return;
            }
            // Object.Destroy is deferred to the end of the frame, so destroyed children still
            // count in childCount until then. Code that adds new children in the same frame sees
            // both old and new. Children named exceptName survive; a null or empty exceptName
            // removes all of them.
            for (int i = parent.childCount - 1; i >= 0; i--)
            {
                Transform child = parent.GetChild(i);
                if (string.IsNullOrEmpty(exceptName) || child.name != exceptName)
                {
                    Object.Destroy(child.gameObject);
                }
            }
        }

        /// <summary>
        /// 把 prefab 复制到 parent 下 (prefab 为空时新建空对象), 复制品总是激活. drawOrder: 缩放倍数;
        /// togglev: 换掉 parent 原有的子节点 (换图标, 模型, 主题, 特效; 列表和场景的容器传 false); localScale: 缩放从一算起 (否则从预制体的缩放算起);
        /// localPos: 位置归零; isParentDestroy: 同 togglev (具名调用)
        /// </summary>
        public static GameObject CloneGo()
        {
            // Builds an empty, parentless GameObject at unit scale.
            return CloneGo(null);
        }

        public static GameObject CloneGo(this Transform parent, GameObject prefab = null, float drawOrder = 1f, bool togglev = false,
            bool localScale = true, bool localPos = true, bool isParentDestroy = false)
        {
            // Either flag clears the parent first, but the old children disappear only at the end
            // of the frame.
            if (togglev || isParentDestroy)
            {
                DestroyAllChildren(parent);
            }
            GameObject go;
            if (prefab != null)
            {
                go = Object.Instantiate(prefab);
                // Instantiate adds (Clone) to the name, so the prefab's name is restored and later
                // lookups by that name match.
                go.name = prefab.name;
            }
            else
            {
                go = new GameObject("GameObject");
            }
            if (parent != null)
            {
                // worldPositionStays false keeps the clone's local values. Only the root takes the
                // parent's layer; its children keep the layers from the prefab.
                go.transform.SetParent(parent, false);
                go.layer = parent.gameObject.layer;
            }
            // Example: drawOrder 0.5 with localScale true gives (0.5, 0.5, 0.5). With localScale
            // false, a prefab scaled 2 gives 1.
            go.transform.localScale = (localScale ? Vector3.one : go.transform.localScale) * drawOrder;
            if (localPos)
            {
                go.transform.localPosition = Vector3.zero;
            }
            // The clone is activated even if the prefab was saved inactive.
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// 同 CloneGo, 交出复制品上的 T (没有就挂上)
        /// </summary>
        public static T CloneT<T>(this Transform parent, GameObject prefab = null, float drawOrder = 1f, bool togglev = false,
            bool localScale = true, bool localPos = true) where T : Component
        {
            // isParentDestroy is not passed on, so only togglev clears the parent here.
            return UGUItools.addCompTo<T>(CloneGo(parent, prefab, drawOrder, togglev, localScale, localPos));
        }

        public static T CreateOnePrefab<T>(GameObject prefab, GameObject parent) where T : Component
        {
            return UGUItools.createCompByPrefab<T>(prefab, parent, true, true);
        }

        /// <summary>
        /// 直接子节点上已有的 T
        /// </summary>
        public static T[] FindComsInDirectChilren<T>(this Transform parent) where T : Component
        {
            List<T> list = new List<T>();
            for (int i = 0; i < parent.childCount; i++)
            {
                // Only the first T on each direct child is kept, and children without one are
                // skipped. Result positions therefore need not match child indexes.
                T[] comps = parent.GetChild(i).GetComponents<T>();
                if (comps.Length > 0)
                {
                    list.Add(comps[0]);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 改对象及其子孙的层 (名为 exceptName 的子树不改)
        /// </summary>
        public static void ChangeLayer(int layer, GameObject go, string exceptName = null)
        {
            // A node named exceptName stops the walk there, so its whole subtree keeps its layers,
            // even when that node is the root.
            if (go == null || (exceptName != null && go.name == exceptName))
            {
                return;
            }
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                ChangeLayer(layer, child.gameObject, exceptName);
            }
        }

        public static void ChangeLayer(Enum_Layer layer, GameObject go)
        {
            // No exception name is passed, so the whole tree changes.
            ChangeLayer((int)layer, go);
        }

        public static int MakeLayerMask(int[] layers, bool inverse = false)
        {
            int mask = 0;
            for (int i = 0; i < layers.Length; i++)
            {
                // Example: layers 0 and 5 give 1 | 32 = 33. With inverse set the result is ~33,
                // which selects every layer except those two.
                mask |= 1 << layers[i];
            }
            return inverse ? ~mask : mask;
        }

        public static int MakeLayerMask(string[] layerNames, bool inverse = false)
        {
            int[] layers = new int[layerNames.Length];
            for (int i = 0; i < layerNames.Length; i++)
            {
                layers[i] = LayerMask.NameToLayer(layerNames[i]);
            }
            return MakeLayerMask(layers, inverse);
        }

        /// <summary>
        /// 换到前面的画布 frontCanvas 下, 世界位置不变, 放在最上层
        /// </summary>
        public static void ResetForFrontPos(Transform trans, Transform frontCanvas)
        {
            // worldPositionStays true keeps the node in place on screen while its parent changes.
            // As last sibling it is drawn after its siblings, so it sits on top.
            trans.SetParent(frontCanvas, true);
            trans.SetAsLastSibling();
        }

        #endregion

        #region 点击

        public static void OnClick(VoidDelegate callback, params GameObject[] gos)
        {
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i] != null)
                {
                    // The callback is assigned with =, so it replaces any onClick already on the
                    // returned listener rather than adding to it.
                    UGUIEventListener.Get(gos[i], Enum_SoundEffect_UI.anniu.ToString()).onClick = callback;
                }
            }
        }

        public static void OnDown(VoidDelegate callback, params GameObject[] gos)
        {
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i] != null)
                {
                    // Enum_Key.Down ties the button sound to the press, matching the onDown
                    // callback.
                    UGUIEventListener.Get(gos[i], Enum_SoundEffect_UI.anniu.ToString(), true, Enum_Key.Down).onDown = callback;
                }
            }
        }

        /// <summary>
        /// 点击的屏幕位置
        /// </summary>
        public static Vector3 GetClickPos()
        {
            // Input.mousePosition is in pixels, measured from the bottom-left corner of the
            // screen.
            return Input.mousePosition;
        }

        /// <summary>
        /// 指针是否在这些根画布里的界面上
        /// </summary>
        public static bool RayOverUI(params string[] canvasNames)
        {
            EventSystem es = EventSystem.current;
            if (es == null)
            {
                return false;
            }
            PointerEventData data = new PointerEventData(es);
            data.position = GetClickPos();
            List<RaycastResult> results = new List<RaycastResult>();
            // Every raycaster under the current EventSystem is hit-tested at the pointer. A hit
            // counts only if its outermost Canvas has one of the given names. With no EventSystem
            // or no names, the result is false.
            es.RaycastAll(data, results);
            for (int i = 0; i < results.Count; i++)
            {
                Canvas root = RootCanvasOf(results[i].gameObject.transform);
                if (root != null && Array.IndexOf(canvasNames, root.name) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 数组里有没有这个值, 有时 index 为它的位置 (没有时为 -1)
        /// </summary>
        public static bool IsContains<T>(T[] array, T val, out int index)
        {
            index = array == null ? -1 : System.Array.IndexOf(array, val);
            return index >= 0;
        }

        #endregion

        #region 坐标

        static Canvas RootCanvasOf(Transform t)
        {
            Canvas root = null;
            // The walk goes all the way to the scene root and keeps overwriting root. It therefore
            // ends with the outermost Canvas, not the nearest, and gives null when no ancestor has
            // a Canvas.
            for (; t != null; t = t.parent)
            {
                Canvas[] c = t.GetComponents<Canvas>();
                if (c.Length > 0)
                {
                    root = c[0];
                }
            }
            return root;
        }

        /// <summary>
        /// 屏幕坐标 -> 画布坐标 (canvas 为空时用名为 canvasName 的根画布); 给了 relative 时换成它父节点下的本地坐标 (可直接赋给 relative.localPosition)
        /// </summary>
        public static Vector3 PosScreen2Canvas(Canvas canvas, Vector3 screenPos, Transform relative = null, string canvasName = null)
        {
            if (canvas == null && !string.IsNullOrEmpty(canvasName))
            {
                canvas = UGUItools.RootCanvas(canvasName);
            }
            // By this point canvas must be set, either passed in or found by canvasName.
            RectTransform root = (RectTransform)canvas.transform;
            Rect r = root.rect;
            // The screen fraction is mapped onto the canvas rect. Example: on a 1920x1080 screen
            // with a centred 1280x720 rect (x -640, y -360), screenPos (960, 540) gives (0, 0, 0).
            // Any z in screenPos is dropped.
            Vector3 local = new Vector3(r.x + screenPos.x / Screen.width * r.width, r.y + screenPos.y / Screen.height * r.height, 0f);
            if (relative == null || relative.parent == null)
            {
                return local;
            }
            // The point goes to world space through the canvas, then into the space of relative's
            // parent, which is the space localPosition is measured in.
            return relative.parent.InverseTransformPoint(root.TransformPoint(local));
        }

        /// <summary>
        /// 界面节点 -> 屏幕坐标 (canvas 为空时用名为 canvasName 的根画布)
        /// </summary>
        public static Vector3 PosCanvas2Screen(Canvas canvas, Transform trans, string canvasName = null)
        {
            if (canvas == null && !string.IsNullOrEmpty(canvasName))
            {
                canvas = UGUItools.RootCanvas(canvasName);
            }
            RectTransform root = (RectTransform)canvas.transform;
            Rect r = root.rect;
            Vector3 p = root.InverseTransformPoint(trans.position);
            // This is the inverse of PosScreen2Canvas. With the same 1280x720 rect and 1920x1080
            // screen, a node at canvas (0, 0) maps to (960, 540).
            return new Vector3((p.x - r.x) / r.width * Screen.width, (p.y - r.y) / r.height * Screen.height, 0f);
        }

        /// <summary>
        /// 场景里的世界坐标 (主相机看到的) -> 画布坐标
        /// </summary>
        public static Vector3 PosWorld2Canvas(Vector3 worldPos, Canvas canvas, Transform relative = null)
        {
            // Without a main camera, worldPos is used as a screen position unchanged. The camera
            // depth in z is dropped later by PosScreen2Canvas.
            Vector3 screen = Camera.main != null ? Camera.main.WorldToScreenPoint(worldPos) : worldPos;
            return PosScreen2Canvas(canvas, screen, relative);
        }

        public static Vector3 PosMouse2Canvas(Canvas canvas, Transform relative)
        {
            return PosScreen2Canvas(canvas, GetClickPos(), relative);
        }

        /// <summary>
        /// 节点在其根画布里的坐标; includeSelf 为 false 时是其父节点的 (用来算要赋的 localPosition)
        /// </summary>
        public static Vector3 CalUIPosRelateToCanvas(this Transform trans, bool includeSelf = true)
        {
            Canvas root = RootCanvasOf(trans);
            Transform t = includeSelf || trans.parent == null ? trans : trans.parent;
            // With no Canvas above the node, its world position is returned as is.
            return root != null ? root.transform.InverseTransformPoint(t.position) : t.position;
        }

        #endregion

        #region 配置字符串

        /// <summary>
        /// 按 separator (默认逗号) 拆开并转成 T (空项跳过)
        /// </summary>
        public static T[] StringToTArray<T>(this string str, char separator = ',')
        {
            if (string.IsNullOrEmpty(str))
            {
                return new T[0];
            }
            // Each part is trimmed and empty parts are dropped, so " 1, 2,,3 " gives [1, 2, 3].
            // ChangeType with InvariantCulture reads 1.5 with a dot in every locale. A part that
            // cannot be converted throws.
            string[] parts = str.Split(separator);
            List<T> list = new List<T>(parts.Length);
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i].Trim();
                if (part.Length > 0)
                {
                    list.Add((T)Convert.ChangeType(part, typeof(T), CultureInfo.InvariantCulture));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 去掉所有空白
        /// </summary>
        public static string GetTrimString(this string str)
        {
            if (str == null)
            {
                return string.Empty;
            }
            // Inner whitespace is removed too, so " 1, 2 " becomes "1,2".
            StringBuilder sb = new StringBuilder(str.Length);
            foreach (char c in str)
            {
                if (!char.IsWhiteSpace(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public static Vector2 String2Vector2(string str, char separator = ',')
        {
            float[] v = StringToTArray<float>(GetTrimString(str), separator);
            // Missing parts default to zero, so "3" gives (3, 0).
            return new Vector2(v.Length > 0 ? v[0] : 0f, v.Length > 1 ? v[1] : 0f);
        }

        public static Vector3 String2Vector3(string str, char separator = ',')
        {
            float[] v = StringToTArray<float>(GetTrimString(str), separator);
            // Missing components are zero, so "1,2" gives (1, 2, 0).
            return new Vector3(v.Length > 0 ? v[0] : 0f, v.Length > 1 ? v[1] : 0f, v.Length > 2 ? v[2] : 0f);
        }

        /// <summary>
        /// 十六进制颜色 RRGGBB 或 RRGGBBAA (可带 #)
        /// </summary>
        public static Color String2Color(string str)
        {
            string hex = GetTrimString(str).TrimStart('#');
            float[] c = { 1f, 1f, 1f, 1f };
            // Each full pair of hex digits fills one channel in R, G, B, A order, and channels
            // without a pair stay 1. Example: FF8000 gives (1, 128/255, 0, 1). A trailing odd
            // digit is ignored.
            for (int i = 0; i < 4 && i * 2 + 2 <= hex.Length; i++)
            {
                c[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
            }
            return new Color(c[0], c[1], c[2], c[3]);
        }

        /// <summary>
        /// 多语言文本的替换内容: 以逗号连接
        /// </summary>
        public static string BuildReplaceContent(params object[] args)
        {
            // Each argument becomes its own string form, so (3, "a") gives 3,a.
            return string.Join(",", args);
        }

        /// <summary>
        /// 图标预制体名: 配置里以 | 隔开的各用途名字, 按用途取
        /// </summary>
        public static string GetPrefByName(string names, Enum_ActionIconType type)
        {
            // Names go through StringToTArray, which trims and drops empty entries. So a|  |c
            // yields [a, c], and positions count only the non-empty names.
            string[] parts = StringToTArray<string>(names, '|');
            if (parts.Length == 0)
            {
                return string.Empty;
            }
            // Types past the last name fall back to that name. For example, names a|b with
            // BGForCard (2) give b.
            return parts[Math.Min((int)type, parts.Length - 1)];
        }

        public static bool CheckIsInt(double val)
        {
            // The tolerance is 0.0001, so 2.00005 counts as whole but 2.001 does not.
            return Math.Abs(val - Math.Round(val)) < 0.0001;
        }

        /// <summary>
        /// 长度: 中文算两个, 其它算一个
        /// </summary>
        public static int GetChineseEnglishLength(string str)
        {
            int len = 0;
            foreach (char c in str)
            {
                // Characters from U+4E00 to U+9FFF count as two, so "ab中" gives 4.
                len += c >= 0x4E00 && c <= 0x9FFF ? 2 : 1;
            }
            return len;
        }

        public static string Num2ShortString(int num)
        {
            if (num >= 1000000)
            {
                // One decimal place, rounded, with a dot in every locale. 2,345,678 gives 2.3M,
                // 1,999 gives 2K, and 999 stays 999. Negative numbers are shown in full.
                return (num / 1000000f).ToString("0.#", CultureInfo.InvariantCulture) + "M";
            }
            if (num >= 1000)
            {
                return (num / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "K";
            }
            return num.ToString();
        }

        public static bool IsContains<T>(IEnumerable<T> list, T val)
        {
            if (list == null)
            {
                return false;
            }
            foreach (T item in list)
            {
                // The default comparer compares value types by value. A null list gives false.
                if (EqualityComparer<T>.Default.Equals(item, val))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region 随机

        /// <summary>
        /// [min, max] 里取 count 个数, 先取不重复的, 不够时再重复取
        /// </summary>
        public static int[] GetRandomArray(int count, int min, int max)
        {
            // Unity's int Random.Range excludes its upper bound, which matches the pool index
            // range Pick asks for.
            return Pick(count, min, max, (a, b) => Random.Range(a, b));
        }

        /// <summary>
        /// 同 GetRandomArray, 但由 seed 决定 (同一回合两端取得一样)
        /// </summary>
        public static int[] GetPseudoRandomArray(int count, int min, int max, int seed)
        {
            System.Random rnd = new System.Random(seed);
            // System.Random with the same seed gives the same sequence on the same runtime. Its
            // Next(a, b) also excludes b, so it can stand in for Range.
            return Pick(count, min, max, rnd.Next);
        }

        static int[] Pick(int count, int min, int max, Func<int, int, int> next)
        {
            // A negative count gives an empty array.
            int[] result = new int[Math.Max(count, 0)];
            List<int> pool = new List<int>();
            for (int i = 0; i < result.Length; i++)
            {
                // The pool holds each value from min to max once. Each pick removes one value, and
                // an empty pool is refilled, so values repeat only after all have been used.
                // Example: count 5 in [1, 3] gives a permutation of 1..3, then two distinct
                // values.
                if (pool.Count == 0)
                {
                    for (int v = min; v <= max; v++)
                    {
                        pool.Add(v);
                    }
                    // When max is below min the pool stays empty, the loop stops, and the rest of
                    // the result stays 0.
                    if (pool.Count == 0)
                    {
                        break;
                    }
                }
                int idx = next(0, pool.Count);
                result[i] = pool[idx];
                pool.RemoveAt(idx);
            }
            return result;
        }

        /// <summary>
        /// [min, max] 里取 count 个数, 相邻两个不同
        /// </summary>
        public static int[] GetNotNextRandomArray(int count, int min, int max)
        {
            int[] result = new int[Math.Max(count, 0)];
            for (int i = 0; i < result.Length; i++)
            {
                // Passing max + 1 makes max itself reachable.
                int v = Random.Range(min, max + 1);
                if (i > 0 && v == result[i - 1] && max > min)
                {
                    // A repeat of the previous value is bumped by one, wrapping from max to min.
                    // In [1, 3], a draw of 3 after a 3 becomes 1. When max equals min, every value
                    // is the same.
                    v = v == max ? min : v + 1;
                }
                result[i] = v;
            }
            return result;
        }

        /// <summary>
        /// 1..total 里不重复地取 count 个
        /// </summary>
        public static int[] GetRequestNumByCount(int count, int total)
        {
            // Clamping count to total keeps Pick from refilling, so all values differ. For
            // example, count 5 with total 3 gives a shuffle of 1..3.
            return GetRandomArray(Math.Min(count, total), 1, total);
        }

        /// <summary>
        /// 打乱顺序的新表
        /// </summary>
        public static List<T> GetRandomList<T>(List<T> list)
        {
            // The list is copied, so the input is not changed. Each step moves one random
            // remaining item into the result.
            List<T> rest = new List<T>(list);
            List<T> result = new List<T>(list.Count);
            while (rest.Count > 0)
            {
                int idx = Random.Range(0, rest.Count);
                result.Add(rest[idx]);
                rest.RemoveAt(idx);
            }
            return result;
        }

        #endregion

        #region 时间

        /// <summary>
        /// The Unix epoch in UTC, shared by both timestamp conversions.
        /// </summary>
        static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 秒级时间戳 -> 本地时间
        /// </summary>
        public static DateTime Timestamp2DateTime(long timestamp)
        {
            return s_epoch.AddSeconds(timestamp).ToLocalTime();
        }

        public static long DateTime2Timestamp(DateTime time)
        {
            // ToUniversalTime treats a DateTime of Unspecified kind as local. The cast to long
            // cuts off fractional seconds.
            return (long)(time.ToUniversalTime() - s_epoch).TotalSeconds;
        }

        /// <summary>
        /// 秒 -> 时:分:秒
        /// </summary>
        public static string TimeFormat(long seconds)
        {
            seconds = Math.Max(seconds, 0);
            // Hours are not wrapped at 24: 3725 gives 01:02:05 and 90000 gives 25:00:00.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>
        /// 秒 -> 分:秒 (小时折进分钟); padMinutes 为 false 时分钟不补零
        /// </summary>
        public static string GetCDTimeBySecondWithoutHour(float seconds, bool padMinutes = true)
        {
            int s = Math.Max((int)seconds, 0);
            // Fractions are cut off and negatives become 0. For example, 3725.9 gives 62:05, and
            // 307 with padMinutes false gives 5:07.
            return string.Format(padMinutes ? "{0:D2}:{1:D2}" : "{0}:{1:D2}", s / 60, s % 60);
        }

        /// <summary>
        /// 私聊消息时间: 当天的只显示时:分
        /// </summary>
        public static string PrivateChatTimeFormat(long time, DateTime serverTime)
        {
            DateTime t = Timestamp2DateTime(time);
            // The message's local date is compared with serverTime.Date as given; serverTime is
            // not converted to another kind first.
            return t.Date == serverTime.Date ? t.ToString("HH:mm") : t.ToString("MM-dd HH:mm");
        }

        #endregion

        #region 动画

        /// <summary>
        /// 宝箱绕 axis 转一圈回到 euler
        /// </summary>
        public static IEnumerator RollBox(Transform box, Vector3 euler, Vector3 axis)
        {
            const float duration = 0.5f;
            // The angle grows from 0 to 360 over 0.5 s of scaled time, so the box does not move
            // while timeScale is 0. The loop stops early if the box is destroyed.
            for (float t = 0f; t < duration && box != null; t += Time.deltaTime)
            {
                box.localEulerAngles = euler + axis * (360f * t / duration);
                yield return null;
            }
            if (box != null)
            {
                // The last loop frame stops short of a full turn, so the box snaps exactly back to
                // euler.
                box.localEulerAngles = euler;
            }
        }

        #endregion

        #region Shader

        /// <summary>
        /// 材质重新指向同名的 shader
        /// </summary>
        public static void ReflashShader(Material mat)
        {
            if (mat != null && mat.shader != null)
            {
                // Shader.Find looks the shader up again by its name, so the material points at the
                // shader loaded under that name.
                mat.shader = Shader.Find(mat.shader.name);
            }
        }

        /// <summary>
        /// 标签为 tag 的对象 (含 go 及其子孙) 的材质重新指向同名的 shader
        /// </summary>
        public static void ResetShaderByTag(string tag, GameObject go)
        {
            // Inactive renderers are included, and the tag is checked on each renderer's own
            // GameObject. sharedMaterials are changed in place, so every renderer using those
            // materials is affected.
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>(true))
            {
                if (r.CompareTag(tag))
                {
                    foreach (Material m in r.sharedMaterials)
                    {
                        ReflashShader(m);
                    }
                }
            }
        }

        #endregion

        #region 缓动

        /// <summary>
        /// 在 time 秒内移到本地坐标 pos
        /// </summary>
        public static void MoveTo(GameObject go, Vector3 pos, float time, iTween.EaseType easeType = iTween.EaseType.linear, iTween.LoopType loopType = iTween.LoopType.none)
        {
            // islocal true makes iTween treat pos as localPosition. loopType can make the move
            // repeat.
            iTween.MoveTo(go, iTween.Hash("position", pos, "time", time, "easetype", easeType, "looptype", loopType, "islocal", true));
        }

        /// <summary>
        /// 在 time 秒内移到世界坐标 pos
        /// </summary>
        public static void MoveToNotLocal(GameObject go, Vector3 pos, float time, iTween.EaseType easeType = iTween.EaseType.linear)
        {
            iTween.MoveTo(go, iTween.Hash("position", pos, "time", time, "easetype", easeType, "islocal", false));
        }

        public static void ScaleTo(GameObject go, Vector3 scale, float time, iTween.EaseType easeType = iTween.EaseType.linear)
        {
            iTween.ScaleTo(go, iTween.Hash("scale", scale, "time", time, "easetype", easeType));
        }

        public static void RotateTo(GameObject go, Vector3 euler, float time, iTween.EaseType easeType = iTween.EaseType.linear)
        {
            // The rotation is applied as local Euler angles.
            iTween.RotateTo(go, iTween.Hash("rotation", euler, "time", time, "easetype", easeType, "islocal", true));
        }

        #endregion

        #region 通用按钮

        /// <summary>
        /// 通用按钮的内容: 文字, 数量, 图标 (iconInRes 时是资源表的 id, 否则是界面包里的图标名), 点击回调, 按下的动画
        /// </summary>
        public class FillCommonBtnData
        {
            /// <summary>
            /// Null leaves the Text child unchanged; an empty string clears it.
            /// </summary>
            public string text;
            public string num;
            /// <summary>
            /// If this is null or empty, the Icon child is not looked up and no icon loads.
            /// </summary>
            public string iconID;
            /// <summary>
            /// True by default, so iconID is read as a ResVO key unless this is cleared.
            /// </summary>
            public bool iconInRes = true;
            public VoidDelegate clickEvent;
            public BtnAnimType type = BtnAnimType.None;
        }

        /// <summary>
        /// 填通用按钮: 子节点 Text 放文字, Num 放数量, Icon 下放图标; 点击时调 clickEvent
        /// </summary>
        public static void FillCommonBtn(this GameObject btn, FillCommonBtnData data)
        {
            if (btn == null || data == null)
            {
                return;
            }
            // SetText skips null values, so fields left null keep whatever the prefab shows.
            SetText(btn.transform, "Text", data.text);
            SetText(btn.transform, "Num", data.num);
            Transform icon = string.IsNullOrEmpty(data.iconID) ? null : btn.transform.Find("Icon");
            if (icon != null)
            {
                FillBtnIcon(icon, data);
            }
            if (data.clickEvent != null)
            {
                // The callback is assigned with =, replacing any earlier onClick on the listener.
                UGUIEventListener.Get(btn, Enum_SoundEffect_UI.anniu.ToString()).onClick = data.clickEvent;
            }
            if (data.type == BtnAnimType.Y)
            {
                // A press squashes the button to 90% height in 0.05 s, and a release tweens it
                // back to unit scale. These assignments replace any earlier onDown and onUp
                // handlers.
                UGUIEventListener listener = UGUIEventListener.Get(btn, Enum_SoundEffect_UI.anniu.ToString());
                listener.onDown = go => ScaleTo(go, new Vector3(1f, 0.9f, 1f), 0.05f);
                listener.onUp = go => ScaleTo(go, Vector3.one, 0.05f);
            }
        }

        public static void FillCommonBtn(this GameObject btn, string text = null, VoidDelegate clickEvent = null)
        {
            // iconID stays null, so this overload never loads an icon.
            FillCommonBtn(btn, new FillCommonBtnData { text = text, clickEvent = clickEvent });
        }

        /// <summary>
        /// The body is in UIHelper.Load.cs, which loads the icon prefab and clones it under Icon.
        /// </summary>
        static partial void FillBtnIcon(Transform icon, FillCommonBtnData data);

        static void SetText(Transform root, string path, string value)
        {
            // Null means leave the label alone. A missing node or a node without Text is skipped
            // silently.
            if (value == null)
            {
                return;
            }
            Transform node = root.Find(path);
            Text text = node != null ? node.GetComponent<Text>() : null;
            if (text != null)
            {
                text.text = value;
            }
        }

        #endregion
    }
}
