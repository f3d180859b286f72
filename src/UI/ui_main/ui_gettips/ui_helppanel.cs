/*
 * Top-level help screen. During GameAwake it sets the title and wires the close button. It then
 * creates one UI_HelpPanelItem per topic in the UI_GetTipProxy's helpPanelDataList, cloned from
 * the type_item template. The proxy is fetched under UI_GetTipCommand.NAME, so the command's
 * OnCreate must already have run when this panel wakes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using melbeVo;

public class UI_HelpPanel : UI_CommonAni
{
    GameObject m_closeBtn;
    Text m_titleTex;
    //item
    GameObject m_itemGO;
    Transform m_gridTrans;
    Transform m_bgTrans;

    protected override void GameAwake()
    {
        base.GameAwake();
        this.m_bgTrans = m_uiTrans.FindChild("bg");
        m_closeBtn = m_bgTrans.FindChild("Return").gameObject;
        m_titleTex = m_bgTrans.FindChild("Title").GetComponent<Text>();
        m_itemGO = m_bgTrans.FindChild("type_item").gameObject;
        m_gridTrans = m_bgTrans.FindChild("CenterScroll/Grid");
        m_titleTex.text = ConvertDataMgr.GetTextByID("1111", string.Empty);
        UIHelper.OnClick(handleClick, m_closeBtn);

        List<HelpPanelDataUI> allData = getTipProxy().helpPanelDataList;
        UIHelper.DestroyAllChildren(m_gridTrans);
        for (int i = 0; i < allData.Count; i++)
        {
            UI_HelpPanelItem item = UGUItools.createCompByPrefab<UI_HelpPanelItem>(m_itemGO, m_gridTrans.gameObject, true, false);
            item.InitData(allData[i]);
        }
    }

    UI_GetTipProxy getTipProxy()
    {
        return (UI_GetTipProxy)Facade.instance.GetProxy(UI_GetTipCommand.NAME);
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

    public override void InitData(IData data)
    {
        base.InitData(data);
    }

    private void handleClick(GameObject go)
    {
        if (go == m_closeBtn)
        {
            // When UI_HomeNode.CanCloseClick returns false the click is ignored and the screen
            // stays open.
            if (!UI_HomeNode.CanCloseClick())
                return;
            closeUI(() =>
            {
                // After the close animation the home nodes are shown again and the panel is
                // hidden; the command is removed last.
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
                UIHelper.SetActive(false, this.gameObject);
                Facade.instance.RemoveCmd(UI_GetTipCommand.NAME);
            });
        }
    }
}
