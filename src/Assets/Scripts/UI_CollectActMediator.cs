/*
 * Destroys the collect view's game object on dispose; if the constructor's view is not a
 * UI_CollectAct, nothing is destroyed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 采集演示界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_CollectActMediator : MediatorBasic
    {
        private UI_CollectAct _view;

        public UI_CollectActMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_CollectAct;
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
