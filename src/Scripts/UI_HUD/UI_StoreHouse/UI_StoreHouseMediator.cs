/*
 * Mediator that destroys the storehouse view when it is disposed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 仓库界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_StoreHouseMediator : MediatorBasic
    {
        private UI_StoreHouse _view;

        public UI_StoreHouseMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // Null for any other view type, and OnDispose then destroys nothing.
            _view = view as UI_StoreHouse;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                Object.Destroy(_view.gameObject);
            }
        }
    }
}
