/*
 * Keeps the daily-task state that the task window reads: the mission list, the current activeness
 * count, and one reward entry per row of the ActivenessVO table. A mission query event fills it.
 * GetDailyTaskList then reorders the missions and wraps each one for the view, and GetActiveList
 * rebuilds the activeness entries. After that it dispatches DailyTask_InitDailyTaskUI so the view
 * can redraw. The mediator calls the same two builders after reward responses, so curActiveNum and
 * dailyTaskList must be set before they run.
 */
using melbeVo;
using proto;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_DailyTaskProxy : melbeVo.ProxyBasic
{
    public static Enum_taskType taskType = Enum_taskType.Daily;

	public int curActiveNum;
    public List<Mission> dailyTaskList = new List<Mission>();
    public List<MissionItemDataUI> dailyMissionItemList = new List<MissionItemDataUI>();
    public List<ActiveItemDataUI> activeDatasList = new List<ActiveItemDataUI>();
	private Dictionary<string, ActivenessVO> activeDic = new Dictionary<string, ActivenessVO>();

	/// <summary>
	/// Divisor for GetCurActiveRate. The rate is not clamped, so activeness above 100 gives a rate
	/// above 1, e.g. 45 gives 0.45 and 120 gives 1.2.
	/// </summary>
	private float totalActiveNum = 100;
	public List<uint> canReceiveList = new List<uint>();

    public UI_DailyTaskProxy(string NAME) : base(NAME)
    {
        GameProxy.curTaskType = Enum_taskType.Daily;

        activeDic = DataBase.GetDataDictionary<ActivenessVO>();
	}

    public override void OnCreate()
    {
        facade.AddEvent(Event_Enum.Mission_GetQueryList.ToString(), GetQueryList);
    }

    public override void OnDispose()
    {
        facade.RemoveEvent(Event_Enum.Mission_GetQueryList.ToString(), GetQueryList);
    }

    /// <summary>
    /// Expects args as the mission list, the activeness count (int) and a uint list of activeness
    /// ids. It does nothing when no task type is current.
    /// </summary>
    private bool GetQueryList(object[] args)
    {
        if (GameProxy.curTaskType == default(Enum_taskType))
        {
            return true;
        }
        dailyTaskList = (List<Mission>)args[0];
        curActiveNum = (int)args[1];
        List<uint> can_receive_list = (List<uint>)args[2];
        GetDailyTaskList();
        GetActiveList(can_receive_list);
        facade.DispatchEvent(new GameEvent(Event_Enum.DailyTask_InitDailyTaskUI.ToString(), null));
        return true;
    }

	public void GetActiveList(List<uint> can_receive_list)
    {
		// A null list keeps the previously stored one, so a rebuild without new id data keeps the
		// earlier got marks.
		if (can_receive_list != null)
        {
			canReceiveList = can_receive_list;
		}
		activeDatasList.Clear();
		int i = 0;
		foreach (KeyValuePair<string, ActivenessVO> item in activeDic)
        {
			ActiveItemDataUI _activeData =  new ActiveItemDataUI();
			_activeData.activeData = item.Value;
			_activeData.isGot = UIHelper.IsContains(canReceiveList.ToArray(), (uint)System.Convert.ToInt32(item.Value.id));
			// An entry already marked got can't be claimed again. Otherwise it becomes claimable
			// once activeness reaches its num threshold, e.g. num 60 with curActiveNum 45 gives
			// false.
			_activeData.isCanGet = (_activeData.isGot == true ? false : curActiveNum >= item.Value.num);
			++i;
			activeDatasList.Add(_activeData);
		}
	}

	public float GetCurActiveRate()
    {
		return curActiveNum / totalActiveNum;
	}

    public void GetDailyTaskList()
    {
        List<Mission> _data = dailyTaskList;
        JerryDebug.LogMsg(_data);
        List<Mission> _temp = new List<Mission>();
        List<Mission> doneList = new List<Mission>();
        List<Mission> updoneList = new List<Mission>();
        List<Mission> rewardList = new List<Mission>();
        // Splits the missions by state while keeping input order inside each group, then
        // concatenates rewardable, in-progress and fetched. For example, [FETCHED A, UNSTART B,
        // FINISHED C] becomes [C, B, A].
        for (int i = 0; i < _data.Count; i++)
        {
            if (_data[i].state == MISSION_STATE.M_STATE_FETCHED)
            {
                doneList.Add(_data[i]);
            }
            else if (_data[i].state == MISSION_STATE.M_STATE_FINISHED)
            {
                rewardList.Add(_data[i]);
            }
            else
            {
                updoneList.Add(_data[i]);
            }
        }

        rewardList.AddRange(updoneList);
        rewardList.AddRange(doneList);

        _temp.AddRange(rewardList);
        dailyTaskList = _temp;
        dailyMissionItemList.Clear();
        for (int i = 0; i < dailyTaskList.Count; i++)
        {
            melbeVo.MissionItemDataUI item = new melbeVo.MissionItemDataUI()
            {
                missionData = dailyTaskList[i]
            };
            dailyMissionItemList.Add(item);
        }
    }
}
