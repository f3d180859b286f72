/*
 * Drives the stage map. It sends the stage and atlas queries on construction, loads their replies
 * into StageProxy and redraws StageScene for the current difficulty. Stage clicks, difficulty
 * switches and reward events arrive as facade events, subscribed in OnCreate and removed in
 * OnDispose, which also destroys the scene object. Stage details and the pass-stage reward each
 * register their command before executing it. The selected stage is kept on GameProxy so a later
 * stage query can reopen its details.
 */
using System;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 关卡地图: 查询通关记录和章节拼图, 按难度显示关卡, 点关卡打开关卡详情, 打开通关奖励
    /// </summary>
    public class StageMediator : MediatorBasic
    {
        private StageScene _scene;

        public StageMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _scene = view as StageScene;
            // The handlers below cast their first argument to QUERY_STAGE_RSP and
            // QUERY_STAGE_ATLAS_RSP, the result types of these two requests.
            new C2S_STAGE_QUERY_rqst().execute();
            new C2S_QUERY_STAGE_ATLAS_REQ().execute();
        }

        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.Stage_Query_Rsp.ToString(), Stage_Query_Rsp);
            facade.AddEvent(Event_Enum.StageAtlas_GetAtlasQueryRsp.ToString(), StageAtlas_GetAtlasQueryRsp);
            facade.AddEvent(Event_Enum.ClickOneStagePoint.ToString(), ClickOneStagePoint);
            facade.AddEvent(Event_Enum.SelectStageDiffcult.ToString(), SelectStageDiffcult);
            facade.AddEvent(Event_Enum.PassStageReward_ClickReward.ToString(), PassStageReward_ClickReward);
            facade.AddEvent(Event_Enum.PassStageReward_fetchRsp.ToString(), PassStageReward_fetchRsp);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.Stage_Query_Rsp.ToString(), Stage_Query_Rsp);
            facade.RemoveEvent(Event_Enum.StageAtlas_GetAtlasQueryRsp.ToString(), StageAtlas_GetAtlasQueryRsp);
            facade.RemoveEvent(Event_Enum.ClickOneStagePoint.ToString(), ClickOneStagePoint);
            facade.RemoveEvent(Event_Enum.SelectStageDiffcult.ToString(), SelectStageDiffcult);
            facade.RemoveEvent(Event_Enum.PassStageReward_ClickReward.ToString(), PassStageReward_ClickReward);
            facade.RemoveEvent(Event_Enum.PassStageReward_fetchRsp.ToString(), PassStageReward_fetchRsp);
            if (_scene != null)
            {
                UnityEngine.Object.Destroy(_scene.gameObject);
            }
        }

        /// <summary>
        /// Proxies are looked up on each call rather than cached.
        /// </summary>
        StageProxy stageProxy()
        {
            return (StageProxy)facade.GetProxy(StageCommand.NAME);
        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        private bool Stage_Query_Rsp(object[] args)
        {
            // InitStageData rebuilds both difficulties first, so showStages and the item lookups
            // below read fresh data.
            stageProxy().InitStageData((QUERY_STAGE_RSP)args[0]);
            showStages();
            facade.DispatchEvent(new GameEvent(Event_Enum.Stage_Init.ToString()));
            StageItemData _cur = gameproxy().curSelectStageItemData;
            // The flag is cleared before opening, so details reopen only once per request.
            if (StageProxy.IsNeedToStageDetial && _cur != null)
            {
                StageProxy.IsNeedToStageDetial = false;
                // Prefers the freshly built item with the same id, so isOped reflects the new
                // records; falls back to the old object if the id is gone.
                openStageSelect(stageProxy().GetStageItem(_cur.stageVoData.id) ?? _cur);
            }
            return true;
        }

        private bool StageAtlas_GetAtlasQueryRsp(object[] args)
        {
            QUERY_STAGE_ATLAS_RSP _rsp = (QUERY_STAGE_ATLAS_RSP)args[0];
            stageProxy().curStageID = (int)_rsp.stage_id;
            stageProxy().hasGotAtlasList = _rsp.awarded_chapters;
            // false: this reply is not a new clearance, so isNewGetAtlas keeps the value set by
            // InitStageData.
            stageProxy().checkAtlasState(false);
            return true;
        }

        private bool ClickOneStagePoint(object[] args)
        {
            openStageSelect((StageItemData)args[0]);
            return true;
        }

        private bool SelectStageDiffcult(object[] args)
        {
            // The static difficulty is also read by StageProxy.GetCurDiffcultData and
            // GetPassStageData, so both follow this switch.
            StageProxy.CurStageType = (Enum_StageDiffcult)args[0];
            showStages();
            return true;
        }

        private bool PassStageReward_ClickReward(object[] args)
        {
            facade.RegisterCmd(typeof(UI_PassStageCommand), UI_PassStageCommand.NAME);
            // The reward data passed may be null when no reward of the current difficulty exists.
            facade.ExecuteCmd(new GameEvent(UI_PassStageCommand.NAME, stageProxy().GetPassStageData()));
            return true;
        }

        private bool PassStageReward_fetchRsp(object[] args)
        {
            // A fetch changes only the reward state, so the stage points are not rebuilt.
            _scene.RefreshUI(canGetReward());
            return true;
        }

        private void showStages()
        {
            _scene.ShowStages(stageProxy().GetCurDiffcultData(), StageProxy.CurStageType);
            _scene.RefreshUI(canGetReward());
        }

        private bool canGetReward()
        {
            PassStagePanelDataUI _data = stageProxy().GetPassStageData();
            // No reward data counts as nothing to collect.
            return _data != null && _data.isCanGet;
        }

        /// <summary>
        /// 打开关卡详情 (选宠物, 开始战斗, 扫荡)
        /// </summary>
        private void openStageSelect(StageItemData data)
        {
            // A null or unopened stage only shows a message; the stored selection stays unchanged.
            if (data == null || !data.isOped)
            {
                MessageBox.SendSimpleMsg(ConvertDataMgr.GetTextByID("175"));
                return;
            }
            // Stored before the command runs; Stage_Query_Rsp also reads it to reopen details.
            gameproxy().curSelectStageItemData = data;
            facade.RegisterCmd(typeof(UI_StageSelectCommand), UI_StageSelectCommand.NAME);
            facade.ExecuteCmd(new GameEvent(UI_StageSelectCommand.NAME));
        }
    }
}
