/*
 * One tile per help topic: InitData instantiates four prefabs from the title's bundle, for the
 * head, the background and the upper and lower words, into matching child nodes. Clicking the tile
 * dispatches HelpItem_Enter with its data, the same event UI_GetTipCommand sends for a preset
 * entry point.
 */
using UnityEngine;
using melbeVo;

public class UI_HelpPanelItem : ViewBasic
{

    Transform m_headTrans;
    Transform m_bgTrans;
    Transform m_wordUpTrans;
    Transform m_wordDownTrans;

    HelpPanelDataUI itemData;
    protected override void GameAwake()
    {
        // The tile activates itself on wake, so it shows however it was created.
        UIHelper.SetActive(true, this.gameObject);
        m_headTrans = transform.FindChild("spot");
        m_bgTrans = transform.FindChild("bg");
        m_wordUpTrans = transform.FindChild("word_up");
        m_wordDownTrans = transform.FindChild("word_down");
    }

    protected override void GameOnDestroy()
    {

    }

    protected override void GameStart()
    {
        // The listener is registered with the anniu sound name and routes clicks on this object to
        // handleClick.
        UGUIBtnListener.Get(gameObject, Enum_SoundEffect_UI.anniu.ToString()).onClicked = handleClick;
    }

    protected override void GameUpdate()
    {

    }

    public override void InitData(IData data)
    {
        itemData = data as HelpPanelDataUI;

        CommonDataMgr.createPrefab(m_headTrans.gameObject, itemData.titleVO.bundle, itemData.titleVO.head);
        CommonDataMgr.createPrefab(m_bgTrans.gameObject, itemData.titleVO.bundle, itemData.titleVO.bg);
        CommonDataMgr.createPrefab(m_wordUpTrans.gameObject, itemData.titleVO.bundle, itemData.titleVO.wordUp);
        CommonDataMgr.createPrefab(m_wordDownTrans.gameObject, itemData.titleVO.bundle, itemData.titleVO.wordDown);
    }

    void handleClick(GameObject go)
    {
        if (go == this.gameObject)
        {
            facade.DispatchEvent(new GameEvent(Event_Enum.HelpItem_Enter.ToString(), itemData));
        }
    }
}
