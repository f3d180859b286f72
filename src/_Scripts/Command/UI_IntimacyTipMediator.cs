/*
 * Mediator for the intimacy tip view: it keeps the constructor's view if it is a UI_IntimacyTip
 * and destroys that view's game object when disposed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 亲密度说明界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_IntimacyTipMediator : MediatorBasic
    {
        private UI_IntimacyTip _view;

        public UI_IntimacyTipMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_IntimacyTip;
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
