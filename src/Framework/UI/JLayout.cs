/*
 * Lays out a grid list on a scroll view's content node. DoInit stores the config and passes the
 * data to RefreshDatas, which must not be called first because it reads the config. RefreshDatas
 * gives existing items new data, destroys surplus items, resizes the content along the scroll axis
 * and restores a scroll position. Items for the remaining data are cloned from the prefab all at
 * once, or frameWorkCnt per frame from Update, and each receives its data through TryRefreshUI.
 * Cells fill dirCellWidth positions across the scroll direction before starting a new line,
 * measured from the content's top-left corner.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace melbeVo
{
    /// <summary>
    /// 列表里一项的数据
    /// </summary>
    public interface IJLayoutItemData
    {
    }

    /// <summary>
    /// 列表的排法: prefab 项的模板; dir 滚动方向; cellSize, spacing 格子大小和间距; dirCellWidth 横着 (与滚动方向垂直) 放几格;
    /// dirViewLen 可见长度; frameWorkCnt 每帧建几项 (0 为一次建完); progress 滚动位置 (0 到 1); bufHalfCnt 可见区外两头各多留几行
    /// </summary>
    public class JLayoutConfig
    {
        public Transform prefab;
        public GridLayoutGroup.Axis dir = GridLayoutGroup.Axis.Vertical;
        public Vector2 cellSize;
        public Vector2 spacing;
        public int dirCellWidth = 1;
        public float dirViewLen;
        public int frameWorkCnt;
        public float progress;
        public int bufHalfCnt;
    }

    /// <summary>
    /// 刷新数据时改的排法
    /// </summary>
    public class ModifyConfig
    {
        public float progress;
    }

    /// <summary>
    /// 列表的一项: 拿到数据时 TryRefreshUI
    /// </summary>
    public abstract class JLayoutItem : ViewBasic
    {
        public abstract void TryRefreshUI(IJLayoutItemData data);

        /// <summary>
        /// 两个值是否不同
        /// </summary>
        public static bool ValDiff<T>(T a, T b)
        {
            // Uses the type's default equality, so two nulls are equal and reference types without
            // an Equals override compare by identity.
            return !EqualityComparer<T>.Default.Equals(a, b);
        }
    }

    /// <summary>
    /// 列表: 挂在滚动区的内容节点上, 每条数据由模板复制出一项并交给它数据, 按格子排好, 内容节点的长度随项数变
    /// </summary>
    public class JLayoutGroup<TItem, TData> : MonoBehaviour where TItem : JLayoutItem where TData : IJLayoutItemData
    {
        JLayoutConfig _config;
        readonly List<TData> _datas = new List<TData>();
        readonly List<TItem> _items = new List<TItem>();

        public bool Inited { get { return _config != null; } }

        public void DoInit(JLayoutConfig config, List<TData> datas)
        {
            _config = config;
            // config.progress applies only here; later refreshes without a ModifyConfig keep the
            // current position.
            RefreshDatas(datas, new ModifyConfig { progress = config.progress });
        }

        /// <summary>
        /// 换数据: 已有的项换上新数据, 多出的数据建新项, 多出的项删掉
        /// </summary>
        public void RefreshDatas(List<TData> datas, ModifyConfig modify = null)
        {
            // The caller's list is copied, so later changes to it have no effect until the next
            // refresh.
            _datas.Clear();
            if (datas != null)
            {
                _datas.AddRange(datas);
            }
            // Removing from the end keeps each remaining item at the index of its data.
            while (_items.Count > _datas.Count)
            {
                TItem last = _items[_items.Count - 1];
                _items.RemoveAt(_items.Count - 1);
                if (last != null)
                {
                    Destroy(last.gameObject);
                }
            }
            // Each kept item receives the new data at its own index; what it redraws is up to its
            // TryRefreshUI.
            for (int i = 0; i < _items.Count; i++)
            {
                _items[i].TryRefreshUI(_datas[i]);
            }
            ResizeContent();
            // Without a ModifyConfig, the ratio is taken against the already resized length and
            // multiplied back, so the pixel offset is kept, clamped to the new scroll range.
            SetProgress(modify != null ? modify.progress : CurProgress());
            if (_config.frameWorkCnt <= 0)
            {
                CreateItems(_datas.Count);
            }
        }

        void Update()
        {
            if (Inited && _config.frameWorkCnt > 0)
            {
                CreateItems(_config.frameWorkCnt);
            }
        }

        void CreateItems(int count)
        {
            // Stops after count new items or once every data entry has an item; later Update calls
            // then do nothing.
            for (int n = 0; n < count && _items.Count < _datas.Count; n++)
            {
                int index = _items.Count;
                GameObject go = Instantiate(_config.prefab.gameObject, transform, false);
                go.name = index.ToString();
                go.SetActive(true);
                RectTransform rt = (RectTransform)go.transform;
                // A top-left anchor matches CellPos, which measures from the content's top-left
                // corner.
                rt.anchorMin = new Vector2(0f, 1f);
                rt.anchorMax = new Vector2(0f, 1f);
                rt.sizeDelta = _config.cellSize;
                rt.anchoredPosition = CellPos(index);
                // Uses a TItem already on the prefab, otherwise adds one.
                TItem item = UGUItools.addCompTo<TItem>(go);
                _items.Add(item);
                item.TryRefreshUI(_datas[index]);
            }
        }

        bool vertical { get { return _config.dir == GridLayoutGroup.Axis.Vertical; } }

        // 第 index 项的中心: 从内容节点的左上角排起
        Vector2 CellPos(int index)
        {
            int across = System.Math.Max(_config.dirCellWidth, 1);
            int line = index / across;
            int col = index % across;
            Vector2 step = _config.cellSize + _config.spacing;
            float x = (vertical ? col : line) * step.x + _config.cellSize.x / 2f;
            float y = (vertical ? line : col) * step.y + _config.cellSize.y / 2f;
            return new Vector2(x, -y);
        }

        // 内容沿滚动方向的长度
        float ContentLen()
        {
            int across = System.Math.Max(_config.dirCellWidth, 1);
            // Ceiling division: 7 entries at 3 across make 3 lines. Vertically, with cell height
            // 50 and spacing 5, that is 3·50 + 2·5 = 160; no entries gives 0.
            int lines = (_datas.Count + across - 1) / across;
            float cell = vertical ? _config.cellSize.y : _config.cellSize.x;
            float space = vertical ? _config.spacing.y : _config.spacing.x;
            return lines > 0 ? lines * cell + (lines - 1) * space : 0f;
        }

        void ResizeContent()
        {
            RectTransform rt = (RectTransform)transform;
            rt.SetSizeWithCurrentAnchors(vertical ? RectTransform.Axis.Vertical : RectTransform.Axis.Horizontal, ContentLen());
        }

        float ScrollLen()
        {
            // How far the content can move; 0 when it fits within dirViewLen.
            return System.Math.Max(ContentLen() - _config.dirViewLen, 0f);
        }

        void SetProgress(float progress)
        {
            RectTransform rt = (RectTransform)transform;
            float offset = Mathf.Clamp01(progress) * ScrollLen();
            Vector2 pos = rt.anchoredPosition;
            // Vertical lists scroll by moving the content up (positive y), horizontal ones by
            // moving it left (negative x). Example: ScrollLen 300 and progress 0.5 give y = 150.
            rt.anchoredPosition = vertical ? new Vector2(pos.x, offset) : new Vector2(-offset, pos.y);
        }

        /// <summary>
        /// 当前滚动位置 (0 到 1)
        /// </summary>
        public float CurProgress()
        {
            float len = ScrollLen();
            if (!Inited || len <= 0f)
            {
                return 0f;
            }
            Vector2 pos = ((RectTransform)transform).anchoredPosition;
            // Inverse of SetProgress, clamped to 0..1.
            return Mathf.Clamp01((vertical ? pos.y : -pos.x) / len);
        }
    }
}
