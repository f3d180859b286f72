/*
 * Mediator for the friend list window that destroys its view on dispose, plus a static helper that
 * registers and runs the friend command.
 */
namespace melbeVo
{
    /// <summary>
    /// 好友列表界面的中介: 窗口类界面, 命令移除时销毁界面
    /// </summary>
    public class UI_FriendMediator : MediatorBasic
    {
        private UI_Friend _view;

        public UI_FriendMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            _view = view as UI_Friend;
            isWindow = true;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开好友列表
        /// </summary>
        public static void DoRegister()
        {
            // Registration comes first so the named command exists when ExecuteCmd runs it.
            Facade.instance.RegisterCmd(typeof(UI_FriendCommand), UI_FriendCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_FriendCommand.NAME));
        }
    }
}
