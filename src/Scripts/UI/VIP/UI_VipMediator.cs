/*
 * Mediator that destroys the VIP card view when it is disposed; it has no entry point of its own.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 会员卡界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_VipMediator : MediatorBasic
    {
        private UI_Vip _view;

        public UI_VipMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // The cast gives null for any other view type, and OnDispose then does nothing.
            _view = view as UI_Vip;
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
