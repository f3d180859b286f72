/*
 * Shows a paged, scrolling list of help cards built from the card group data passed to InitData,
 * with a row of page-marker toggles under it. GameAwake finds the child objects and wires the mask
 * and close buttons, which play the inherited close animation and then hide the panel. InitData
 * stores the list and starts a coroutine that clears the grid, adds one item per entry with short
 * pauses, then replaces the ScrollPage and ScrollPageMark components so the markers match the new
 * content.
 */
using System.Collections;
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

public class UI_HelpDescribePanel : UI_CommonAni
{
    GameObject m_pointItemGO;
    Transform m_pointGridTrans;
    GameObject m_cardItemGO;
    ScrollRect m_scroll;
    Transform m_gridTrans;

    GameObject m_closeBtn;

    ScrollPage m_scrollPage;
    ScrollPageMark m_scrollPageMark;
    private List<Toggle> m_pointList = new List<Toggle>();
    private List<CardGroupData> cardDatasList = new List<CardGroupData>();

    #region 系统函数
    protected override void GameAwake()
    {
        base.GameAwake();


        // The child paths are fixed relative to m_uiTrans, so renaming a node in the prefab breaks
        // these lookups.
        m_pointItemGO = m_uiTrans.FindChild("bg/ToggleItem").gameObject;
        m_pointGridTrans = m_uiTrans.FindChild("bg/point");

        m_cardItemGO = m_uiTrans.FindChild("bg/item").gameObject;
        m_scroll = m_uiTrans.FindChild("bg/CenterScroll").GetComponent<ScrollRect>();
        m_gridTrans = m_scroll.transform.FindChild("Viewport/Grid");
        m_closeBtn = m_uiTrans.FindChild("bg/Close/Close").gameObject;

        // The grids are switched on here because all their content is created at runtime.
        UIHelper.SetActive(true, m_pointGridTrans.gameObject, m_gridTrans.gameObject);
        UIHelper.OnClick(handleClick, m_maskBtn, m_closeBtn);
    }

    void handleClick(GameObject go)
    {
        if (go == m_maskBtn || go == m_closeBtn)
        {
            // The panel is deactivated only in the close animation's callback, so the command can
            // show it again later with SetActive.
            closeUI(() =>
            {
                UIHelper.SetActive(false, gameObject);
            });
        }
    }

    public override void InitData(IData data)
    {
        // The data must be a HelpDescribePanelDataUI; the list is then kept by reference, not
        // copied.
        HelpDescribePanelDataUI _uidata = data as HelpDescribePanelDataUI;
        cardDatasList = _uidata.panelDataList;
        StartCoroutine(InitCardList());
    }

    IEnumerator InitCardList()
    {
        // The template is hidden so that it is not shown as a card itself.
        UIHelper.SetActive(false, m_cardItemGO);
        UIHelper.DestroyAllChildren(m_gridTrans, string.Empty);
        // Items appear one by one: five cards take about 0.2 + 5 × 0.1 + 0.05 = 0.75 seconds
        // before the page markers are built.
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < cardDatasList.Count; i++)
        {
            UI_HelpDescribeItem _item = UGUItools.createCompByPrefab<UI_HelpDescribeItem>(m_cardItemGO, m_gridTrans.gameObject);
            UIHelper.SetActive(true, _item.gameObject);
            _item.InitData(cardDatasList[i]);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.05f);
        UIHelper.DestroyAllChildren(m_pointGridTrans, string.Empty);
        // The paging components are replaced on every rebuild and added only after every card item
        // exists.
        if (m_scrollPage != null) Destroy(m_scrollPage);
        if (m_scrollPageMark != null) Destroy(m_scrollPageMark);
        m_scrollPage = m_scroll.gameObject.AddComponent<ScrollPage>();
        m_scrollPageMark = m_pointGridTrans.gameObject.AddComponent<ScrollPageMark>();
        m_scrollPageMark.scrollPage = m_scrollPage;
        // The ToggleGroup comes from the point grid object, which is also where the ScrollPageMark
        // was just added.
        m_scrollPageMark.toggleGroup = m_scrollPageMark.GetComponent<ToggleGroup>();
        m_scrollPageMark.togglePrefab = m_pointItemGO.GetComponent<Toggle>();
        m_scrollPageMark.InitData(null);
    }

    void InitPointList()
    {
        // Builds one toggle per card and turns on only the first one, so three cards give on, off,
        // off.
        m_pointList.Clear();
        UIHelper.DestroyAllChildren(m_pointGridTrans, string.Empty);
        for (int i = 0; i < cardDatasList.Count; i++)
        {
            GameObject _pointItemGO = UGUItools.CreateCompByPrefab(m_pointItemGO, m_pointGridTrans.gameObject);
            UIHelper.SetActive(true, _pointItemGO.gameObject);
            Toggle _itemToggleComp = _pointItemGO.gameObject.GetComponent<Toggle>();
            _itemToggleComp.isOn = i > 0 ? false : true;
            m_pointList.Add(_itemToggleComp);
        }
    }

    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
    }

    protected override void GameUpdate()
    {
    }
    #endregion
}


#region 数据类
/// <summary>
/// Carries the card group list from the command into the panel's InitData.
/// </summary>
public class HelpDescribePanelDataUI : IData
{
    public List<CardGroupData> panelDataList = new List<CardGroupData>();
}

#endregion
