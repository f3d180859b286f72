/*
 * One day slot of the sign-in board. InitData shows the day number, a state tint (before, today or
 * after) and the reward prefab and count parsed from the day's resID. Tapping a past or future day
 * only shows a message. Tapping today while it can still be signed switches the slot to the signed
 * look, plays an effect and dispatches SignIn_ClickSignIn, which the proxy turns into a sign-in
 * request. Today's taps are throttled to one per 0.4s.
 */
using melbeVo;
using melbeVo.Utils;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;using System.Collections.Generic;
using LitJson;

public class UI_SignInItem : ViewBasic
{
    private Text m_dayNameTex;
    private Image m_bg1;
    private GameObject m_todayGO;
    private GameObject m_beforeGO;
    private Transform m_rewardTrans;
    private Text m_numTex;
    private Transform m_parentTrans;
    private Transform m_effectParent;

    private SignInItemDataUI m_signInItemData = new SignInItemDataUI();

    /// <summary>
    /// Throttle flag for today's slot, cleared on a tap and set again by a 0.4s timer.
    /// </summary>
    private bool is_can_click = true;

    #region DataBinding and Recall
    public override void InitData(IData data)
    {
        is_can_click = true;

        // Only SignInItemDataUI is expected here, and the fields below are read from it without a
        // null check.
        m_signInItemData = data as SignInItemDataUI;

        this.m_dayNameTex.text = ConvertDataMgr.GetTextByID("1226", m_signInItemData.signInVO.num.ToString());
        initItemUI();

        // resID holds a resource id and an amount separated by '^'; for example "1001^5" gives the
        // entry for 1001 and a displayed count of "5".
        string[] diceDatas = this.m_signInItemData.signInVO.resID.GetTrimString().StringToTArray<string>('^');

        this.m_numTex.text = diceDatas[1];
        ResVO resVO = DataBase.GetData<ResVO>(diceDatas[0]);

        CommonDataMgr.createPrefab(m_parentTrans.gameObject, resVO.bundle, resVO.prefab1, delegate (GameObject obj)
        {
            // The tap handler is attached only once the reward prefab has loaded.
            UIHelper.OnClick(handleClick, this.gameObject);
        });
    }

    #endregion

    #region 事件
    private void initItemUI()
    {
        // Days already passed and today after signing share the same tint and the before marker,
        // so a signed today looks like a past day.
        if (m_signInItemData.dayType == Enum_SignInDayType.Before)
        {
            this.m_bg1.color = new Color32(203, 229, 102, 255);
            UIHelper.SetActive(false, m_todayGO);
            UIHelper.SetActive(true, m_beforeGO);
        }
        else if (m_signInItemData.dayType == Enum_SignInDayType.Today)
        {
            if (m_signInItemData.isCanSign)
            {
                this.m_bg1.color = new Color32(246, 161, 182, 255);
                UIHelper.SetActive(m_signInItemData.isCanSign, m_todayGO);
                UIHelper.SetActive(false, m_beforeGO);
            }
            else
            {
                this.m_bg1.color = new Color32(203, 229, 102, 255);
                UIHelper.SetActive(false, m_todayGO);
                UIHelper.SetActive(true, m_beforeGO);
            }
        }
        else if (m_signInItemData.dayType == Enum_SignInDayType.After)
        {
            this.m_bg1.color = new Color32(254, 228, 118, 255);
            // Future days show neither marker.
            UIHelper.SetActive(false, m_todayGO, m_beforeGO);
        }
    }

    private void handleClick(GameObject go)
    {
        if (go == this.gameObject)
        {
            if (m_signInItemData.dayType == Enum_SignInDayType.Before)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1229"));
            }
            else if (m_signInItemData.dayType == Enum_SignInDayType.After)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1230"));
            }
            else if (m_signInItemData.dayType == Enum_SignInDayType.Today)
            {
                // Ignores taps within 0.4s of the previous one on today's slot.
                if (!is_can_click) return;

                is_can_click = false;

                if (m_signInItemData.isCanSign)
                {
                    // Clears the flag locally before any server response, so redrawing shows the
                    // signed look at once and further taps get the message instead.
                    m_signInItemData.isCanSign = false;

                    initItemUI();

                    CommonDataMgr.createPrefab(m_effectParent.gameObject, Enum_Bundle.ui_bundle.ToString(), "E_UI_SignIn");

                    // UI_SignInProxy handles this event by sending the sign-in request.
                    facade.DispatchEvent(new GameEvent(Event_Enum.SignIn_ClickSignIn.ToString()));
                    GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.qiandao);
                }
                else
                {
                    MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("1229"));
                }

                TimerMgr.Register("is_can_click", 0.4f, () =>
                {
                    is_can_click = true;
                });
            }
        }
    }
    #endregion

    #region implement abstract methods
    protected override void GameAwake()
    {
        this.m_dayNameTex = this.transform.FindChild("bg/day").GetComponent<Text>();
        this.m_bg1 = this.transform.FindChild("bg/bg1").GetComponent<Image>();
        this.m_todayGO = this.transform.FindChild("bg/today").gameObject;
        this.m_beforeGO = this.transform.FindChild("bg/before").gameObject;
        this.m_rewardTrans = this.transform.FindChild("bg/reward");
        this.m_numTex = m_rewardTrans.FindChild("GotNum").GetComponent<Text>();
        this.m_parentTrans = m_rewardTrans.FindChild("parent");

        m_effectParent = this.transform.FindChild("bg/parent");
    }
    protected override void GameStart()
    {
    }

    protected override void GameUpdate()
    {
    }

    protected override void GameOnDestroy()
    {
    }
    #endregion
}

/// <summary>
/// Data for one day slot: its table entry, whether it is today and unsigned, and whether it falls
/// before, on or after the current sign-in id.
/// </summary>
public class SignInItemDataUI : IData
{
    public SignInVO signInVO;
    public bool isCanSign;
    public Enum_SignInDayType dayType;

    public SignInItemDataUI() { }
}
