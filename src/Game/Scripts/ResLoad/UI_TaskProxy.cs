/*
 * Keeps the filtered, sorted list of normal missions that the task UI shows. The handler
 * registered in OnCreate receives the mission list from the Mission_GetQueryList event. It stores
 * the list and rebuilds it through GetNormalTaskList, then dispatches Mission_InitMissionUI so the
 * view can redraw. The handler ignores the event while GameProxy.curTaskType is Daily.
 * normalTaskList and normalMissionItemList are replaced on each rebuild, and isNormalNew is
 * recomputed from scratch.
 */
using System;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using proto;

namespace melbeVo
{
	public class UI_TaskProxy : ProxyBasic
	{
		/// <summary>
		/// 有新的日常任务.
		/// </summary>
		public bool isNormalNew = false;

		public List<Mission> normalTaskList = new List<Mission>();

		public List<MissionItemDataUI> normalMissionItemList = new List<MissionItemDataUI>();

		public Enum_taskType mCurTaskType;
		public Enum_taskType lastTaskType = Enum_taskType.Null;

		public UI_TaskProxy(string NAME) : base(NAME)
		{
			// Sets the shared static GameProxy.curTaskType at construction, so GetQueryList
			// accepts updates from the start.
			GameProxy.curTaskType = Enum_taskType.Normal;
		}

		public override void OnCreate()
		{
			facade.AddEvent(Event_Enum.Mission_GetQueryList.ToString(), GetQueryList);
		}

		bool GetQueryList(params object[] args)
		{
			if (GameProxy.curTaskType == Enum_taskType.Daily) {
				return true;
			}

			DebugTool.LogGreen("    mCurTaskType ：" + mCurTaskType);
			// args[0] is cast directly, so the event must carry a List<Mission> as its first
			// argument.
			normalTaskList = (List<Mission>)args[0];
			UpdateTaskList();

			facade.DispatchEvent(new GameEvent(Event_Enum.Mission_InitMissionUI.ToString()));

			return true;
		}

		/// <summary>
		/// With is_all, only the current normalTaskList is re-filtered; otherwise _mission replaces
		/// it, and only while mCurTaskType is Normal.
		/// </summary>
		public void UpdateTaskDataByType(bool is_all = false, List<Mission> _mission = null)
		{
			if (is_all) {
				isNormalNew = false;
				GetNormalTaskList();
			} else {
				if (mCurTaskType == Enum_taskType.Normal) {
					isNormalNew = false;
					normalTaskList = _mission;
					GetNormalTaskList();
				}
			}
		}

		public void UpdateTaskList()
		{
			// Reset first, because GetNormalTaskList only ever sets the flag to true.
			isNormalNew = false;
			GetNormalTaskList();
		}

		void GetNormalTaskList()
		{
			List<Mission> missions = normalTaskList;
			JerryDebug.LogMsg(missions);

			List<Mission> missionlist = new List<Mission>();

			for (int i = 0; i < missions.Count; i++) {
				if (DataBase.HasData<MissionVO>(missions[i].id.ToString())) {
					MissionVO missionVO = DataBase.GetData<MissionVO>(missions[i].id.ToString());
					// Keeps missions that have a MissionVO, are not IMS_DONE, and whose type2 is
					// not one of the three copy-clear types.
					if (missions[i].state != MISSION_STATE.IMS_DONE && Convert.ToInt32(missionVO.type2) != (int)Enum_taskType.NormalCopyClear && Convert.ToInt32(missionVO.type2) != (int)Enum_taskType.InfiniteCopyClear && Convert.ToInt32(missionVO.type2) != (int)Enum_taskType.HighCopyClear) {
						missionlist.Add(missions[i]);
						if (missions[i].state == MISSION_STATE.IMS_READY_TO_FETCH) {
							isNormalNew = true;
						}
					}
				}
			}
			normalTaskList = missionlist;
			// Missions with the same state are ordered by higher progress first; different states
			// are ordered by the higher state value first.
			normalTaskList.Sort((a, b) => { return a.state == b.state ? (a.progress > b.progress ? -1 : 1) : (a.state > b.state ? -1 : 1); });
			normalMissionItemList.Clear();
			for (int i = 0; i < normalTaskList.Count; i++) {
				MissionItemDataUI tempData = new MissionItemDataUI()
				{
					missionData = normalTaskList[i],
				};
				normalMissionItemList.Add(tempData);
			}
		}

		public override void OnDispose()
		{
			facade.RemoveEvent(Event_Enum.Mission_GetQueryList.ToString(), GetQueryList);
		}

		GameProxy gameproxy()
		{
			return (GameProxy)facade.GetProxy(GameCommand.NAME);
		}
	}
}
