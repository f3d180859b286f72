/*
 * Panel showing a stage-clear reward. initUI fills the cached parts on first use, whether that is
 * GameAwake or InitData. InitData clears old reward cards, sets the title, state text and get
 * button from PassStagePanelDataUI, then builds one card per drop parsed from the matching
 * PassStageRewardVO Award string. findReward chooses that config by stage id.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通关奖励: 要通过的关卡, 奖励, 领取状态
/// </summary>
public class UI_PassStagePanel : ViewBasic
{
    public GameObject getBtn;
    public GameObject closeBtn;
    public GameObject maskBtn;
    private Text m_titleTex;
    private Text m_stateTex;
    private Transform m_rewardGridTrans;

    private void initUI()
    {
        // m_titleTex serves as the "already looked up" flag for all the cached parts.
        if (m_titleTex == null)
        {
            m_titleTex = transform.FindChild("bg/title").GetComponent<Text>();
            m_stateTex = transform.FindChild("bg/state").GetComponent<Text>();
            m_rewardGridTrans = transform.FindChild("bg/rewards");
            getBtn = transform.FindChild("bg/getBtn").gameObject;
            closeBtn = transform.FindChild("bg/closeBtn").gameObject;
            maskBtn = transform.FindChild("mask").gameObject;
        }
    }

    protected override void GameAwake()
    {
        initUI();
    }

    public override void InitData(IData data)
    {
        initUI();
        UIHelper.SetActive(true, gameObject);
        PassStagePanelDataUI _data = data as PassStagePanelDataUI;
        // Cards are cleared before the early return so no stale rewards remain when data is
        // missing.
        UIHelper.DestroyAllChildren(m_rewardGridTrans);
        if (_data == null || _data.stageData == null)
        {
            m_titleTex.text = string.Empty;
            m_stateTex.text = ConvertDataMgr.GetTextByID("978");
            UIHelper.SetActive(false, getBtn);
            return;
        }
        m_titleTex.text = ConvertDataMgr.GetTextByID(_data.stageData.stageVoData.name);
        // Already claimed shows text 1155, claimable shows nothing, and otherwise text 277 is
        // shown.
        m_stateTex.text = _data.isGot ? ConvertDataMgr.GetTextByID("1155") : (_data.isCanGet ? string.Empty : ConvertDataMgr.GetTextByID("277"));
        UIHelper.SetActive(_data.isCanGet, getBtn);

        PassStageRewardVO _vo = findReward(_data);
        // A missing config or empty Award leaves the grid empty, with title and state already set.
        if (_vo == null || string.IsNullOrEmpty(_vo.Award))
        {
            return;
        }
        List<proto.Res> _res = UIHelper.String2ResList(_vo.Award);
        List<dropData> _drops = ConvertDataMgr.Res2DropData(_res);
        for (int i = 0; _drops != null && i < _drops.Count; i++)
        {
            // Copying the element into a per-iteration local gives each load callback its own
            // drop; capturing i would make them share one variable.
            dropData _drop = _drops[i];
            CommonDataMgr.createPrefab(m_rewardGridTrans.gameObject, Enum_Bundle.ui_bundle.ToString(), "UI_BattleResultCardItem", (GameObject obj) =>
            {
                obj.AddComponent<UI_BattleResultCardItem>().InitData(_drop, true);
            }, false);
        }
    }

    /// <summary>
    /// 这一档奖励的配置 (同类型里的第 id 个)
    /// </summary>
    private static PassStageRewardVO findReward(PassStagePanelDataUI data)
    {
        // Compares as strings, stageID text against the stage id, and keeps the first match in
        // table enumeration order.
        List<PassStageRewardVO> _list = new List<PassStageRewardVO>(DataBase.GetDataDictionary<PassStageRewardVO>().Values)
            .FindAll(vo => vo.stageID.ToString() == data.stageData.stageVoData.id);
        return _list.Count > 0 ? _list[0] : null;
    }
}
