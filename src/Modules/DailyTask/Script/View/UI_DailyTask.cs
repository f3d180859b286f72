/*
 * Daily task screen. GameAwake caches its parts, sets titles, wires the back button and subscribes
 * to guide and level-up events. InitData activates it and, after a 0.2 s timer, fills the
 * recycling task list and the activeness boxes from the proxy, which it finds by the command's
 * name. The back button, guide removal and task links close it through closeUI: they clear
 * canReceiveList, re-show the home UI and deactivate the panel. ActiveItemDataUI carries one
 * activeness row to a box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using melbeVo;

/// <summary>
/// 每日任务UI
/// </summary>
public class UI_DailyTask : UI_CommonAni
{
    /// <summary>
    /// 标题
    /// </summary>
    private Text m_titleTex;

    /// <summary>
    /// 活跃度区域
    /// </summary>
    private Transform m_activeTrans;
    /// <summary>
    /// 活跃度区域下的scroll
    /// </summary>
    private Transform m_activeScroll;
    /// <summary>
    /// 活跃度标题
    /// </summary>
    private Text m_activeTex;
    /// <summary>
    /// 当前活跃度
    /// </summary>
    private Text m_activeNumTex;
    /// <summary>
    /// 进度条区域
    /// </summary>
    private Transform m_progressTrans;
    /// <summary>
    /// 进度条
    /// </summary>
    private Scrollbar m_progressBar;
    /// <summary>
    /// 存储活跃度类型列表
    /// </summary>
    private List<UI_DailyTaskActiveItem> activeItemList = new List<UI_DailyTaskActiveItem>();

    /// <summary>
    /// 每日任务区域
    /// </summary>
    private Transform m_dayTaskTrans;
    private ScrollRect m_dayScroll;
    private GameObject m_dayItemGO;
    private UI_DailyTaskLayout _daily_loop_grid;
    protected override void GameAwake()
    {
        base.GameAwake();
        //标题
        m_titleTex = m_uiTrans.FindChild("top/bg/Text").GetComponent<Text>();
        m_titleTex.text = ConvertDataMgr.GetTextByID("1215", string.Empty);
        //回退按钮
        PrefabInPrefab.GetChild(m_uiTrans.FindChild("top/Return"), (obj) =>
        {
            UIHelper.FillCommonBtn(obj,new UIHelper.FillCommonBtnData(){
                clickEvent = backBtn
            });

        });

        //活跃度区域
        m_activeTrans = m_uiTrans.FindChild("bg/center1");
        m_activeScroll = m_activeTrans.FindChild("Scroll");
        m_activeNumTex = m_activeTrans.FindChild("title/activeNum").GetComponent<Text>();
        m_activeTex = m_activeTrans.FindChild("title/Text").GetComponent<Text>();
        m_activeTex.text = ConvertDataMgr.GetTextByID("1210", string.Empty);
        m_progressTrans = m_activeTrans.FindChild("progressbg");
        m_progressBar = m_progressTrans.FindChild("progress").GetComponent<Scrollbar>();

        //每日任务区域
        m_dayTaskTrans = m_uiTrans.FindChild("bg/center2");
        m_dayScroll = m_dayTaskTrans.FindChild("Scroll").GetComponent<ScrollRect>();
        m_dayItemGO = m_dayTaskTrans.FindChild("Item").gameObject;

        // Both subscriptions are made here and removed in GameOnDestroy; goTo is subscribed in
        // GameStart instead.
        facade.AddEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);

        // 处理一下升级飞玩后 ，显示或者关闭其他UI 的处理
        facade.AddEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), EventShowOrHideOtherUIWhenLevUp);
    }
    // 升级飞玩后，是否显示其他的UI
    private bool EventShowOrHideOtherUIWhenLevUp(object[] args)
    {
        // Ignores any call without exactly one argument. It hides only when told not to show while
        // visible. Unlike the other close paths, it neither plays closeUI nor clears
        // canReceiveList.
        if(args == null || args.Length != 1)
            return true;
        bool isShow = (bool)args[0];
        if(isShow == false && gameObject.activeSelf == true)
        {
            // 显示背景
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, true }));
            UIHelper.SetActive(false,gameObject);
        }
        return true;
    }
    // 关闭特定的UI
    private bool EventRemoveOtherUI(object[] args)
    {
        if (this.gameObject.activeSelf)
        {
            // 一进来，如果有UI正在显示：赶快关掉
            closeUI(() =>
            {
                // Checks again inside the callback, since closeUI may finish after the panel has
                // already been hidden.
                if(gameObject.activeSelf)
                {
                    taskProxy().canReceiveList.Clear();
                    // 显示背景
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, true }));
                    UIHelper.SetActive(false,gameObject);
                }

            });
        }
        return true;

    }

    private void backBtn(GameObject go)
    {
        // Back clicks are ignored while the home node reports that closing is not allowed.
        if (!UI_HomeNode.CanCloseClick())
        {
            return;
        }

        closeUI(() =>
        {
            taskProxy().canReceiveList.Clear();
            // 显示背景
            facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, true }));
            UIHelper.SetActive(false,gameObject);
        });

    }

    public override void InitData(IData data)
    {
        UIHelper.SetActive(true, gameObject);
        // 因为下面没有根据layout去调整；放这儿先解决问题
        TimerMgr.Register("daily_init",0.2f,()=>
        {
            InitTaskDataUI();
            InitActiveDataUI();
        });
    }
    /// <summary>
    /// 初始化任务UI数据
    /// </summary>
    public void InitTaskDataUI()
    {
        try
        {
        // The first call clears the content's children and builds the layout: one vertical column
        // of 584x120 cells in a 715-unit view. Later calls only pass the new list to RefreshDatas.
        if (_daily_loop_grid == null)
        {
                UIHelper.DestroyAllChildren(m_dayScroll.content);
            _daily_loop_grid = m_dayScroll.content.gameObject.AddComponent<UI_DailyTaskLayout>();
            _daily_loop_grid.DoInit(new JLayoutConfig()
            {
                prefab = m_dayItemGO.transform,
                dir = GridLayoutGroup.Axis.Vertical,
                cellSize =  new Vector2(584, 120),
                spacing =  new Vector2(10, 10),
                dirCellWidth = 1,
                dirViewLen = 715f,
                frameWorkCnt = 1,
                progress = 0f,
                bufHalfCnt = 1

            }, taskProxy().dailyMissionItemList);
        }
        else
        {
            _daily_loop_grid.RefreshDatas(taskProxy().dailyMissionItemList);
        }
        }catch(Exception e)
        {
            // Only the message is logged, so a failure leaves the list as it was.
            DebugTool.LogError("error : " + e.Message);
        }

    }
    /// <summary>
    /// 初始化活跃度UI数据
    /// </summary>
    public void InitActiveDataUI()
    {
        // On the first fill, each data row is paired by index with a direct child of
        // Viewport/Grid, so there must be at least as many children as rows. Later calls reuse the
        // items by index, so the row count must not grow beyond the first.
        if (activeItemList == null || activeItemList.Count == 0)
        {
            Transform[] grids = m_activeScroll.FindChild("Viewport/Grid").FindComsInDirectChilren<Transform>();
            for (int i = 0; i < taskProxy().activeDatasList.Count; i++)
            {
                var itemUI = grids[i].gameObject.addCompTo<UI_DailyTaskActiveItem>();
                itemUI.InitData(taskProxy().activeDatasList[i]);
                activeItemList.Add(itemUI);
            }
        }
        else
        {
            for (int i = 0; i < taskProxy().activeDatasList.Count; i++)
            {
                activeItemList[i].InitData(taskProxy().activeDatasList[i]);
            }
        }
        float rate = taskProxy().GetCurActiveRate();
        // A rate at or below zero hides the handle instead of setting a size. Otherwise the rate
        // becomes the size, which Scrollbar clamps to 0..1.
        if (rate <= 0)
        {
            UIHelper.SetActive(false, m_progressBar.handleRect.gameObject);
        }
        else
        {
            UIHelper.SetActive(true, m_progressBar.handleRect.gameObject);
            m_progressBar.size = rate;
        }
        m_activeNumTex.text = taskProxy().curActiveNum.ToString();

    }

    //本控制所引用的代理
    private UI_DailyTaskProxy taskProxy()
    {
        // Looked up on every call by the command's NAME, under which the command registered the
        // proxy.
        return (UI_DailyTaskProxy)(facade.GetProxy(UI_DailyTaskCommand.NAME));
    }

    protected override void GameOnDestroy()
    {
        facade.RemoveEvent(Event_Enum.DailyTask_GoTo.ToString(), goTo);
        facade.RemoveEvent(Event_Enum.GameGuider_RemoveOtherUI.ToString(), EventRemoveOtherUI);
        facade.RemoveEvent(Event_Enum.LevUp_ShowOrHideOtherUIWhenLevUp.ToString(), EventShowOrHideOtherUIWhenLevUp);
    }

    private bool goTo(object[] args)
    {
        // args[0] must be an int link id. The panel closes only in the callback, after the target
        // module has been entered.
        int linkId = (int)args[0];
        CommonDataMgr.EnterModelByType(new EnterModelData(){linkID = linkId},()=>{
            closeUI(() =>
            {
                taskProxy().canReceiveList.Clear();
                // 显示背景
                facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), new object[] { UI_HomeNodeAni.NodeAniShowType.All, true }));
                UIHelper.SetActive(false,gameObject);
            });
        }) ;

        return true;
    }

    protected override void GameStart()
    {
        facade.AddEvent(Event_Enum.DailyTask_GoTo.ToString(), goTo);
        // Writes "Daily" under a key made of the player's id plus "UI_DailyTask" each time the
        // view starts.
        PlayerPrefs.SetString(GameProxy.m_PlayerInfo.playervo.id + "UI_DailyTask", "Daily");
    }

    protected override void GameUpdate()
    {
    }
}

/// <summary>
/// isGot marks a box already claimed and isCanGet one that can be claimed now.
/// UI_DailyTaskActiveItem picks its state from these two flags.
/// </summary>
public class ActiveItemDataUI : IData
{
    public ActivenessVO activeData;
    public bool isGot;
    public bool isCanGet;
}
