/*
 * Shows the stage atlas panel. InitData builds one item per entry of
 * UI_StageAtlasProxy.stageAtlasList from a template child on the first call, and rebinds the
 * existing items by index after that. The close button hides the panel and dispatches the event
 * that opens the house atlas UI.
 */
using melbeVo;
using melbeVo.Utils;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_StageAtlas : UI_CommonAni
{
    #region 参数
    private Text m_titleTex;
    private GameObject m_closeBtn;

    private GameObject m_itemGO;
    private Transform m_gridTrans;
    private List<StageAtlasDataUI> atlasDatas = new List<StageAtlasDataUI>();
    private List<UI_StageAtlasItem> atlasItemList = new List<UI_StageAtlasItem>();
    #endregion

    protected override void GameAwake()
    {
        base.GameAwake();

        this.m_titleTex = this.m_uiTrans.FindChild("top/bg/Text").GetComponent<Text>();
        // The close button comes from a nested prefab and is only available through this callback,
        // which assigns m_closeBtn.
        PrefabInPrefab.GetChild(this.m_uiTrans.FindChild("top/Return"), delegate (GameObject obj)
        {
            m_closeBtn = obj;
        });
        this.m_itemGO = this.m_uiTrans.FindChild("bg/Item").gameObject;
        this.m_gridTrans = this.m_uiTrans.FindChild("bg/Scroll/Viewport/Grid");

        this.m_titleTex.text = ConvertDataMgr.GetTextByID("2057");

        UIHelper.OnClick(handleClick, m_closeBtn);
    }

    private void handleClick(GameObject go)
    {
        if(go == m_closeBtn)
        {
            // The panel is hidden rather than destroyed, so its items stay for the next InitData.
            closeUI(() =>
            {
                UIHelper.SetActive(false, this.gameObject);
                facade.DispatchEvent(new GameEvent(Event_Enum.HouseAtlas_ShowHouseAtlasUI.ToString()));
            });
        }
    }

    #region DataBinding and Recall
    public override void InitData(IData data)
    {
        // The data argument is not read; the entries always come from the proxy's static list.
        atlasDatas = UI_StageAtlasProxy.stageAtlasList;
        if (atlasItemList == null || atlasItemList.Count == 0)
        {
            // Clears any children already in the grid before the first build, so only the template
            // copies remain.
            UIHelper.DestroyAllChildren(m_gridTrans);

            for (int i = 0; i < atlasDatas.Count; i++)
            {
                UI_StageAtlasItem item = UGUItools.createCompByPrefab<UI_StageAtlasItem>(m_itemGO, m_gridTrans.gameObject);
                item.InitData(atlasDatas[i]);
                this.atlasItemList.Add(item);
            }
        }
        else
        {
            // Rebinding assumes the proxy list has the same number of entries as when the items
            // were first built.
            for (int i = 0; i < atlasDatas.Count; i++)
            {
                atlasItemList[i].InitData(atlasDatas[i]);
            }
        }
    }

    #endregion

    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
    }

    protected override void GameUpdate()
    {
    }
}
