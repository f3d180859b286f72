/*
 * Destroys the activation-code view's game object on dispose; if the constructor's view is not a
 * UI_ActivationCode, nothing is destroyed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 激活码界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_ActivationCodeMediator : MediatorBasic
    {
        private UI_ActivationCode _view;

        public UI_ActivationCodeMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_ActivationCode;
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
