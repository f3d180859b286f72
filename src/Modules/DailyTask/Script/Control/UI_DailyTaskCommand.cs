/*
 * Opens the daily task screen. OnCreate builds the proxy under NAME, which the view later looks up
 * by that name. Each execute sets the task type to Daily, asks the home UI to hide, and plays a
 * sound. It then either loads the UI_DailyTask prefab once in a coroutine or re-shows the cached
 * panel. Both paths end by sending a daily mission query.
 */
using System.Collections;
using UnityEngine;
using AssetBundles;
using melbeVo;

/// <summary>
/// 每日任务相关事件控制类
/// </summary>
public class UI_DailyTaskCommand : CommandBasic
{

    /// <summary>
    /// Stays null until the load callback runs, so every execute before that starts a new load.
    /// </summary>
    private UI_DailyTask dayTaskPanel;
    /// <summary>
    /// 命令名称
    /// </summary>
    public static string NAME
    {
        get { return CMD_Enum.UI_DailyTask.ToString(); }
    }

    public override void OnCreate()
    {
        //实例化代理
        proxy = new UI_DailyTaskProxy(UI_DailyTaskCommand.NAME);
    }

    protected override void OnDispose()
    {

    }

    protected override void OnExecute(IEvent evt)
    {
        // Set before the query is sent, because both paths below query for this type.
        UI_DailyTaskProxy.taskType = Enum_taskType.Daily;

        facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, false}));
        GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        if (dayTaskPanel == null)
        {
            AssetBundleManager.StartCoroutine(LoadUI());
        }
        else
        {
            UIHelper.SetActive(true, dayTaskPanel.gameObject);
            new C2S_MISSION_QUERY_REQ().execute(new C2S_MISSION_QUERY_REQ.TaskQueryData() { taskType = Enum_taskType.Daily });
        }
    }
    private IEnumerator LoadUI()
    {
        string ui_bundle = Enum_Bundle.ui_bundle.ToString();
        yield return AssetBundleManager.StartCoroutine(UIHelper.LoadPrefab(ui_bundle, "UI_DailyTask", (obj) =>
            {
                //实例化主界面
                var dayTask = obj.createCompByPrefab<UI_DailyTask>(GameConfig.CANVAS.gameObject, true, true);
                // The mediator is created inside the load callback, before the query is sent, so
                // the panel and mediator exist when the reply comes.
                mediator = new UI_DailyTaskMediator(dayTask, _NAME);
                dayTask.transform.localRotation = Quaternion.Euler(Vector3.zero);
                dayTaskPanel = dayTask;
                new C2S_MISSION_QUERY_REQ().execute(new C2S_MISSION_QUERY_REQ.TaskQueryData() { taskType = Enum_taskType.Daily });
            }));
    }
}
