/*
 * Mediator for the friend info view, plus a static entry that opens it.
 */
namespace melbeVo
{
    /// <summary>
    /// 好友资料界面的中介: 命令移除时销毁界面
    /// </summary>
    public class UI_FriendInfoMediator : MediatorBasic
    {
        private UI_FriendInfo _view;

        public UI_FriendInfoMediator(ViewBasic view, string NAME) : base(view, NAME)
        {
            // The cast gives null for any other view type, and OnDispose then destroys nothing.
            _view = view as UI_FriendInfo;
        }

        protected override void OnDispose()
        {
            if (_view != null)
            {
                UnityEngine.Object.Destroy(_view.gameObject);
            }
        }

        /// <summary>
        /// 打开一个玩家的资料 (给了 friend 直接显示, 只给 player_id 时先向服务器查询)
        /// </summary>
        public static void OpenFriendInfo(UI_FriendInfoProxy.FriendInfoData data)
        {
            // Registration comes first so ExecuteCmd finds the command under its name; the data
            // travels as the event payload.
            Facade.instance.RegisterCmd(typeof(UI_FriendInfoCommand), UI_FriendInfoCommand.NAME);
            Facade.instance.ExecuteCmd(new GameEvent(UI_FriendInfoCommand.NAME, data));
        }
    }
}
