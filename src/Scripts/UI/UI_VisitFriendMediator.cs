/*
 * Mediator for the main view of a visited friend's home, plus a static entry that opens it.
 */
namespace melbeVo
{
    /// <summary>
    /// 好友家园主界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_VisitFriendMediator : MediatorBasic
    {
        private UI_VisitFriend _view;

        public UI_VisitFriendMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // Null for any other view type, and OnDispose then destroys nothing.
            _view = view as UI_VisitFriend;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开好友家园主界面 (好友资料查到后)
        /// </summary>
        public static void DoRegister()
        {
            Facade.instance.RegisterCmd(typeof(UI_VisitFriendCommand), UI_VisitFriendCommand.NAME);
            // Registration comes first so the command exists under NAME; the event carries no
            // payload.
            Facade.instance.ExecuteCmd(new GameEvent(UI_VisitFriendCommand.NAME));
        }
    }
}
