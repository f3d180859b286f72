/*
 * Two components for paged horizontal scrolling. ScrollPage treats each child of the ScrollRect
 * content as a page, snaps to the nearest page when dragging ends and reports it through
 * onPageChanged. ScrollPageMark builds one toggle per page, turns a toggle click into GoToPage,
 * and takes over onPageChanged to keep the matching toggle on.
 */
using System;
using melbeVo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 按页滚动: 挂在横向 ScrollRect 上, 每个内容子项为一页, 松手时停到最近的一页
/// </summary>
public class ScrollPage : MonoBehaviour, IEndDragHandler
{
    private ScrollRect m_scroll;

    /// <summary>
    /// 当前页 (从 0 开始)
    /// </summary>
    public int curPage { get; private set; }

    /// <summary>
    /// 页数变化或翻页时 (当前页)
    /// </summary>
    public Action<int> onPageChanged;

    public int pageCount
    {
        // Zero when the content is unset; the count is read live, so adding or removing children
        // changes it.
        get { return scroll().content == null ? 0 : scroll().content.childCount; }
    }

    /// <summary>
    /// Fetches the ScrollRect on first use and caches it.
    /// </summary>
    private ScrollRect scroll()
    {
        if (m_scroll == null)
        {
            m_scroll = GetComponent<ScrollRect>();
        }
        return m_scroll;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        int count = pageCount;
        // Maps the 0..1 position to a page: with 5 pages, position 0.6 gives 0.6 * 4 = 2.4,
        // rounded to page 2; with one page or none it is page 0.
        GoToPage(count <= 1 ? 0 : (int)Math.Round(scroll().horizontalNormalizedPosition * (count - 1)));
    }

    public void GoToPage(int page)
    {
        int count = pageCount;
        // Clamps out-of-range pages, e.g. page 7 with 5 pages becomes 4, and any page becomes 0
        // when there are no pages.
        curPage = Mathf.Clamp(page, 0, Math.Max(0, count - 1));
        // Page 2 of 5 sets the position to 2 / 4 = 0.5; the jump is immediate, with no tween.
        scroll().horizontalNormalizedPosition = count <= 1 ? 0 : (float)curPage / (count - 1);
        // Fires even when the page has not changed.
        if (onPageChanged != null)
        {
            onPageChanged(curPage);
        }
    }
}

/// <summary>
/// 页码标记: 每页一个 Toggle (复制 togglePrefab), 跟随 scrollPage 翻页, 点它翻到那一页
/// </summary>
public class ScrollPageMark : ViewBasic
{
    public ScrollPage scrollPage;
    public ToggleGroup toggleGroup;
    public Toggle togglePrefab;

    public override void InitData(IData data)
    {
        UIHelper.DestroyAllChildren(transform, togglePrefab == null ? null : togglePrefab.name);
        if (scrollPage == null || togglePrefab == null)
        {
            return;
        }
        int count = scrollPage.pageCount;
        Toggle[] toggles = new Toggle[count];
        for (int i = 0; i < count; i++)
        {
            // Copied per iteration so each listener captures its own page index.
            int page = i;
            toggles[i] = UGUItools.createCompByPrefab<Toggle>(togglePrefab.gameObject, gameObject, true, true);
            toggles[i].group = toggleGroup;
            toggles[i].isOn = i == scrollPage.curPage;
            toggles[i].onValueChanged.AddListener(is_on =>
            {
                // Ignores toggles turning off, and the echo when onPageChanged turns on the
                // current page's toggle, so GoToPage is not called again.
                if (is_on && scrollPage.curPage != page)
                {
                    scrollPage.GoToPage(page);
                }
            });
        }
        // Replaces any earlier handler, so only the last mark built follows this ScrollPage.
        scrollPage.onPageChanged = page =>
        {
            if (page >= 0 && page < toggles.Length && toggles[page] != null)
            {
                toggles[page].isOn = true;
            }
        };
        // Resets to page 0, which also turns on the first toggle through onPageChanged.
        scrollPage.GoToPage(0);
    }
}
