/*
 * Destroys the order mission view's object on dispose. A view that is not a UI_OrderMission leaves
 * _view null, so nothing is destroyed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 订单任务界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_OrderMissionMediator : MediatorBasic
    {
        private UI_OrderMission _view;

        public UI_OrderMissionMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_OrderMission;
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
