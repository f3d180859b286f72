using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 庄园主界面 (订单, 工作, 回家, 房间, 仓库) 的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_FarmMediator : MediatorBasic
    {
        private UI_Farm _view;

        public UI_FarmMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_Farm;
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
