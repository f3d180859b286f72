/*
 * Mediator for the list of other friends shown in a friend's home. Its static entry registers and
 * runs UI_FriendOtherCommand with the init data.
 */
namespace melbeVo
{
    /// <summary>
    /// 好友家园里的好友列表 (去别的好友家) 的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_FriendOtherMediator : MediatorBasic
    {
        private UI_FriendOther _view;

        public UI_FriendOtherMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // Null for any other view type, and OnDispose then destroys nothing.
            _view = view as UI_FriendOther;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开好友家园里的好友列表
        /// </summary>
        public static void DoRegister(UI_FriendOther.FriendOtherInitData data)
        {
            // Registering first lets ExecuteCmd find the command under its name.
            Facade.instance.RegisterCmd(typeof(UI_FriendOtherCommand), UI_FriendOtherCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_FriendOtherCommand.NAME, data));
        }
    }
}
