/*
 * Shop mediator that keeps the view as UI_ShopCtr and, on dispose, destroys the shop only when the
 * facade no longer holds a command under this mediator's name.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 商店的中介: 每次打开商店时换一个; 命令移除时 (不是被新的替换时) 销毁商店
    /// </summary>
    public class UI_ShopMediator : MediatorBasic
    {
        private UI_ShopCtr _view;

        public UI_ShopMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_ShopCtr;
        }

        protected override void OnDispose()
        {
            if (_view != null && !facade.HasCmd(mediatorName))
            {
                Object.Destroy(_view.gameObject);
            }
        }
    }
}
