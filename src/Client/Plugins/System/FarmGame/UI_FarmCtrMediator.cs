/*
 * Ties the farm control-bar view to the command framework: the constructor keeps the view typed as
 * UI_FarmCtr, and disposing the mediator destroys that view's GameObject.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 庄园操作条的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_FarmCtrMediator : MediatorBasic
    {
        private UI_FarmCtr _view;

        public UI_FarmCtrMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_FarmCtr;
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
