/*
 * This view drives the task screen. On awake it loads the "UI_Task" prefab from the UI bundle
 * asynchronously. When the load finishes, it sends a Normal-task query and instantiates the panel
 * under the lower root canvas. On start it subscribes to two facade events: one rebuilds the task
 * list, and the other handles a reward-claim response. For a claim it forwards the updated player,
 * updates missions on the task proxy, shows the reward popup and rebuilds the list. On destroy it
 * unsubscribes both handlers and destroys the panel; ui_task stays null until the bundle callback
 * has run.
 */
using UnityEngine;
using System.Collections.Generic;
using proto;
namespace melbeVo
{
    public class UI_TaskCtr : ViewBasic
    {
        public UI_Task ui_task = null;

        

        GameObject taskGO;
        protected override void GameAwake()
        {
            this.loadUIItem();
        }
        protected override void GameStart()
        {
            facade.AddEvent(Event_Enum.Mission_Fetch_Rewards_rsp.ToString(), Mission_Fetch_Rewards_rsp);
            facade.AddEvent(Event_Enum.Mission_InitMissionUI.ToString(), InitMissionUI);
        }
        protected override void GameUpdate()
        {
            
        }

        private GameProxy gameProxy()
        {
            return ((Facade)Facade.instance).GetProxy(GameCommand.NAME) as GameProxy;
        }
        UI_TaskProxy taskProxy()
        {
            return ((Facade)Facade.instance).GetProxy(UI_TaskCommand.NAME) as UI_TaskProxy;
        }

        /// <summary>
        /// Guards against the event arriving before the bundle callback has created ui_task.
        /// </summary>
        bool InitMissionUI(object[] args)
        {
            if (ui_task != null)
                ui_task.InitTaskData();
            return true;
        }
        bool Mission_Fetch_Rewards_rsp(object[] args)
        {
            // When GameProxy.curTaskType is Daily, this handler reports success and does nothing;
            // that response is left to other listeners.
            if (GameProxy.curTaskType == Enum_taskType.Daily) return true;
            ////1.更新玩家金币,如果升级了，通知 来点成功到提示中
            Player player = args[0] as Player;
            facade.DispatchEvent(new GameEvent(Event_Enum.Game_ProcessDiffPlayer.ToString(),new object[]{ player }));
			List<Res> addRes = args [1] as List<Res>;

			//2.更新更新对应任务,异步
			List<Mission> updateMission = args[2] as List<Mission>;
			// The first argument is false here; missions in updateMission replace the proxy's
			// matching entries by type.
			taskProxy().UpdateTaskDataByType(false, updateMission);

	        ///3.显示奖励
	        List<dropData> test = new List<dropData>();
            // The server Res list is converted into local dropData entries for the reward popup,
            // and the empty list created above is discarded.
            test = ConvertDataMgr.Res2DropData(addRes);//将服务常传来的Res转为本地dropData

            // lastTaskType is reset to Null after every claim handled here.
            taskProxy().lastTaskType = Enum_taskType.Null;

            CommonDataMgr.GetNormalReward(new GetRewardData()
            {
                drop_list = test ,
                isAutoQuit = true ,
                quitTime = 1 ,
                isFlyToUp = true ,
            });

            // The list is rebuilt after the proxy update above, so it shows the refreshed
            // missions.
            ui_task.InitTaskData();
            return true;
	    }

		protected override void GameOnDestroy()
		{
            facade.RemoveEvent(Event_Enum.Mission_Fetch_Rewards_rsp.ToString(), Mission_Fetch_Rewards_rsp);
            facade.RemoveEvent(Event_Enum.Mission_InitMissionUI.ToString(), InitMissionUI);
            taskGO = null;
            if (ui_task != null)
                GameObject.Destroy(ui_task.gameObject);
        }

		void loadUIItem()
        {
            UIHelper.SetActive(true, gameObject);
            string ui_bundle = Enum_Bundle.ui_bundle.ToString();
            // Everything inside this callback runs only after the asset has loaded, which can be
            // after GameStart has already subscribed the handlers.
            UGUItools.LoadAssetByAssetBundle<GameObject>(ui_bundle, "UI_Task", (GameObject back1) =>
            {

                //打开即请求一次数据
                C2S_MISSION_QUERY_REQ query = new C2S_MISSION_QUERY_REQ();
                C2S_MISSION_QUERY_REQ.TaskQueryData queryData = new C2S_MISSION_QUERY_REQ.TaskQueryData();
                queryData.taskType = Enum_taskType.Normal;
                query.execute(queryData);


                taskGO = back1;
                // The panel is parented to RootCanvasGo_DOWN, not to this component's own object.
                ui_task =(UI_Task)UGUItools.createCompByPrefab<UI_Task>(taskGO, UGUItools.RootCanvasGo_DOWN, true);

                UIHelper.SetActive(true, ui_task.gameObject);
               
            });
        }



    }
}
