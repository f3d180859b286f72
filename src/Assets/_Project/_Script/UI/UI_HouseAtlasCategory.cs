/*
 * Runs the paged atlas category screen. InitData takes a HouseAtlasCateDataUI, fills the title,
 * lays out the category toggles in one of two scroll views, splits the item entries into pages of
 * nine and draws the first page. Page state lives in cur_page, total_page and _pageAtlasDataList.
 * The page buttons, UpdateAfterBuyGold, UpdateItem and the detail view's previous/next events all
 * read or change that state, and they redraw through GetPageDate or initCateList. Toggle and grid
 * cells are pooled: later calls re-initialise existing cells, create only the missing ones and
 * hide the surplus.
 */
using System;
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图鉴二级界面
/// </summary>
// ReSharper disable once InconsistentNaming
public class UI_HouseAtlasCategory : UI_CommonAni
{
    #region Variables

    #region 塞数据用的变量

    private Text _titleTex;
    private GameObject _returnBtn;
    private GameObject _toggleItemGO;
    private GameObject _cateItemGO;
    private Transform _cateGridTrans;
    private GameObject _upBtn;
    private GameObject _nextBtn;
    private ScrollRect _scrollMore;
    private ScrollRect _scrollLess;
    private GameObject _rightBtn;
    #endregion


    /// <summary>
    /// One-based page counters; addOrMiss keeps cur_page between 1 and total_page.
    /// </summary>
    private int total_page = 1;
    private int cur_page = 1;
    private int curIndex;
    private int totalCount;
    private HouseAtlasCateDataUI atlasData = new HouseAtlasCateDataUI();
    /// <summary>
    /// One list per page, each with at most nine entries; list index 0 is page 1.
    /// </summary>
    private List<List<HouseAtlasCateItemDataUI>> _pageAtlasDataList = new List<List<HouseAtlasCateItemDataUI>>();
    private List<UI_HouseAtlasToggleItem> toggleItemList = new List<UI_HouseAtlasToggleItem>();
    /// <summary>
    /// Pooled grid cells, reused across pages; surplus cells are hidden, not removed.
    /// </summary>
    private List<UI_HouseAtlasCategoryItem> cateItemList = new List<UI_HouseAtlasCategoryItem>();
    #endregion


    #region Monobehavior
    /// <summary> 初始化组件,通过_ui.AddComponent调用 </summary>
    protected override void GameAwake()
    {
        base.GameAwake();
        _titleTex = m_uiTrans.FindChild("Title/Title/Text").GetComponent<Text>();

        // The exit and page buttons sit inside nested prefabs, so their GameObjects arrive through
        // these callbacks.
        PrefabInPrefab.GetChild(m_uiTrans.FindChild("Title/TL/Exit"), x =>
            {
                _returnBtn = x;
            });

        _toggleItemGO = m_uiTrans.FindChild("Content/center1/toggleItem").gameObject;
        _scrollMore = m_uiTrans.FindChild("Content/center1/ScrollMore").GetComponent<ScrollRect>();
        _scrollLess = m_uiTrans.FindChild("Content/center1/ScrollLess").GetComponent<ScrollRect>();
        _rightBtn = _scrollMore.transform.FindChild("right").gameObject;

        _cateItemGO = m_uiTrans.FindChild("Content/Item").gameObject;
        _cateGridTrans = m_uiTrans.FindChild("Content/Content");

        PrefabInPrefab.GetChild(m_uiTrans.FindChild("btn/btnParent/UpBtn"), x =>
            {
                _upBtn = x;
                // Page button labels come from texts 2125 and 2126.
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                    {
                        text = ConvertDataMgr.GetTextByID("2125", String.Empty)
                    });
            });

        PrefabInPrefab.GetChild(m_uiTrans.FindChild("btn/btnParent/DownBtn"), x =>
            {
                _nextBtn = x;
                UIHelper.FillCommonBtn(x, new UIHelper.FillCommonBtnData
                {
                    text = ConvertDataMgr.GetTextByID("2126", String.Empty)
                });
            });

        _titleTex.text = string.Empty;

    }

    private void handleClick(GameObject go)
    {
        if (go == _returnBtn)
        {
            // The main atlas screen is shown, the toggles reset and this screen hidden only once
            // the close animation's callback runs.
            closeUI(() =>
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.HouseAtlas_ShowHouseAtlasUI.ToString()));
                resetToggle();
                UIHelper.SetActive(false, gameObject);
            });
        }
        else if (go == _upBtn)
        {
            // Paging is ignored while UI_HouseAtlasProxy.isCanClick is false; CheckCanClick is
            // called before the page moves.
            if (!UI_HouseAtlasProxy.isCanClick)
            {
                return;
            }
            UI_HouseAtlasProxy.CheckCanClick();
            addOrMiss(false);
            // Redraws even when addOrMiss left the page unchanged at either end.
            GetPageDate(cur_page);
        }
        else if (go == _nextBtn)
        {
            if (!UI_HouseAtlasProxy.isCanClick)
            {
                return;
            }
            UI_HouseAtlasProxy.CheckCanClick();
            addOrMiss(true);
            GetPageDate(cur_page);
        }
        else if (go == _rightBtn)
        {
            // Moves the long toggle strip's scrollbar through Check.
            Check();
            DebugTool.LogGreen("//往右边");
        }

    }

    private void addOrMiss(bool is_add = false)
    {
        if (is_add)
        {
            // Steps only while another page exists in that direction, so with one page, or at
            // either end, cur_page stays put.
            if (total_page > 1 && cur_page < total_page)
            {
                cur_page++;
            }
        }
        else
        {
            if (total_page > 1 && cur_page > 1)
            {
                cur_page--;
            }
        }
    }

    public override void InitData(IData data)
    {   
        // Each open starts again on page 1.
        cur_page = 1;

        UIHelper.SetActive(true, gameObject);
        atlasData = data as HouseAtlasCateDataUI;
        HouseAtlasVO atlasVO = DataBase.GetData<HouseAtlasVO>(atlasData.atlasType.ToString());
        _titleTex.text = ConvertDataMgr.GetTextByID(atlasVO.name);

        // Furniture always uses the short, non-scrolling toggle row; other types scroll only with
        // more than five toggles, e.g. 6 toggles use ScrollMore with the right arrow, while 5 use
        // ScrollLess.
        if (atlasData.atlasType == (int)Enum_Atlas.Furni)
        {
            _scrollMore.enabled = false;
            UIHelper.SetActive(true, _scrollLess.gameObject);
            UIHelper.SetActive(false, _scrollMore.gameObject);

            initToggleList(atlasData.toggleItemList, _scrollLess.content.gameObject);
        } else
        {
            if (atlasData.toggleItemList.Count > 5)
            {
                _scrollMore.enabled = true;
                UIHelper.SetActive(true, _rightBtn);
                UIHelper.SetActive(false, _scrollLess.gameObject);
                UIHelper.SetActive(true, _scrollMore.gameObject);

                initToggleList(atlasData.toggleItemList, _scrollMore.content.gameObject);
            } else
            {
                // Resets the long strip's scroll position before it is hidden.
                _scrollMore.horizontalScrollbar.value = 0;
                _scrollMore.enabled = false;
                UIHelper.SetActive(false, _rightBtn);
                UIHelper.SetActive(true, _scrollLess.gameObject);
                UIHelper.SetActive(false, _scrollMore.gameObject);
                initToggleList(atlasData.toggleItemList, _scrollLess.content.gameObject);
            }
        }
        
       
        // Paging must be rebuilt before GetPageDate, which indexes _pageAtlasDataList by cur_page.
        initPageNum(atlasData.cateItemList);
        GetPageDate(cur_page);  
    }

    public void UpdateAfterBuyGold(List<HouseAtlasCateItemDataUI> _list)
    {
        // Re-pages the new list but keeps cur_page, so the player stays on the same page number.
        initPageNum(_list);
        GetPageDate(cur_page);
    }

    private void initPageNum(List<HouseAtlasCateItemDataUI> _list)
    {
        _pageAtlasDataList.Clear();
        // Up to nine entries form a single page that is the passed list itself, so later page
        // edits also change the caller's list.
        if (_list.Count <= 9)
        {
            total_page = 1;
            for (int j = 0; j < _list.Count; j++)
            {
                _list[j].selfPage = 1;
                _list[j].totalPage = total_page;
                _list[j].index = j;
                _list[j].selfPageTotalCount = _list.Count;
            }
            _pageAtlasDataList.Add(_list);
        }
        else
        {
            int module = _list.Count % 9;
            // E.g. 20 entries: 20 % 9 = 2, so total_page = 20 / 9 + 1 = 3.
            total_page = module == 0 ? _list.Count / 9 : _list.Count / 9 + 1;
            for (int i = 1; i <= total_page; i++)
            {
                int index_start = 9 * (i-1);
                int index_end = 9 * i;
                int self_page = i;

                int loop_index = 0;
                List<HouseAtlasCateItemDataUI> pageList = new List<HouseAtlasCateItemDataUI>();

                // Full pages hold 9 and the last page holds the remainder, e.g. page 3 of 20
                // entries: 9 - (27 - 20) = 2.
                int _currentTotalCount = i < total_page ? 9 : 9 - (index_end - _list.Count);


                // Scans the whole list for each page, taking only indexes in [index_start,
                // index_end) and numbering them from 0 in index.
                for (int j = 0; j < _list.Count; j++)
                {
                    if (j >= index_start && j < index_end)
                    {
                        _list[j].selfPage = self_page;
                        _list[j].totalPage = total_page;
                        _list[j].index = loop_index;
                        _list[j].selfPageTotalCount = _currentTotalCount;
                        pageList.Add(_list[j]);
                        loop_index++;
                    }
                }
                _pageAtlasDataList.Add(pageList);
            }
        }

    }

    private void GetPageDate(int _cur_page_num)
    {
        // Button visibility follows cur_page while the page drawn is the argument; callers pass
        // cur_page.
        isShowPageBtn();
        initCateList(_pageAtlasDataList[_cur_page_num - 1]);
    }

    private void isShowPageBtn()
    {
        // Shows or hides the buttons' parents: a single page hides both, the last page shows only
        // previous, page 1 shows only next, and a middle page shows both.
        if (total_page == cur_page)
        {
            if (total_page == 1)
            {
                //两个按钮都不显示
                UIHelper.SetActive(false, _upBtn.transform.parent.gameObject, _nextBtn.transform.parent.gameObject);
            } else
            {
                UIHelper.SetActive(false, _nextBtn.transform.parent.gameObject);
                UIHelper.SetActive(true, _upBtn.transform.parent.gameObject);
            }
            return;
        } else
        {
            if (cur_page == 1)
            {
                UIHelper.SetActive(true, _nextBtn.transform.parent.gameObject);
                UIHelper.SetActive(false, _upBtn.transform.parent.gameObject);
                return;
            } else
            {
                UIHelper.SetActive(true, _upBtn.transform.parent.gameObject, _nextBtn.transform.parent.gameObject);
                return;
            }
        }
    }

    public void initToggleList(List<HouseAtlasToggleDataUI> _list, GameObject _parent)
    {
        // The first build creates one toggle per entry from the template.
        if (toggleItemList == null || toggleItemList.Count == 0)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                UI_HouseAtlasToggleItem item = _toggleItemGO.createCompByPrefab<UI_HouseAtlasToggleItem>(_parent, true, false);
                item.InitData(_list[i]);
                toggleItemList.Add(item);
            }
        } else if (_list.Count >= toggleItemList.Count)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (i >= toggleItemList.Count)
                {
                    UI_HouseAtlasToggleItem item = _toggleItemGO.createCompByPrefab<UI_HouseAtlasToggleItem>(_parent, true, false);
                    item.InitData(_list[i]);
                    toggleItemList.Add(item);
                } else
                {
                    // Existing toggles are moved under the chosen parent, since InitData may
                    // switch between the two scroll views.
                    toggleItemList[i].transform.SetParent(_parent.transform);
                    toggleItemList[i].InitData(_list[i]);
                }
            }
        } else
        {
            for (int i = 0; i < toggleItemList.Count; i++)
            {
                if (i >= _list.Count)
                {
                    toggleItemList[i].transform.SetParent(_parent.transform);
                    // Surplus toggles are moved under the new parent and hidden.
                    UIHelper.SetActive(false, toggleItemList[i].gameObject);
                } else
                {
                    toggleItemList[i].transform.SetParent(_parent.transform);
                    toggleItemList[i].InitData(_list[i]);
                }
            }
        }
    }

    public void UpdateRedPoint(List<HouseAtlasToggleDataUI> _list)
    {
        // Red points are updated pairwise by position; toggles past the end of _list are left as
        // they are.
        for (int i = 0; i < toggleItemList.Count; i++)
        {
            if (i < _list.Count)
            {
                toggleItemList[i].UpdateRedPoint(_list[i]);
            }
        }
    }

    private void resetToggle()
    {
        for (int i = 0; i < toggleItemList.Count; i++)
        {
            toggleItemList[i].resetToggle();
        }
    }


    public void initCateList(List<HouseAtlasCateItemDataUI> _list)
    {
        // Same pooling as initToggleList, but all cells stay in the one grid; reused cells show
        // again because the cell's InitData activates itself.
        if (cateItemList == null || cateItemList.Count == 0)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                UI_HouseAtlasCategoryItem item = _cateItemGO.createCompByPrefab<UI_HouseAtlasCategoryItem>(
                    _cateGridTrans.gameObject, true);
                item.InitData(_list[i]);
                cateItemList.Add(item);
            }
        }
        else if (_list.Count >= cateItemList.Count)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (i >= cateItemList.Count)
                {
                    UI_HouseAtlasCategoryItem item = _cateItemGO.createCompByPrefab<UI_HouseAtlasCategoryItem>(
                        _cateGridTrans.gameObject, true);
                    item.InitData(_list[i]);
                    cateItemList.Add(item);
                }
                else
                {
                    cateItemList[i].InitData(_list[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < cateItemList.Count; i++)
            {
                if (i >= _list.Count)
                {
                    // Cells beyond this page's count are hidden, e.g. the last 7 of 9 cells on a
                    // 2-entry page.
                    UIHelper.SetActive(false, cateItemList[i].gameObject);
                }
                else
                {
                    cateItemList[i].InitData(_list[i]);
                }
            }
        }
    }

    public void UpdateItem(HouseAtlasCateItemDataUI _data)
    {
        // Searches only the current page by realID; a match replaces the stored entry and redraws
        // the page, otherwise nothing happens.
        for (int i = 0; i < _pageAtlasDataList[cur_page-1].Count; i++)
        {
            if (_pageAtlasDataList[cur_page-1][i].realID == _data.realID)
            {
                _pageAtlasDataList[cur_page - 1][i] = _data;
                initCateList(_pageAtlasDataList[cur_page - 1]);
                return;
            }
        }
    }

    private HouseAtlasCateItemDataUI getItemByPageIndex(int _page, int _index)
    {
        // Page is one-based and index zero-based; out-of-range values throw from the list indexer.
        return _pageAtlasDataList[_page - 1][_index];
    }

    //往左走
    private bool HouseDetial_ClickUp(params object[] args)
    {
        HouseAtlasCateItemDataUI itemData = (HouseAtlasCateItemDataUI)args[0];
        // At the first slot the detail steps back a page and shows its slot 8, the last of a full
        // page; earlier pages are always full because only the final page can be short.
        if (itemData.index == 0)
        {
            cur_page--;
            GetPageDate(cur_page);

            UI_HouseAtlasDetialMediator.ShowAtlasDetial(getItemByPageIndex(cur_page, 8));

        }
        else
        {
            DebugTool.LogGreen("haha");

            // Otherwise the detail moves to the previous slot on the current page.
            UI_HouseAtlasDetialMediator.ShowAtlasDetial(getItemByPageIndex(cur_page, itemData.index - 1));

        }
        return true;
    }

    //往右走
    private bool HouseDetial_ClickNext(params object[] args)
    {
        HouseAtlasCateItemDataUI itemData = (HouseAtlasCateItemDataUI)args[0];
        // At the last slot of its page (index equal to selfPageTotalCount - 1), the screen turns
        // to the next page and shows its slot 0; otherwise it shows the next slot.
        if (itemData.index == itemData.selfPageTotalCount - 1)
        {
            cur_page++;
            GetPageDate(cur_page);

            UI_HouseAtlasDetialMediator.ShowAtlasDetial(getItemByPageIndex(cur_page, 0));
        }
        else
        {
            UI_HouseAtlasDetialMediator.ShowAtlasDetial(getItemByPageIndex(cur_page, itemData.index + 1));
        }
        return true;
    }

    /// <summary> 物体被销毁时调用,通过_ui.AddComponent调用 </summary>
    protected override void GameOnDestroy()
    {
        // Removes the two detail handlers added in GameStart, so the facade stops calling into
        // this destroyed view.
        facade.RemoveEvent(Event_Enum.HouseDetial_ClickUp.ToString(), HouseDetial_ClickUp);
        facade.RemoveEvent(Event_Enum.HouseDetial_ClickNext.ToString(), HouseDetial_ClickNext);
    }

    /// <summary> 启动游戏时调用,通过_ui.AddComponent调用 </summary>
    protected override void GameStart()
    {
        // Relies on the button fields already filled by the nested-prefab callbacks from
        // GameAwake.
        UIHelper.OnClick(handleClick, _returnBtn, _upBtn, _nextBtn, _rightBtn);

        facade.AddEvent(Event_Enum.HouseDetial_ClickUp.ToString(), HouseDetial_ClickUp);
        facade.AddEvent(Event_Enum.HouseDetial_ClickNext.ToString(), HouseDetial_ClickNext);
    }

    public void Check()
    {
        // Caches the toggle count, then sets the long strip's horizontal scrollbar to 1 and adds
        // 0.14 to it.
        totalCount = atlasData.toggleItemList.Count;
        _scrollMore.horizontalScrollbar.value = 1;
        if (_scrollMore != null && _scrollMore.horizontalScrollbar != null)
        {
            _scrollMore.horizontalScrollbar.value += 0.14f;
        }
    }

    /// <summary> 更新时调用,通过_ui.AddComponent调用 </summary>
    protected override void GameUpdate()
    {
    }

    #endregion
}
