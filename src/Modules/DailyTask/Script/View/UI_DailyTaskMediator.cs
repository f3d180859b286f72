/*
 * Connects the daily-task window to game events. It listens for the proxy's init event and for the
 * two reward-fetch responses, then updates the UI_DailyTaskProxy found through the facade, shows a
 * reward popup and asks the view to redraw. Handlers are added in OnCreate and removed in
 * OnDispose, so they live only as long as the mediator.
 */
using System.Collections.Generic;
using melbeVo;
using proto;
using UnityEngine;

public class UI_DailyTaskMediator : melbeVo.MediatorBasic
{
    protected UI_DailyTask _view = null;

    public UI_DailyTaskMediator(melbeVo.ViewBasic view, string NAME)
        : base(view, NAME)
    {
        _view = view as UI_DailyTask;
    }

	protected override void OnCreate()
	{
		isWindow = true;

        facade.AddEvent(Event_Enum.DailyTask_InitDailyTaskUI.ToString(), InitDailyTask);
        facade.AddEvent(Event_Enum.Mission_Fetch_Rewards_rsp.ToString(), Mission_Fetch_Rewards_rsp);
        facade.AddEvent(Event_Enum.DailyTask_GetActiveReward.ToString(), DailyTask_GetActiveReward);
        
    }

    private bool InitDailyTask(object[] args)
    {
        _view.InitData(null);
        return true;
    }

    private bool Mission_Fetch_Rewards_rsp(object[] args)
    {
        // Ignored when no task type is current, matching the proxy's query handler.
        if (GameProxy.curTaskType == default(Enum_taskType))
        {
            return true;
        }

        // Expects args as the player diff, the resource list, the mission list and the activeness
        // count, in that order.
        Player _player = (Player)args[0];
        facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), _player));

        List<Res> cur_res_list = (List<Res>)args[1];
        List<Mission> cur_mission_list = (List<Mission>)args[2];
        int cur_actives = (int)args[3];
        // Activeness and the mission list are set before the rebuilds, which read them. Passing
        // null keeps the stored activeness id list.
        dailyTask().curActiveNum = cur_actives;
        dailyTask().dailyTaskList = cur_mission_list;
        dailyTask().GetDailyTaskList();
        dailyTask().GetActiveList(null);
        List<dropData> dropData = new List<dropData>();
        dropData = ConvertDataMgr.Res2DropData(cur_res_list);
        // Rewards from a task claim close on their own after one second. The activeness claim
        // below uses a titled popup that stays for three seconds instead.
        GetRewardData data = new GetRewardData { drop_list = dropData, isAutoQuit = true, quitTime = 1f, isFlyToUp = true };
        CommonDataMgr.GetNormalReward(data);
        _view.InitActiveDataUI();
        _view.InitTaskDataUI();
        return true;
    }

    private bool DailyTask_GetActiveReward(object[] args)
    {
        MISSION_FETCH_ACTIVENESS_RSP rsp = (MISSION_FETCH_ACTIVENESS_RSP)args[0];
        facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(), rsp.diff_player));
        List<dropData> dropdata = new List<dropData>();
        dropdata = ConvertDataMgr.Res2DropData(rsp.res_list);
        JerryDebug.LogMsg(rsp.activeness_fetched);
        GetRewardData data = new GetRewardData
        {
            drop_list = dropdata,
            title_content = ConvertDataMgr.GetTextByID("1228"),
            button1Name = ConvertDataMgr.GetTextByID("178"),
            isAutoQuit = true,
            quitTime = 3f,
            isFlyToUp = true
        };
        CommonDataMgr.GetSocialReward(data);

        // The response's fetched list replaces the stored one. Only the activeness panel is
        // redrawn here; the task list is not.
        dailyTask().GetActiveList(rsp.activeness_fetched);
        _view.InitActiveDataUI();
        return true;
    }

    /// <summary>
    /// Looks the proxy up on every call. The as-cast yields null if no UI_DailyTaskProxy is
    /// registered under that name.
    /// </summary>
    public UI_DailyTaskProxy dailyTask()
    {
        return facade.GetProxy(UI_DailyTaskCommand.NAME) as UI_DailyTaskProxy;
    }

	protected override void OnDispose()
	{
        facade.RemoveEvent(Event_Enum.DailyTask_InitDailyTaskUI.ToString(), InitDailyTask);
        facade.RemoveEvent(Event_Enum.Mission_Fetch_Rewards_rsp.ToString(), Mission_Fetch_Rewards_rsp);
        facade.RemoveEvent(Event_Enum.DailyTask_GetActiveReward.ToString(), DailyTask_GetActiveReward);
	}
}
