/*
 * Mediator for the item tip view. Disposal destroys the view's object. The static ShowTip
 * registers the item tip command and executes it with ItemTipInitData, which is how callers open
 * the tip.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 物品说明界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_ItemTipMediator : MediatorBasic
    {
        private UI_ItemTip _view;

        public UI_ItemTipMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // A view of another type leaves _view null, and disposal then skips the destroy.
            _view = view as UI_ItemTip;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开物品说明界面
        /// </summary>
        public static void ShowTip(UI_ItemTip.ItemTipInitData data)
        {
            Facade.instance.RegisterCmd(typeof(UI_ItemTipCommand), UI_ItemTipCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_ItemTipCommand.NAME, data));
        }
    }
}
