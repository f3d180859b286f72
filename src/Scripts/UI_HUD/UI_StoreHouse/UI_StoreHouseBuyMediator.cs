/*
 * Mediator for the storehouse expansion view, plus a static entry that opens it.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 仓库扩容界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_StoreHouseBuyMediator : MediatorBasic
    {
        private UI_StoreHouseBuy _view;

        public UI_StoreHouseBuyMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // Null for any other view type, and OnDispose then destroys nothing.
            _view = view as UI_StoreHouseBuy;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开仓库扩容界面
        /// </summary>
        public static void ShowStoreHouseBuy()
        {
            Facade.instance.RegisterCmd(typeof(UI_StoreHouseBuyCommand), UI_StoreHouseBuyCommand.NAME);
            // Registration comes first so ExecuteCmd finds the command; the payload is null.
            Facade.instance.ExecuteCmd(new GameEvent(UI_StoreHouseBuyCommand.NAME, null));
        }
    }
}
