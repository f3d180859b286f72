/*
 * Destroys the task controller's object on dispose. A view that is not a UI_TaskCtr leaves _view
 * null, so nothing is destroyed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 任务界面的中介: 命令移除时销毁界面 (UI_TaskCtr 销毁时连同它加载的任务界面)
    /// </summary>
    public class UI_TaskMediator : MediatorBasic
    {
        private UI_TaskCtr _view;

        public UI_TaskMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_TaskCtr;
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
