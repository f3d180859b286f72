/*
 * Mediates the help screen. A help-item event fills a detail panel, loading it from the UI bundle
 * the first time; a get-tip event closes this screen and jumps to the linked module. Both events
 * are subscribed in OnCreate and removed in OnDispose, which also destroys the detail panel and
 * the view.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 帮助/获取途径界面的中介: 点帮助条目时打开它的详情 (获取途径列表), 点获取途径时关闭帮助并跳到对应界面; 命令移除时销毁界面
    /// </summary>
    public class UI_GetTipMediator : MediatorBasic
    {
        private UI_HelpPanel _view;
        /// <summary>
        /// Created on the first help-item click and reused for later clicks.
        /// </summary>
        private UI_HelpDetialPanel _detial;

        public UI_GetTipMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_HelpPanel;
        }

        protected override void OnCreate()
        {
            facade.AddEvent(Event_Enum.HelpItem_Enter.ToString(), EventHelpItemEnter);
            facade.AddEvent(Event_Enum.GetTip_Enter.ToString(), EventGetTipEnter);
        }

        protected override void OnDispose()
        {
            facade.RemoveEvent(Event_Enum.HelpItem_Enter.ToString(), EventHelpItemEnter);
            facade.RemoveEvent(Event_Enum.GetTip_Enter.ToString(), EventGetTipEnter);
            if (_detial != null)
            {
                // The detail panel is created under the root canvas, not under the view, so it
                // needs its own destroy.
                Object.Destroy(_detial.gameObject);
            }
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        private bool EventHelpItemEnter(object[] args)
        {
            HelpPanelDataUI data = args[0] as HelpPanelDataUI;
            if (data == null)
                return true;
            if (_detial != null)
            {
                _detial.InitData(data);
                return true;
            }
            // Loading is asynchronous; the lambda captures data and applies it once the panel
            // exists.
            CommonDataMgr.GetBundlePrefab(Enum_Bundle.ui_bundle.ToString(), "UI_HelpDetialPanel", (GameObject obj) =>
            {
                _detial = UGUItools.createCompByPrefab<UI_HelpDetialPanel>(obj, GameConfig.CANVAS.gameObject, true, false);
                _detial.InitData(data);
            });
            return true;
        }

        private bool EventGetTipEnter(object[] args)
        {
            GetTipItemDataToUI data = args[0] as GetTipItemDataToUI;
            if (data == null)
                return true;
            // This screen's command is removed before switching to the module given by linkID.
            facade.RemoveCmd(mediatorName);
            CommonDataMgr.EnterModelByType(new EnterModelData() { linkID = data.linkID });
            return true;
        }
    }
}
