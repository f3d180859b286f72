/*
 * Detail view for one help topic, opened with a HelpPanelDataUI: InitData plays the screen sound,
 * shows the object, stores the data and calls UpdateData. UpdateData redraws the topic header with
 * a UI_HelpPanelItem on the type_item node and writes the description looked up from
 * titleVO.desc1. It then passes the same data to a UI_GetTipPanel in the bottom area. Closing only
 * plays the close animation and deactivates the object, so the same view can be opened again with
 * new data.
 */
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

public class UI_HelpDetialPanel : UI_CommonAni
{

    GameObject m_closeBtn;
    Transform m_bgTrans;                    //BG的Trans
    Transform m_topTrans;                   //上层的Trans
    Transform m_curTypeTrans;               //当前的类型
    Transform m_centerTrans;                //中间的Trans
    Text m_descTex;                         //说明
    Transform m_bottomTrans;                //底部Trans

    UI_GetTipPanel m_getTipPanel;
    UI_HelpPanelItem _cur_item;
    

    HelpPanelDataUI itemData;

    protected override void GameAwake()
    {
        // The base call runs first; m_uiTrans is a base-class field and is read right after it.
        base.GameAwake();
        this.m_bgTrans = m_uiTrans.FindChild("bg");
        this.m_closeBtn = m_bgTrans.FindChild("Return").gameObject;
        this.m_topTrans = m_bgTrans.FindChild("top");
        this.m_curTypeTrans = m_topTrans.FindChild("type_item");
        this.m_centerTrans = m_bgTrans.FindChild("center");
        this.m_bottomTrans = m_bgTrans.FindChild("bottom");
        this.m_descTex = m_centerTrans.FindChild("name").GetComponent<Text>();
        UIHelper.OnClick(handleClick, m_closeBtn);
    }


    public void UpdateData()
    {
        //当前父级
        if(_cur_item==null)
        {
            // The component is added once and kept, so later updates reuse the same header instead
            // of stacking components.
            _cur_item=m_curTypeTrans.gameObject.AddComponent<UI_HelpPanelItem>();
        }
        _cur_item.InitData(itemData);
        //说明
        m_descTex.text = ConvertDataMgr.GetTextByID(itemData.titleVO.desc1.ToString(),string.Empty);
        if (m_getTipPanel == null)
        {
            // The bottom panel is loaded from the bundle only the first time. The callback reads
            // the itemData field when it runs, so it uses the data current at that moment.
            UIHelper.DestroyAllChildren(m_bottomTrans, string.Empty);
            CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_GetTipPanel", delegate(GameObject obj)
            {
                m_getTipPanel = UGUItools.createCompByPrefab<UI_GetTipPanel>(obj, m_bottomTrans.gameObject, true, false);
                m_getTipPanel.InitData(itemData);
            });
        }
        else
        {
            m_getTipPanel.InitData(itemData);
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

    public override void InitData(IData data)
    {
        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        UIHelper.SetActive(true, this.gameObject);
        itemData = data as HelpPanelDataUI;
        UpdateData();
    }

    private void handleClick(GameObject go)
    {
        if (go == m_closeBtn)
        {
            closeUI(() =>
            {
                UIHelper.SetActive(false, this.gameObject);
            });
        }
    }
}
