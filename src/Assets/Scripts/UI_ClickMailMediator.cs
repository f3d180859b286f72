/*
 * Mediator that keeps its view cast to UI_ClickMail and destroys that view's GameObject on
 * dispose; if the view is another type, the cast is null and nothing is destroyed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 信箱菜单 (领取体力, 活动) 的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_ClickMailMediator : MediatorBasic
    {
        private UI_ClickMail _view;

        public UI_ClickMailMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_ClickMail;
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
