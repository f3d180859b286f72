/*
 * Mediator for the item give-up view. Disposal destroys the view's object. The static ShowTip
 * opens the view by registering the give-up command and executing it with the init data as the
 * event's payload.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 丢弃物品界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_ItemGiveUpMediator : MediatorBasic
    {
        private UI_ItemGiveUp _view;

        public UI_ItemGiveUpMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // A view of another type leaves _view null, so disposal then destroys nothing.
            _view = view as UI_ItemGiveUp;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开丢弃物品界面
        /// </summary>
        public static void ShowTip(UI_ItemGiveUp.ItemGiveUpInitData data)
        {
            Facade.instance.RegisterCmd(typeof(UI_ItemGiveUpCommand), UI_ItemGiveUpCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_ItemGiveUpCommand.NAME, data));
        }
    }
}
