/*
 * Groups the turntable's command, proxy and mediator, plus the payload for a run request. On the
 * first open the command loads the prefab asynchronously, builds the view and mediator, hides the
 * home UI and queries the prizes. Later opens reactivate the view and query again. Query and reset
 * responses first store the new prize list in the proxy, and the mediator redraws the cells from
 * it; run responses go straight to the view's animation.
 */
using System.Collections.Generic;
using UnityEngine;
using melbeVo;
using proto;

/// <summary>
/// 摇奖请求的数据: isFive 为五连抽
/// </summary>
public class UI_LuckyData_Run_Rqst : IData
{
    /// <summary>
    /// True asks for five draws in one request, false for one.
    /// </summary>
    public bool isFive;
}

namespace melbeVo
{
    /// <summary>
    /// 幸运转盘: 创建数据代理, 加载界面, 创建中介; 每次打开都向服务器查询转盘上的奖品
    /// </summary>
    public class UI_LuckyTurnTableCommand : CommandBasic
    {
        public static string NAME { get { return CMD_Enum.UI_LuckyTurnTable.ToString(); } }

        /// <summary>
        /// Null until the asset load callback builds the view; it separates a first open from a
        /// reopen.
        /// </summary>
        private UI_LuckyTurnTable _view;

        public override void OnCreate()
        {
            proxy = new UI_LuckyTurnTableProxy(NAME);
        }

        protected override void OnExecute(IEvent evt)
        {
            if (this._view == null)
            {
                UGUItools.LoadAssetByAssetBundle<GameObject>(Enum_Bundle.ui_bundle.ToString(), "UI_LuckyTurnTable", (GameObject obj) =>
                {
                    this._view = UGUItools.createCompByPrefab<UI_LuckyTurnTable>(obj, UGUItools.RootCanvasGo_UP, true, true);
                    this.mediator = new UI_LuckyTurnTableMediator(this._view, NAME);
                    // The home UI is hidden here with false and shown again with true when the
                    // view closes.
                    facade.DispatchEvent(new GameEvent(Event_Enum.UIHome_ShowOrHideUIHomeDelay.ToString(), UI_HomeNodeAni.NodeAniShowType.All, false));
                    ((UI_LuckyTurnTableProxy)proxy).Query();
                });
            }
            else
            {
                // A reopen reuses the view and still queries, so the prizes are current.
                this._view.gameObject.SetActive(true);
                ((UI_LuckyTurnTableProxy)proxy).Query();
            }
            GameConfig.PlayAudioEffect_UI(Enum_SoundEffect_UI.jiemian);
        }

        protected override void OnDispose()
        {
            // The lock is static and would otherwise outlive this command and block the buttons on
            // the next open.
            UI_LuckyTurnTable.locked_Close = false;
        }
    }

    /// <summary>
    /// 幸运转盘的数据: 转盘上的奖品, 查询/摇奖/重置的请求
    /// </summary>
    public class UI_LuckyTurnTableProxy : ProxyBasic
    {
        /// <summary>
        /// 转盘上的奖品 (按格子顺序)
        /// </summary>
        public List<Res> slots = new List<Res>();

        public UI_LuckyTurnTableProxy(string NAME) : base(NAME)
        {
        }

        public override void OnCreate()
        {
            facade.AddEvent(Event_Enum.LOTTERY_QUERY_BACK.ToString(), EventQueryBack);
            facade.AddEvent(Event_Enum.LOTTERY_RESET_BACK.ToString(), EventResetBack);
        }

        public override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.LOTTERY_QUERY_BACK.ToString(), EventQueryBack);
            facade.RemoveEvent(Event_Enum.LOTTERY_RESET_BACK.ToString(), EventResetBack);
        }

        public void Query()
        {
            new C2S_LOTTERY_QUERY_REQ().execute();
        }

        /// <summary>
        /// 摇奖: 摇奖中锁住关闭按钮, 直到结果演示完 (出错时 MsgPool.CheckError 解锁)
        /// </summary>
        public void Run(bool isFive)
        {
            // Set before sending so a second click is refused at once; IE_Run clears it after the
            // animation.
            UI_LuckyTurnTable.locked_Close = true;
            new C2S_LOTTERY_RUN_REQ().execute(new UI_LuckyData_Run_Rqst() { isFive = isFive });
        }

        public void Reset()
        {
            new C2S_LOTTERY_RESET_REQ().execute();
        }

        private bool EventQueryBack(object[] args)
        {
            LOTTERY_QUERY_RSP rsp = args[0] as LOTTERY_QUERY_RSP;
            // Replaced by reference; the mediator's redraw reads this list.
            slots = rsp.res_list;
            return true;
        }

        private bool EventResetBack(object[] args)
        {
            LOTTERY_REFRESH_RSP rsp = args[0] as LOTTERY_REFRESH_RSP;
            // A reset response also carries the full prize list, which replaces the old one.
            slots = rsp.res_list;
            return true;
        }
    }

    /// <summary>
    /// 幸运转盘的中介: 奖品更新时刷新格子, 摇奖返回时播放转动并发奖; 命令移除时销毁界面
    /// </summary>
    public class UI_LuckyTurnTableMediator : MediatorBasic
    {
        private UI_LuckyTurnTable _view;

        public UI_LuckyTurnTableMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_LuckyTurnTable;
        }

        protected override void OnCreate()
        {
            // Query and reset share one handler, since both end with a new prize list in the
            // proxy, which must be stored before this handler reads it.
            facade.AddEvent(Event_Enum.LOTTERY_QUERY_BACK.ToString(), EventSlotsBack);
            facade.AddEvent(Event_Enum.LOTTERY_RESET_BACK.ToString(), EventSlotsBack);
            facade.AddEvent(Event_Enum.LOTTERY_RUN_BACK.ToString(), EventRunBack);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.LOTTERY_QUERY_BACK.ToString(), EventSlotsBack);
            facade.RemoveEvent(Event_Enum.LOTTERY_RESET_BACK.ToString(), EventSlotsBack);
            facade.RemoveEvent(Event_Enum.LOTTERY_RUN_BACK.ToString(), EventRunBack);
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        private bool EventSlotsBack(object[] args)
        {
            // The proxy is looked up by mediatorName, because the command creates the proxy and
            // the mediator under the same NAME.
            _view.FillSlots(((UI_LuckyTurnTableProxy)facade.GetProxy(mediatorName)).slots);
            return true;
        }

        private bool EventRunBack(object[] args)
        {
            // The run result goes straight to the view; the proxy keeps no copy.
            _view.PlayRun(args[0] as LOTTERY_RUN_RSP);
            return true;
        }
    }
}
