/*
 * Disposes of the task screen's view by destroying its GameObject, and offers a static entry point
 * that opens the screen on a chosen tab through the command system.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 任务界面 (主线任务/订单任务两个页签) 的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_OrderMissionCtrMediator : MediatorBasic
    {
        private UI_OrderMissionCtr _view;

        public UI_OrderMissionCtrMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_OrderMissionCtr;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开任务界面的某个页签 (已打开时切到该页签)
        /// </summary>
        public static void OpenOrderMission(UI_OrderMissionCtrProxy.TabType type)
        {
            // The command is registered on every call, so it exists before ExecuteCmd runs; the
            // tab reaches it inside OrderMissionCtrInitData.
            Facade.instance.RegisterCmd(typeof(UI_OrderMissionCtrCommand), UI_OrderMissionCtrCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_OrderMissionCtrCommand.NAME, new UI_OrderMissionCtr.OrderMissionCtrInitData() { type = type }));
        }
    }
}
