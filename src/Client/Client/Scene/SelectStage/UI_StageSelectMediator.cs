/*
 * Handles the stage detail events, using the stage currently selected in the game proxy. A start,
 * whether direct or after the start dialog, sends the fight request. The fight response sets the
 * battle type, removes the stage command and registers the battle scene. A sweep response uses up
 * one ticket, counts the sweep and shows the rewards.
 */
using System.Collections.Generic;
using proto;

namespace melbeVo
{
    /// <summary>
    /// 关卡详情: 开始 (发开始战斗请求, 应答后进入战斗场景), 扫荡 (应答后扣扫荡券, 显示奖励)
    /// </summary>
    public class UI_StageSelectMediator : MediatorBasic
    {
        public UI_StageSelectMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
        }

        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.SelectToStart.ToString(), SelectToStart);
            facade.AddEvent(Event_Enum.Stage_Fight_Rsp.ToString(), Stage_Fight_Rsp);
            facade.AddEvent(Event_Enum.Stage_EasyPassRsp.ToString(), Stage_EasyPassRsp);
            facade.AddEvent(Event_Enum.StageDialog_Over.ToString(), StageDialog_Over);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.SelectToStart.ToString(), SelectToStart);
            facade.RemoveEvent(Event_Enum.Stage_Fight_Rsp.ToString(), Stage_Fight_Rsp);
            facade.RemoveEvent(Event_Enum.Stage_EasyPassRsp.ToString(), Stage_EasyPassRsp);
            facade.RemoveEvent(Event_Enum.StageDialog_Over.ToString(), StageDialog_Over);
        }

        GameProxy gameproxy()
        {
            return (GameProxy)facade.GetProxy(GameCommand.NAME);
        }

        private bool SelectToStart(object[] args)
        {
            // Nothing is sent when no stage is selected.
            StageItemData _data = gameproxy().curSelectStageItemData;
            if (_data == null)
            {
                return true;
            }
            // The stage ID string is converted to Int32 and then to uint; for example, "1001"
            // becomes 1001.
            new C2S_START_STAGE_FIGHT_QUERY_rqst().execute(new C2S_START_STAGE_FIGHT_QUERY_rqst.StageFightData()
            {
                stage_id = (uint)System.Convert.ToInt32(_data.stageVoData.id)
            });
            return true;
        }

        /// <summary>
        /// 开场对话结束 (跳过或最后一句): 开始这一关的战斗; 战斗后的对话由战斗场景接着处理
        /// </summary>
        private bool StageDialog_Over(object[] args)
        {
            // Only a dialog opened as the stage's start trigger leads to the start request; other
            // dialog endings are ignored here.
            if (UI_StageDialogProxy.isStartTriggerDialog)
            {
                facade.DispatchEvent(new GameEvent(Event_Enum.SelectToStart.ToString()));
            }
            return true;
        }

        /// <summary>
        /// 服务器同意开始: 离开关卡地图, 进入这一关的战斗场景
        /// </summary>
        private bool Stage_Fight_Rsp(object[] args)
        {
            StageItemData _data = gameproxy().curSelectStageItemData;
            if (_data == null)
            {
                return true;
            }
            // A monsterAiId of 0 gives a single-player battle, and any other value gives a double
            // PVE battle.
            gameproxy().curBattleType = _data.stageVoData.monsterAiId == 0 ? Enum_BattleType.Single : Enum_BattleType.DoublePVE;
            // The stage command is removed before the battle scene is registered for the stage's
            // sceneId.
            facade.RemoveCmd(StageCommand.NAME);
            CommonDataMgr.RegisterBattle(_data.stageVoData.sceneId.ToString());
            return true;
        }

        private bool Stage_EasyPassRsp(object[] args)
        {
            List<Res> _rewards = (List<Res>)args[0];
            StageItemData _data = gameproxy().curSelectStageItemData;
            // The ticket count is decremented, but never below zero.
            if (StageProxy.ticketNum > 0)
            {
                StageProxy.ticketNum--;
            }
            if (_data != null)
            {
                // The sweep count goes up by one, and the updated stage data are sent in the
                // StageSelect_UpdateSwape event.
                _data.swapeNum++;
                facade.DispatchEvent(new GameEvent(Event_Enum.StageSelect_UpdateSwape.ToString(), _data));
            }
            GetRewardData _reward = new GetRewardData();
            _reward.drop_list = ConvertDataMgr.Res2DropData(_rewards);
            _reward.title_content = ConvertDataMgr.GetTextByID("2064");
            _reward.button1Name = ConvertDataMgr.GetTextByID("178");
            // The reward panel does not close on its own and stays until the player closes it.
            _reward.isAutoQuit = false;
            CommonDataMgr.GetSocialReward(_reward);
            return true;
        }
    }
}
