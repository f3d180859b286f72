/*
 * Keeps the view cast to UI_ClickDoor and destroys its GameObject on dispose; a view of another
 * type makes the cast null, so nothing is destroyed.
 */
using UnityEngine;

namespace melbeVo
{
    /// <summary>
    /// 门的菜单 (装潢, 主题屋) 的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_ClickDoorMediator : MediatorBasic
    {
        private UI_ClickDoor _view;

        public UI_ClickDoorMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_ClickDoor;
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
