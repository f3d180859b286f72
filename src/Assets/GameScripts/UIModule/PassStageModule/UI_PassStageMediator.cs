/*
 * Drives the stage-clear reward panel. The constructor wires the claim, close and mask buttons,
 * OnCreate subscribes to the fetch response, and OnDispose unsubscribes and destroys the panel.
 * Claiming sends a fetch request for the current stage type. When the response arrives, every
 * reward row configured for the shown stage is recorded as fetched in StageProxy, the panel is
 * redrawn, and the returned resources go to the shared reward popup.
 */
using System.Collections.Generic;
using melbeVo;
using UnityEngine;

/// <summary>
/// 通关奖励: 领取按钮发领取请求, 领取后显示奖励并刷新
/// </summary>
public class UI_PassStageMediator : MediatorBasic
{
    private UI_PassStagePanel _view;

    public UI_PassStageMediator(ViewBasic view, string NAME) : base(view, NAME)
    {
        _view = view as UI_PassStagePanel;
        // handleClick treats getBtn as the claim button; the close and mask buttons both fall
        // through to closing.
        UIHelper.OnClick(handleClick, _view.getBtn, _view.closeBtn, _view.maskBtn);
    }

    protected override void OnCreate()
    {
        facade.AddEvent(Event_Enum.PassStageReward_fetchRsp.ToString(), PassStageReward_fetchRsp);
    }

    protected override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.PassStageReward_fetchRsp.ToString(), PassStageReward_fetchRsp);
        if (_view != null)
        {
            Object.Destroy(_view.gameObject);
        }
    }

    private void handleClick(GameObject go)
    {
        if (go == _view.getBtn)
        {
            new C2S_FETCH_STAGE_REWARD_REQ().execute(new C2S_FETCH_STAGE_REWARD_REQ.StageRewardData()
            {
                type = (proto.STAGE_TYPE)StageProxy.CurStageType
            });
        }
        else
        {
            // This only hides the panel; the panel is destroyed only in OnDispose.
            UIHelper.SetActive(false, _view.gameObject);
        }
    }

    private bool PassStageReward_fetchRsp(object[] args)
    {
        List<proto.Res> _res = (List<proto.Res>)args[0];
        StageProxy _stage = (StageProxy)facade.GetProxy(StageCommand.NAME);
        if (_stage != null)
        {
            PassStagePanelDataUI _cur = _stage.GetPassStageData();
            if (_cur != null)
            {
                // Reward rows are matched by comparing each row's stageID, as text, with the
                // string id of the shown stage.
                foreach (PassStageRewardVO vo in DataBase.GetDataDictionary<PassStageRewardVO>().Values)
                {
                    if (_cur.stageData != null && vo.stageID.ToString() == _cur.stageData.stageVoData.id)
                    {
                        _stage.fetchedRewardList.Add((uint)System.Convert.ToInt32(vo.id));
                    }
                }
            }
            // The panel is redrawn even when GetPassStageData returned null, and it gets that same
            // value.
            _view.InitData(_stage.GetPassStageData());
        }
        GetRewardData _reward = new GetRewardData();
        _reward.drop_list = ConvertDataMgr.Res2DropData(_res);
        _reward.title_content = ConvertDataMgr.GetTextByID("2064");
        _reward.button1Name = ConvertDataMgr.GetTextByID("178");
        _reward.isAutoQuit = false;
        CommonDataMgr.GetSocialReward(_reward);
        return true;
    }
}
