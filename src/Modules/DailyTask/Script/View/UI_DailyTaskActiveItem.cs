/*
 * One activeness reward box. GameAwake finds the open and closed box, the number label, the closed
 * box's animation and two effect holders, and hides the can-open effect. InitData picks one of
 * three looks: claimed (open box and a fixed text), claimable (closed box with animation and
 * effect), or not reached (closed box at rest). A click on a claimable box sends the fetch request
 * and plays an effect for 3 s; any other click shows the tip for the first resID entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

/// <summary>
/// 活跃度项目的View
/// </summary>
public class UI_DailyTaskActiveItem : ViewBasic
{
    /// <summary>
    /// 盒子打开状态
    /// </summary>
    private GameObject m_openedGO;
    /// <summary>
    /// 盒子未开状态
    /// </summary>
    private GameObject m_notOpenGO;
    /// <summary>
    /// 所需活跃度
    /// </summary>
    private Text m_activeNumTex;

    public ActiveItemDataUI m_activeData = new ActiveItemDataUI();

    private Animation m_animation;

    /// <summary>
    /// 领取后的特效
    /// </summary>
    private GameObject m_effectGO;
    /// <summary>
    /// 可开状态的特效
    /// </summary>
    private GameObject m_canOpenEffectGO;

    private string resID = string.Empty;


    protected override void GameAwake()
    {
        m_openedGO = transform.FindChild("CanvasGO/boxOpen").gameObject;
        m_notOpenGO = transform.FindChild("CanvasGO/boxNotOpen").gameObject;
        m_activeNumTex = transform.FindChild("CanvasGO/num").GetComponent<Text>();
        m_animation = m_notOpenGO.GetComponent<Animation>();
        m_effectGO = transform.FindChild("CanvasGO/effect").gameObject;
        m_canOpenEffectGO = transform.FindChild("canOpeneffect").gameObject;
        UIHelper.SetActive(false, m_canOpenEffectGO);
    }

    public override void InitData(IData data)
    {

        m_activeData = data as ActiveItemDataUI;
        if (m_activeData != null)
        {
            // Keeps the first '^'-separated part of the trimmed resID, e.g. "101^5" gives "101",
            // for use as the tip's item id.
            resID = m_activeData.activeData.resID.GetTrimString().StringToTArray<string>('^')[0];
            if (m_activeData.isGot)
            {
                //已经领取
                UIHelper.SetActive(true, m_openedGO);
                UIHelper.SetActive(false, m_notOpenGO);
                m_activeNumTex.text = ConvertDataMgr.GetTextByID("1155", string.Empty);
                // Resets the closed box's rotation so it is not left tilted by its animation the
                // next time it is shown.
                m_notOpenGO.transform.localRotation = Quaternion.Euler(Vector3.zero);
                UIHelper.SetActive(false, m_canOpenEffectGO);
            }
            else
            {
                UIHelper.SetActive(false, m_openedGO);
                UIHelper.SetActive(true, m_notOpenGO);
                m_activeNumTex.text = m_activeData.activeData.num.ToString();
                // The animation runs only while the box can be claimed. When it is off, the
                // rotation is reset below and the can-open effect hidden.
                m_animation.enabled = m_activeData.isCanGet;
                if (!m_activeData.isCanGet)
                {
                    m_notOpenGO.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    UIHelper.SetActive(false, m_canOpenEffectGO);
                }
                else
                {
                    UIHelper.SetActive(true, m_canOpenEffectGO);
                }

            }

        }

    }

    private void handleClick(GameObject go)
    {
        // Acts only when the clicked object is this box itself.
        if (go == this.gameObject)
        {
            if (m_activeData == null)
                return;
            if (m_activeData.isCanGet)
            {
                new C2S_MISSION_FETCH_ACTIVENESS_REQ().execute(new C2S_MISSION_FETCH_ACTIVENESS_REQ.ActiveData() { id = (uint)Convert.ToInt32(m_activeData.activeData.id) });
                CommonDataMgr.createPrefab(m_effectGO, "item_bundle", "E_UI_Icon_Box", null, true);
                // The effect's children are cleared after three seconds under the timer name
                // "removeEffect".
                TimerMgr.Register("removeEffect", 3f, () =>
                {
                    m_effectGO.transform.DestroyAllChildren();
                });
            }
            else
            {
                // 这边显示的新的UI界面，获取活跃度的协议对应的可能的表id
                UI_ItemTipMediator.ShowTip(new UI_ItemTip.ItemTipInitData(){item_id = resID});
            }
        }
    }


    protected override void GameOnDestroy()
    {

    }


    protected override void GameStart()
    {
        // Clicks are wired in GameStart, so a box that never starts never responds.
        UGUIBtnListener.Get2(gameObject, true, handleClick);
    }

    protected override void GameUpdate()
    {

    }
}
