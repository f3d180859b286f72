/*
 * Mediates the player info window and destroys its view GameObject when disposed.
 */
namespace melbeVo
{
    /// <summary>
    /// 玩家信息界面的中介: 窗口类界面, 命令移除时销毁界面
    /// </summary>
    public class UI_PlayerInfoMediator : MediatorBasic
    {
        private UI_PlayerInfo _view;

        public UI_PlayerInfoMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_PlayerInfo;
            // Marks this mediator as a window-type screen for the base class.
            isWindow = true;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }
    }
}
