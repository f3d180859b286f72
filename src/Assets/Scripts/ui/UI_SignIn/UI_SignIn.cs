/*
 * Shows the sign-in board. Its day slots are bound to UI_SignInItem components from the list built
 * by UI_SignInProxy. InitData adds the components on the first call and rebinds them on later
 * calls, such as after the mediator rebuilds the list. Closing shows the home UI again, removes
 * the sign-in command and destroys the panel.
 */
using melbeVo;
using melbeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class UI_SignIn : UI_CommonAni
{
    #region 参数
    private Text m_titleTex;
    private GameObject m_closeBtn;

    private List<UI_SignInItem> m_signItemList = new List<UI_SignInItem>();
    private Transform[] signItemTrans;
    #endregion

    public UI_SignIn() { }

    #region DataBinding
    /// <summary>
    /// The data argument is not read; the rows always come from the proxy's static list. Entry i
    /// goes to slot transform i + 1, so element 0 of signItemTrans is never bound. Rebinding
    /// assumes the list has the same count as on the first call.
    /// </summary>
    public override void InitData(IData data)
    {
        if (m_signItemList == null || m_signItemList.Count == 0)
        {
            for (int i = 0; i < UI_SignInProxy.signInItemList.Count; i++)
            {
                UI_SignInItem item = signItemTrans[i + 1].gameObject.addCompTo<UI_SignInItem>();
                item.InitData(UI_SignInProxy.signInItemList[i]);
                this.m_signItemList.Add(item);
            }
        }
        else
        {
            for (int i = 0; i < UI_SignInProxy.signInItemList.Count; i++)
            {
                m_signItemList[i].InitData(UI_SignInProxy.signInItemList[i]);
            }
        }
    }
    #endregion

    #region 事件
    private void toClose(GameObject go)
    {
        if (go == m_maskBtn || m_closeBtn)
        {
            closeUI(() =>
            {
                // Reverses the hide event dispatched by UI_SignInCommand when the panel opened.
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, true));
                facade.RemoveCmd(UI_SignInCommand.NAME);
                Destroy(gameObject);
            });
        }
    }
    #endregion

    protected override void GameAwake()
    {
        base.GameAwake();

        this.m_titleTex = this.m_uiTrans.FindChild("bg/Title").GetComponent<Text>();
        this.m_closeBtn = this.m_uiTrans.FindChild("bg/Return").gameObject;
        // Collects the grid's direct child transforms in order, as the slots for InitData.
        signItemTrans = this.m_uiTrans.FindChild("bg/CenterScroll/Grid").FindComsInDirectChilren<Transform>();


        this.m_titleTex.text = ConvertDataMgr.GetTextByID("1227");
    }
    protected override void GameOnDestroy()
    {
    }

    protected override void GameStart()
    {
        // Click handlers are wired here, after GameAwake has found m_closeBtn.
        UIHelper.OnClick(toClose, m_maskBtn, m_closeBtn);
    }

    protected override void GameUpdate()
    {
    }
}
