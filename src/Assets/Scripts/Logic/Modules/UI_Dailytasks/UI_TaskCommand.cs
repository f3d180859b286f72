/*
 * Opens the task screen when its command event fires. If the event carries a value, that value is
 * stored on the task proxy as the current task type. On the first run it creates the task view on
 * the game canvas and wires it to a mediator. On later runs it shows the existing panel again,
 * hides the home side nodes, and sends a fresh task query. OnCreate registers the proxy under
 * NAME, which is the same key taskProxy() later uses to fetch it.
 */
using UnityEngine;
using proto;

namespace melbeVo
{

    /// <summary>
    /// 任务系统业务逻辑协调者
    /// </summary>


	public class UI_TaskCommand : CommandBasic {
        public static string NAME { get { return CMD_Enum.UI_Task.ToString(); } }
        private UI_TaskCtr taskScene = null;
		private GameObject canvas;
		public UI_TaskCommand (  ) : base (  )
		{
		}
        protected override void OnExecute( IEvent evt )
		{
            // The event value is cast to object[], so callers must pass an array. It may be empty,
            // and then the current task type keeps its old value.
            if (((object[])evt.GetValue()).Length>0)
            {
                // The first element must be an Enum_taskType; any other type makes this cast
                // throw.
                taskProxy().mCurTaskType = (Enum_taskType)((((object[])evt.GetValue())[0])) ;
            }

            // taskScene and mediator are built only once; every later execution takes the else
            // branch and reuses them.
            if (taskScene == null)
            {
                canvas = GameConfig.CANVAS.gameObject ;
                taskScene = (UI_TaskCtr)UGUItools.createCompByName<UI_TaskCtr>("UI_TaskCtr", canvas.gameObject,true,false);
                mediator = new UI_TaskMediator(taskScene, NAME);    //搭建ui体系网络结构

                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
            }
            else
            {
                GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
                UIHelper.SetActive(true, taskScene.ui_task.gameObject);
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.Side, false }));


                //打开即请求一次数据
                C2S_MISSION_QUERY_REQ query = new C2S_MISSION_QUERY_REQ();
                C2S_MISSION_QUERY_REQ.TaskQueryData queryData = new C2S_MISSION_QUERY_REQ.TaskQueryData();
                // This path queries only Normal tasks, whatever mCurTaskType was just set to.
                queryData.taskType =  Enum_taskType.Normal;
                query.execute(queryData) ;
            }

		}
        static UI_TaskProxy taskProxy()
        {
            return ((Facade)Facade.instance).GetProxy(NAME) as UI_TaskProxy;
        }
        public override void OnCreate()
        {
            proxy = new UI_TaskProxy(NAME);
        }
		protected override void OnDispose()
		{
		}
		 
	}
}
